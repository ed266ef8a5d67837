// Stand-in for the script compiler's runtime (Boo.Lang.Runtime and UnityScript.Lang), which no
// package serves: the helpers that compiled scripts call.
using System;

namespace Boo.Lang.Runtime {

public static class RuntimeServices {
    public static string op_Addition (string lhs, object rhs) {
        return lhs + rhs;
    }

    public static bool op_Equality (object lhs, object rhs) {
        return Equals(lhs, rhs);
    }

    public static bool EqualityOperator (object lhs, object rhs) {
        return Equals(lhs, rhs);
    }
}

}

namespace UnityScript.Lang {

public static class Extensions {
    public static int get_length (Array array) {
        return array.Length;
    }
}

}
