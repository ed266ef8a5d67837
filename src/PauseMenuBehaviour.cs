/*
 * Makes two texts in Awake and hides the object through init; show fills them with the controls
 * string and, from the game controller's current scheme, the tap string for Tap or the tilt string
 * for any other scheme, then activates the object and its children.
 */
using System;
using UnityEngine;

/// <summary>
/// The pause menu, shown over the frozen game: the control scheme in use.
/// </summary>
[Serializable]
public class PauseMenuBehaviour : MonoBehaviour {

    private GUIText controlsText;

    private GUIText schemeText;

    public virtual void Awake () {
        controlsText = Globals.addText(gameObject);
        schemeText = Globals.addText(gameObject);
    }

    public virtual void init () {
        hide();
    }

    public virtual void show () {
        controlsText.text = Strings.Get(StringID.PAUSE_MENU_CONTROLS);
        schemeText.text = Strings.Get(GameController.getInstance().getControlScheme() == ControlScheme.Tap ? StringID.PAUSE_MENU_TAP : StringID.PAUSE_MENU_TILT);
        gameObject.SetActiveRecursively(true);
    }

    public virtual void hide () {
        gameObject.SetActiveRecursively(false);
    }
}
