using System;
using UnityEngine;

/// <summary>
/// On the disc. Its flight is left to the physics engine.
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
