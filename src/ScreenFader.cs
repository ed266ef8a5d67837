using System;
using UnityEngine;

/// <summary>
/// Fades a full-screen colour over the game, in real time, so a fade also runs while the game is
/// paused.
/// </summary>
[Serializable]
public class ScreenFader : MonoBehaviour {

    public Color color = Color.clear;

    /// <summary>The fade's depth: higher is in front.</summary>
    public float guiZ;

    private Color fromColor;

    private Color toColor;

    private float fadeStartTime;

    private float fadeTime;

    /// <summary>
    /// With fromCurrentColor the fade starts from the colour shown now, otherwise from the target
    /// colour made clear.
    /// </summary>
    public virtual void fadeToColor (Color targetColor, float seconds, bool fromCurrentColor, float guiZ) {
        fromColor = fromCurrentColor ? color : new Color(targetColor.r, targetColor.g, targetColor.b, 0);
        toColor = targetColor;
        fadeStartTime = Time.realtimeSinceStartup;
        fadeTime = seconds;
        this.guiZ = guiZ;
        Update();
    }

    public virtual void fadeToClear (float seconds) {
        fadeToColor(new Color(color.r, color.g, color.b, 0), seconds, true, guiZ);
    }

    public virtual bool isFading () {
        return Time.realtimeSinceStartup < fadeStartTime + fadeTime;
    }

    public virtual void Update () {
        color = Color.Lerp(fromColor, toColor, fadeTime > 0 ? (Time.realtimeSinceStartup - fadeStartTime) / fadeTime : 1.0f);
    }
}
