using System;
using UnityEngine;

/// <summary>
/// The in-game box with the stars picked up so far.
/// </summary>
[Serializable]
public class StatsBox2DBehaviour : MonoBehaviour {

    private GUIText starCountText;

    public virtual void Awake () {
        starCountText = Globals.addText(gameObject);
    }

    /// <summary>Stars is the only view; a hidden box stays hidden until the next init.</summary>
    public virtual void init (StatsBox2DView view, bool hidden) {
        setStarCount(0);
        gameObject.SetActiveRecursively(!hidden);
    }

    public virtual void setStarCount (int count) {
        starCountText.text = "Stars: " + count;
    }
}
