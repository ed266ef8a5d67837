using System;
using UnityEngine;

/// <summary>
/// On the main camera: follows the level's disc.
/// </summary>
[Serializable]
public class CameraScript : MonoBehaviour {

    public Vector3 offset = new Vector3(0, 2, -6);

    private Transform target;

    /// <summary>Puts the camera on the disc that the level has just made.</summary>
    public virtual void init () {
        target = GameSceneController.findController().getFrisbee().transform;
        Update();
    }

    public virtual void Update () {
        if (target != null) {
            transform.position = target.position + offset;
        }
    }
}
