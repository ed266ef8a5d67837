using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The string table, read once from Resources/Strings.txt: a line "NAME=text" for each StringID
/// name. A texture slot's text names the image to load.
/// </summary>
public class Strings {

    private static Dictionary<string, string> table;

    public static string Get (StringID id) {
        if (table == null) {
            table = new Dictionary<string, string>();
            foreach (string line in ((TextAsset)Resources.Load("Strings")).text.Split('\n')) {
                int separator = line.IndexOf('=');
                if (separator > 0) {
                    table[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
                }
            }
        }
        string text;
        if (!table.TryGetValue(id.ToString(), out text)) {
            Debug.LogWarning("Missing string " + id);
            text = id.ToString();
        }
        return text;
    }
}
