// Stand-in for the analytics service's plug-in, which is not here: each event goes to the log with
// its parameters.
using UnityEngine;

public class Flurry {
    public static void LogPlayedEvent (string world, string level, string frisbee, string medal, bool timed, int stars, float playTime) {
        Debug.Log("Flurry: Played world=" + world + " level=" + level + " frisbee=" + frisbee + " medal=" + medal + " timed=" + timed + " stars=" + stars + " playTime=" + playTime);
    }

    public static void LogEventWithAParameter (string eventName, string key, string value) {
        Debug.Log("Flurry: " + eventName + " " + key + "=" + value);
    }
}
