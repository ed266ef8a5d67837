using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The start screen: the world's and the level's names, and the hint to throw.
/// </summary>
[Serializable]
public class GUILevelStartBehaviour : MonoBehaviour {

    private const float SCALE_DOWN_DELAY = 1.0f;

    private GUIText worldNameText;

    private GUIText levelNameText;

    private GUIText hintText;

    public virtual void Awake () {
        worldNameText = Globals.addText(gameObject);
        levelNameText = Globals.addText(gameObject);
        hintText = Globals.addText(gameObject);
    }

    public virtual void init () {
        StopAllCoroutines();
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// With scaleDown, on a retry, the names are shown for a moment and then scaled away, leaving
    /// the hint.
    /// </summary>
    public virtual IEnumerator show (bool scaleDown) {
        GameController gameControllerInstance = GameController.getInstance();
        worldNameText.text = gameControllerInstance.getCurrentWorldName();
        levelNameText.text = gameControllerInstance.getCurrentLevelName();
        hintText.text = Strings.Get(StringID.FLICK_TO_BEGIN);
        gameObject.SetActiveRecursively(true);
        if (scaleDown) {
            yield return StartCoroutine_Auto(Globals.waitForRealSeconds(SCALE_DOWN_DELAY));
            worldNameText.gameObject.active = false;
            levelNameText.gameObject.active = false;
        }
    }

    public virtual void hide () {
        init();
    }
}
