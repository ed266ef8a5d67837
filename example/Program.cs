using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game scene: loads the current level's scene, then reads lines.
/// A controller method's name with an optional argument is sent to the GameSceneController
/// object, as the disc, stars, rings, tunnels and goal would send it; "tap X Y" touches the screen
/// for a frame; "frames N" sets how many frames run after each line. After each line it prints
/// what is on screen and the log. Loading the main menu ends the play.
/// </summary>
public class Program {

    public static void Main () {
        run(Console.In, Console.Out);
    }

    public static void run (TextReader input, TextWriter output) {
        ExampleScenes.register();
        GameController gameControllerInstance = GameController.getInstance();
        Host.loadScene(gameControllerInstance.worlds[gameControllerInstance.getCurrentWorld()].sceneName);
        int frames = 30;
        string line = "";
        while (line != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3 && words[0] == "tap") {
                Host.tap(float.Parse(words[1]), float.Parse(words[2]));
            }
            else if (words.Length == 2 && words[0] == "frames") {
                frames = int.Parse(words[1]);
            }
            else if (words.Length > 0 && !send(words)) {
                output.WriteLine("unknown: " + line);
            }
            Host.runFrames(frames);
            output.WriteLine("screen: " + string.Join(" | ", Host.screen()));
            foreach (string message in UnityEngine.Debug.log) {
                output.WriteLine("log: " + message);
            }
            UnityEngine.Debug.log.Clear();
            if (Application.loadedLevelName == GameController.MAIN_MENU_SCENE) {
                output.WriteLine(gameControllerInstance.menuShowsShop ? "main menu: shop" : "main menu: world " + gameControllerInstance.menuWorldToShow);
                return;
            }
            line = input.ReadLine();
        }
    }

    private static bool send (string[] words) {
        foreach (MethodInfo method in typeof(GameSceneController).GetMethods()) {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name == words[0] && parameters.Length == words.Length - 1) {
                object argument = null;
                if (parameters.Length == 1) {
                    Type type = parameters[0].ParameterType;
                    argument = type.IsEnum ? Enum.Parse(type, words[1]) : type == typeof(Vector3) ? new Vector3(float.Parse(words[1]), 0, 0) : Convert.ChangeType(words[1], type);
                }
                GameObject.Find("GameSceneController").SendMessage(words[0], argument, SendMessageOptions.RequireReceiver);
                return true;
            }
        }
        return false;
    }
}
