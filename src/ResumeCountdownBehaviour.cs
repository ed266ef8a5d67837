using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Counts 3, 2, 1 before play resumes. It counts in real time, since the game is frozen until it
/// ends.
/// </summary>
[Serializable]
public class ResumeCountdownBehaviour : MonoBehaviour {

    private const int COUNTDOWN_FROM = 3;

    private GUIText countText;

    public virtual void Awake () {
        countText = (GUIText)gameObject.AddComponent(typeof(GUIText));
        gameObject.active = false;
    }

    public virtual IEnumerator show () {
        gameObject.active = true;
        for (int count = COUNTDOWN_FROM; count > 0; count--) {
            countText.text = count.ToString();
            yield return StartCoroutine_Auto(Globals.waitForRealSeconds(1.0f));
        }
        gameObject.active = false;
    }
}
