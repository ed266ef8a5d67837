using System;
using UnityEngine;

/// <summary>
/// On the disc. Its flight is the physics engine's; the disc tells the GameSceneController when it
/// is thrown, crashes or reaches the goal.
/// </summary>
[Serializable]
public class FrisbeeBehaviour : MonoBehaviour {

    private Vector3 startPosition;

    public virtual void Awake () {
        startPosition = transform.position;
    }

    /// <summary>Puts the disc back at its start, where it waits to be thrown.</summary>
    public virtual void enterReadyToThrowState () {
        transform.position = startPosition;
    }
}
