using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Globals {

    public static readonly Color SCREENFADER_LOADING_COLOR = Color.black;

    /// <summary>A fade at this depth darkens the game but leaves the GUI in front of it.</summary>
    public const float SCREENFADER_GUIZ_BEHIND_GUI = 1.0f;

    /// <summary>
    /// The first touch on the screen this frame, or null when there is none.
    /// </summary>
    public static CustomTouch getFirstTouch () {
        if (Input.touchCount == 0) {
            return null;
        }
        Touch touch = Input.GetTouch(0);
        return new CustomTouch {phase = touch.phase, position = touch.position};
    }

    /// <summary>
    /// The texture's screen rectangle, scaled about its centre by scaleX and scaleY, contains the
    /// position.
    /// </summary>
    public static bool EnlargedHitTest (GUITexture texture, Vector2 position, float scaleX, float scaleY) {
        Rect rect = texture.GetScreenRect();
        return Mathf.Abs(position.x - (rect.x + rect.width / 2)) <= rect.width * scaleX / 2 && Mathf.Abs(position.y - (rect.y + rect.height / 2)) <= rect.height * scaleY / 2;
    }

    public static bool tappedOn (GUITexture button) {
        CustomTouch touch = getFirstTouch();
        return touch != null && touch.phase == TouchPhase.Began && button.gameObject.active && EnlargedHitTest(button, touch.position, 1.0f, 1.0f);
    }

    /// <summary>
    /// Waits in real time, so it also runs while the game is paused with a time scale of 0.
    /// </summary>
    public static IEnumerator waitForRealSeconds (float seconds) {
        float endTime = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < endTime) {
            yield return null;
        }
    }

    /// <summary>A new child of the screen that shows a line of text.</summary>
    public static GUIText addText (GameObject screen) {
        GameObject textObject = new GameObject("Text", typeof(GUIText));
        textObject.transform.parent = screen.transform;
        return (GUIText)textObject.GetComponent(typeof(GUIText));
    }

    /// <summary>A new child of the screen that shows the image that the texture slot names.</summary>
    public static GUITexture addTexture (GameObject screen, StringID textureId, Rect pixelInset) {
        GameObject textureObject = new GameObject(textureId.ToString(), typeof(GUITexture));
        textureObject.transform.parent = screen.transform;
        textureObject.guiTexture.texture = (Texture)Resources.Load(Strings.Get(textureId));
        textureObject.guiTexture.pixelInset = pixelInset;
        return textureObject.guiTexture;
    }
}
