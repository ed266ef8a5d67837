// Stand-in for the game engine's script library (UnityEngine), which is not here: the members that
// the game's scripts call, as plain objects. No rendering, physics or audio. The engine's own part,
// which no script calls (scene loading, the frame loop), is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public class Object {
    public string name;

    public static Object Instantiate (Object original) {
        // Unity's one-argument Instantiate keeps the original's rotation, but this stub always
        // gives the copy the identity rotation.
        return Instantiate(original, ((GameObject)original).transform.position, Quaternion.identity);
    }

    public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
        return Host.copy((GameObject)original, position, rotation);
    }

    public static void Destroy (Object obj) {
        // Only a GameObject can be destroyed here, and the cast fails for a component, while Unity
        // also destroys a single component.
        Host.destroyed.Add((GameObject)obj);
    }
}

public class Component : Object {
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }

    public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

    public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

    public GUITexture guiTexture { get { return gameObject.guiTexture; } }

    public Component GetComponent (Type type) {
        return gameObject.GetComponent(type);
    }
}

public class Transform : Component {
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    internal List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Transform parent {
        get { return parentTransform; }
        set {
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null) {
                value.children.Add(this);
            }
        }
    }

    public Vector3 position {
        // Unlike Unity, which applies the parents' rotation and scale to the world position, this
        // stub only adds up the parents' positions.
        get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
        set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }
}

public sealed class GameObject : Object {
    public Transform transform = new Transform();
    public bool active = true;
    internal List<Component> components = new List<Component>();

    public GameObject (string name, params Type[] components) {
        this.name = name;
        transform.gameObject = this;
        Host.objects.Add(this);
        foreach (Type type in components) {
            AddComponent(type);
        }
    }

    public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }

    public Component AddComponent (Type type) {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        if (!Host.loading && component is MonoBehaviour) {
            Host.send((MonoBehaviour)component, "Awake", null);
        }
        return component;
    }

    public Component GetComponent (Type type) {
        return components.Find(type.IsInstanceOfType);
    }

    public Component[] GetComponentsInChildren (Type type) {
        List<Component> found = new List<Component>();
        if (active) {
            found.AddRange(components.FindAll(type.IsInstanceOfType));
            foreach (Transform child in transform.children) {
                found.AddRange(child.gameObject.GetComponentsInChildren(type));
            }
        }
        return found.ToArray();
    }

    public void SendMessage (string methodName, object value, SendMessageOptions options) {
        bool received = false;
        foreach (Component component in components.ToArray()) {
            if (component is MonoBehaviour && Host.send((MonoBehaviour)component, methodName, value)) {
                received = true;
            }
        }
        if (!received && options == SendMessageOptions.RequireReceiver) {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public void BroadcastMessage (string methodName, object value, SendMessageOptions options) {
        if (active) {
            SendMessage(methodName, value, options);
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void SetActiveRecursively (bool state) {
        active = state;
        foreach (Transform child in transform.children) {
            child.gameObject.SetActiveRecursively(state);
        }
    }

    public static GameObject Find (string name) {
        return Host.objects.Find(o => o.active && o.name == name);
    }
}

public class MonoBehaviour : Component {
    internal List<Coroutine> coroutines = new List<Coroutine>();
    internal bool started;

    public Coroutine StartCoroutine_Auto (IEnumerator routine) {
        Coroutine coroutine = new Coroutine(routine, this);
        coroutines.Add(coroutine);
        coroutine.step();
        return coroutine;
    }

    public void StopAllCoroutines () {
        foreach (Coroutine coroutine in coroutines) {
            coroutine.done = true;
        }
        coroutines.Clear();
    }
}

/// <summary>
/// Runs to its first yield when started, then a step a frame. Yielding another Coroutine waits
/// until that one is done.
/// </summary>
public sealed class Coroutine {
    private IEnumerator routine;
    private MonoBehaviour owner;
    private Coroutine waitingFor;
    internal bool done;

    internal Coroutine (IEnumerator routine, MonoBehaviour owner) {
        this.routine = routine;
        this.owner = owner;
    }

    internal void step () {
        if (done || (waitingFor != null && !waitingFor.done)) {
            return;
        }
        if (routine.MoveNext()) {
            waitingFor = routine.Current as Coroutine;
        }
        else {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}

public class Camera : Component {
    public static Camera main {
        get {
            // This stub takes the first active object with a Camera as main, while Unity takes an
            // enabled camera tagged MainCamera.
            GameObject cameraObject = Host.objects.Find(o => o.active && o.GetComponent(typeof(Camera)) != null);
            return cameraObject == null ? null : (Camera)cameraObject.GetComponent(typeof(Camera));
        }
    }
}

public class AudioClip : Object {
}

public class AudioSource : Component {
    /// <summary>
    /// Both PlayOneShot overloads have empty bodies and play nothing, unlike Unity.
    /// </summary>
    public void PlayOneShot (AudioClip clip) {
    }

    public void PlayOneShot (AudioClip clip, float volumeScale) {
    }
}

public class Mesh : Object {
}

public class MeshFilter : Component {
    public Mesh mesh;
}

public class Material : Object {
    private Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public void SetColor (string propertyName, Color color) {
        colors[propertyName] = color;
    }

    public Color GetColor (string propertyName) {
        // A colour never set with SetColor throws here, while Unity's GetColor returns a colour
        // without throwing.
        return colors[propertyName];
    }
}

public class Renderer : Component {
    public Material material;
}

public class Texture : Object {
}

public class TextAsset : Object {
    public string text;
}

public class GUIText : Component {
    public string text;
}

public class GUITexture : Component {
    public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public Texture texture;
    public Rect pixelInset;

    /// <summary>In pixels: GUI objects here stand at the screen's origin.</summary>
    public Rect GetScreenRect () {
        return pixelInset;
    }
}

public static class Resources {
    /// <summary>
    /// Reads Resources/path.txt as a TextAsset, or names Resources/path.png as a Texture; the
    /// pixels are never read, since nothing is drawn. Null when neither file exists.
    /// </summary>
    public static Object Load (string path) {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        if (File.Exists(file + ".txt")) {
            return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
        }
        return File.Exists(file + ".png") ? new Texture { name = path } : null;
    }
}

public struct Rect {
    public float x, y, width, height;

    public Rect (float x, float y, float width, float height) {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public struct Color {
    public float r, g, b, a;

    public Color (float r, float g, float b, float a) {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color black { get { return new Color(0, 0, 0, 1); } }

    public static Color clear { get { return new Color(0, 0, 0, 0); } }

    public static Color Lerp (Color from, Color to, float t) {
        t = Mathf.Clamp01(t);
        return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
}

public struct Vector2 {
    public float x, y;

    public Vector2 (float x, float y) {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3 {
    public float x, y, z;

    public Vector3 (float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }

    public static Vector3 operator + (Vector3 a, Vector3 b) {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator - (Vector3 a, Vector3 b) {
        return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }
}

public struct Quaternion {
    public float x, y, z, w;

    public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
}

public static class Debug {
    /// <summary>What the scripts logged, oldest first, until the host clears it.</summary>
    public static List<string> log = new List<string>();

    public static void Log (object message) {
        // A null message throws here, while Unity logs it as Null.
        log.Add(message.ToString());
    }

    public static void LogWarning (object message) {
        log.Add("Warning: " + message);
    }

    public static void LogError (object message) {
        log.Add("Error: " + message);
    }
}

public static class Mathf {
    public static int RoundToInt (float f) {
        return (int)Math.Round(f);
    }

    public static int FloorToInt (float f) {
        return (int)Math.Floor(f);
    }

    public static int Min (int a, int b) {
        return Math.Min(a, b);
    }

    public static float Abs (float f) {
        return Math.Abs(f);
    }

    public static float Sin (float f) {
        return (float)Math.Sin(f);
    }

    public static float Clamp (float value, float min, float max) {
        return Math.Max(min, Math.Min(max, value));
    }

    public static float Clamp01 (float value) {
        return Clamp(value, 0, 1);
    }
}

public static class Random {
    private static System.Random generator = new System.Random();

    /// <summary>From 0 to 1, both included.</summary>
    public static float value { get { return generator.Next(1000001) / 1000000f; } }
}

public static class Time {
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
    public static float deltaTime;
    public static float realtimeSinceStartup;
}

public static class Application {
    public static bool isEditor;
    public static string loadedLevelName;

    /// <summary>The scene is loaded at the end of the frame.</summary>
    public static void LoadLevel (string name) {
        Host.pendingScene = name;
    }
}

public enum TouchPhase {
    Began,
    Moved,
    Stationary,
    Ended,
    Canceled
}

public struct Touch {
    public TouchPhase phase;
    public Vector2 position;
}

public static class Input {
    public static int touchCount { get { return Host.touches.Count; } }

    public static Touch GetTouch (int index) {
        return Host.touches[index];
    }
}

public enum SendMessageOptions {
    RequireReceiver,
    DontRequireReceiver
}

/// <summary>Kept in memory for the run.</summary>
public static class PlayerPrefs {
    private static Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt (string key) {
        object value;
        // A key stored with SetFloat makes GetInt throw a cast error here, and GetFloat does the
        // same for an int, while Unity returns the default.
        return values.TryGetValue(key, out value) ? (int)value : 0;
    }

    public static void SetInt (string key, int value) {
        values[key] = value;
    }

    public static float GetFloat (string key) {
        object value;
        return values.TryGetValue(key, out value) ? (float)value : 0;
    }

    public static void SetFloat (string key, float value) {
        values[key] = value;
    }

    public static void DeleteAll () {
        values.Clear();
    }
}

}
