using System;
using UnityEngine;

/// <summary>
/// The discs, on the FrisbeeData prefab. A disc's id is its index in these arrays.
/// </summary>
[Serializable]
public class FrisbeeData : MonoBehaviour {

    public string[] frisbeeNames = new string[] {"Newbie", "Horse Shoe", "Pirate", "Snowflake"};

    public FrisbeeReferenceId[] frisbeeReferenceIds = new FrisbeeReferenceId[] {FrisbeeReferenceId.None, FrisbeeReferenceId.HorseShoe, FrisbeeReferenceId.Pirate, FrisbeeReferenceId.Snowflake};

    public GameObject[] ingamePrefabs;

    public virtual string getFrisbeeName (int frisbeeId) {
        return frisbeeNames[frisbeeId];
    }

    public virtual int getFrisbeeIndexForRefId (FrisbeeReferenceId refId) {
        return Array.IndexOf(frisbeeReferenceIds, refId);
    }

    public virtual GameObject instantiateIngamePrefab (int frisbeeId) {
        return (GameObject)Instantiate(ingamePrefabs[frisbeeId]);
    }
}
