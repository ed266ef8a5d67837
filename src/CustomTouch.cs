using System;
using UnityEngine;

/// <summary>
/// A touch as the game reads it.
/// </summary>
[Serializable]
public class CustomTouch {

    public TouchPhase phase;

    public Vector2 position;
}
