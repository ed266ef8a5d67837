/*
 * Gives the tests a shared base that starts each test from empty PlayerPrefs and an empty debug
 * log, with the example scenes registered. It drives the host by loading a level, sending messages
 * to the scene controller, tapping screen positions and advancing frames. Its readers join what
 * the host shows and logs into strings for assertions. xUnit builds a new instance per test, so
 * the constructor runs before every test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a level as the example host does, from a clean progress, and reads what it shows.
/// </summary>
public class Play {

    public static readonly Vector2 PAUSE_BUTTON = new Vector2(456, 296);
    public static readonly Vector2 NEXT_BUTTON = new Vector2(332, 52);
    public static readonly Vector2 RETRY_BUTTON = new Vector2(232, 52);
    public static readonly Vector2 MENU_BUTTON = new Vector2(132, 52);

    public Play () {
        PlayerPrefs.DeleteAll();
        UnityEngine.Debug.log.Clear();
        ExampleScenes.register();
    }

    public static GameController game { get { return GameController.getInstance(); } }

    public static GameSceneController controller { get { return GameSceneController.findController(); } }

    public static string screen { get { return string.Join(" | ", Host.screen()); } }

    public static string log { get { return string.Join("\n", UnityEngine.Debug.log); } }

    /// <summary>
    /// Sets the debug level to the chosen level's root, then loads the world's scene and runs one
    /// frame, so the start screen is already there when the test reads it.
    /// </summary>
    public static void load (int world, int level) {
        GameController.World loaded = game.worlds[world];
        game.setRunningDebugLevel(loaded.sceneName, loaded.levels[level].rootObjectName);
        Host.loadScene(loaded.sceneName);
        Host.runFrames(1);
    }

    /// <summary>
    /// RequireReceiver makes a message with no handler an error. Lowering frames lets a test
    /// advance only as far as it needs, for example one frame per pickup.
    /// </summary>
    public static void send (string methodName, object value = null, int frames = 30) {
        GameObject.Find("GameSceneController").SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        Host.runFrames(frames);
    }

    public static void tap (Vector2 position, int frames = 30) {
        Host.tap(position.x, position.y);
        Host.runFrames(frames);
    }

    public static bool unlocked (TrophyReferenceId trophy) {
        return game.isTrophyUnlocked(trophyData, (int)trophy);
    }

    public static TrophyData trophyData { get { return (TrophyData)GameObject.Find("TrophyData").GetComponent(typeof(TrophyData)); } }

    /// <summary>
    /// Collects the active objects that carry starScript; coins counts those currently set to coin.
    /// </summary>
    public static starScript[] stars () {
        return Host.objects.Where(o => o.active).Select(o => o.GetComponent(typeof(starScript))).OfType<starScript>().ToArray();
    }

    public static int coins () {
        return stars().Count(star => star.isSetToCoin());
    }
}
