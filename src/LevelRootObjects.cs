using System;
using UnityEngine;

/// <summary>
/// On the scene's LevelRootObjects object: the root object of each level in the scene.
/// </summary>
[Serializable]
public class LevelRootObjects : MonoBehaviour {

    public GameObject[] levelRootObjects;
}
