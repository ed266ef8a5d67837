// Stand-in for the engine's host program, which is not here: what the engine does and no script
// calls. It loads a named scene from the builder that the host program supplies (scene files are
// engine data), then sends Awake and OnLevelWasLoaded; it runs frames (time, Start before the
// first Update, Update, coroutine steps, then destroys and scene loads asked for in the frame);
// and it lists what is on screen. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public static class Host {
    public static float frameTime = 1.0f / 30;
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    public static List<GameObject> objects = new List<GameObject>();
    public static List<Touch> touches = new List<Touch>();
    internal static List<GameObject> destroyed = new List<GameObject>();
    internal static string pendingScene;
    internal static bool loading;

    /// <summary>Keeps a built object out of the scene, as a prefab that scripts instantiate.</summary>
    public static GameObject prefab (GameObject gameObject) {
        objects.Remove(gameObject);
        return gameObject;
    }

    public static void loadScene (string name) {
        objects.Clear();
        pendingScene = null;
        Application.loadedLevelName = name;
        Action build;
        if (scenes.TryGetValue(name, out build)) {
            loading = true;
            try {
                build();
            }
            finally {
                loading = false;
            }
        }
        sendToAll("Awake", null);
        sendToAll("OnLevelWasLoaded", new List<string>(scenes.Keys).IndexOf(name));
    }

    public static void tap (float x, float y) {
        touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
    }

    public static void runFrames (int count) {
        for (int i = 0; i < count; i++) {
            runFrame();
        }
    }

    public static void runFrame () {
        Time.realtimeSinceStartup += frameTime;
        Time.deltaTime = frameTime * Time.timeScale;
        foreach (MonoBehaviour behaviour in activeBehaviours()) {
            if (!behaviour.started) {
                behaviour.started = true;
                send(behaviour, "Start", null);
            }
        }
        sendToAll("Update", null);
        List<Coroutine> running = new List<Coroutine>();
        foreach (MonoBehaviour behaviour in activeBehaviours()) {
            running.AddRange(behaviour.coroutines);
        }
        foreach (Coroutine coroutine in running) {
            coroutine.step();
        }
        touches.Clear();
        foreach (GameObject gameObject in destroyed) {
            objects.Remove(gameObject);
        }
        destroyed.Clear();
        if (pendingScene != null) {
            loadScene(pendingScene);
        }
    }

    /// <summary>The texts and textures that active objects show, in scene order.</summary>
    public static List<string> screen () {
        List<string> shown = new List<string>();
        foreach (GameObject gameObject in objects.FindAll(o => o.active)) {
            foreach (Component component in gameObject.components) {
                GUIText text = component as GUIText;
                GUITexture texture = component as GUITexture;
                if (text != null && !string.IsNullOrEmpty(text.text)) {
                    shown.Add(text.text);
                }
                else if (texture != null && texture.texture != null) {
                    shown.Add("[" + texture.texture.name + "]");
                }
            }
        }
        return shown;
    }

    private static List<MonoBehaviour> activeBehaviours () {
        List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        foreach (GameObject gameObject in objects.ToArray()) {
            if (gameObject.active) {
                foreach (Component component in gameObject.components) {
                    if (component is MonoBehaviour) {
                        behaviours.Add((MonoBehaviour)component);
                    }
                }
            }
        }
        return behaviours;
    }

    private static void sendToAll (string methodName, object value) {
        foreach (MonoBehaviour behaviour in activeBehaviours()) {
            if (behaviour.gameObject.active) {
                send(behaviour, methodName, value);
            }
        }
    }

    /// <summary>
    /// Calls the named method, taking the value when one is given; a method that returns an
    /// IEnumerator is started as a coroutine. False when the script has no such method.
    /// </summary>
    internal static bool send (MonoBehaviour behaviour, string methodName, object value) {
        object[] arguments = value == null ? new object[0] : new object[] { value };
        foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
            if (method.Name == methodName && method.GetParameters().Length == arguments.Length) {
                object result = method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                if (result is IEnumerator) {
                    behaviour.StartCoroutine_Auto((IEnumerator)result);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies the object with new instances of its scripts that carry the public fields over, as
    /// the engine carries a prefab's saved fields, then sends Awake.
    /// </summary>
    internal static GameObject copy (GameObject original, Vector3 position, Quaternion rotation) {
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.active = original.active;
        copy.transform.position = position;
        copy.transform.localRotation = rotation;
        foreach (Component component in original.components) {
            Component copied = (Component)Activator.CreateInstance(component.GetType());
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                field.SetValue(copied, field.GetValue(component));
            }
            copied.gameObject = copy;
            copy.components.Add(copied);
        }
        foreach (Component component in copy.components.ToArray()) {
            if (component is MonoBehaviour && copy.active) {
                send((MonoBehaviour)component, "Awake", null);
            }
        }
        return copy;
    }
}

}
