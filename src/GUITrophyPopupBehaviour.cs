/*
 * Queues trophy ids from show and plays them one at a time. Update starts showPopup for the next
 * id only while isShowing is false. showPopup keeps the title and name visible for POPUP_TIME real
 * seconds, then clears the flag so the next id can start. Because the wait runs in real time,
 * popups advance even during a pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows each trophy unlocked during play in a popup, one after another.
/// </summary>
[Serializable]
public class GUITrophyPopupBehaviour : MonoBehaviour {

    private const float POPUP_TIME = 2.0f;

    /// <summary>
    /// Ids wait here in arrival order; an id shown twice is queued and shown twice.
    /// </summary>
    private Queue<int> queue = new Queue<int>();

    private bool isShowing;

    private GUIText titleText;

    private GUIText nameText;

    public virtual void Awake () {
        titleText = Globals.addText(gameObject);
        nameText = Globals.addText(gameObject);
        titleText.text = Strings.Get(StringID.TROPHY_UNLOCKED);
    }

    public virtual void init () {
        emptyQueue();
    }

    public virtual void show (int trophyId) {
        queue.Enqueue(trophyId);
    }

    /// <summary>Drops the waiting popups and hides the one shown.</summary>
    public virtual void emptyQueue () {
        queue.Clear();
        StopAllCoroutines();
        // The flag is cleared after StopAllCoroutines so Update can start new popups; a stopped
        // coroutine never reaches its own reset, so without this line the queue would stay stuck.
        isShowing = false;
        titleText.gameObject.active = false;
        nameText.gameObject.active = false;
    }

    public virtual void Update () {
        if (!isShowing && queue.Count > 0) {
            StartCoroutine_Auto(showPopup(queue.Dequeue()));
        }
    }

    private IEnumerator showPopup (int trophyId) {
        isShowing = true;
        TrophyData trophyData = (TrophyData)GameObject.Find("TrophyData").GetComponent(typeof(TrophyData));
        nameText.text = trophyData.getTrophyName(trophyId);
        titleText.gameObject.active = true;
        nameText.gameObject.active = true;
        yield return StartCoroutine_Auto(Globals.waitForRealSeconds(POPUP_TIME));
        titleText.gameObject.active = false;
        nameText.gameObject.active = false;
        isShowing = false;
    }
}
