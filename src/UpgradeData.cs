using System;
using UnityEngine;

/// <summary>
/// The shop upgrades' settings, on the UpgradeData prefab. Each table is indexed by the owned
/// level, where 0 means not bought.
/// </summary>
[Serializable]
public class UpgradeData : MonoBehaviour {

    public UpgradeReferenceId[] upgradeReferenceIds = new UpgradeReferenceId[] {UpgradeReferenceId.StarMagnet, UpgradeReferenceId.RandomSpawn, UpgradeReferenceId.XPBoost};

    public float[] starMagnetSizes = new float[] {1.0f, 1.25f, 1.5f, 2.0f};

    /// <summary>The chance, in percent, that a star spawns as a coin.</summary>
    public float[] randomSpawnChances = new float[] {0.0f, 10.0f, 20.0f, 35.0f};

    public float[] xpBoostMultipliers = new float[] {1.0f, 1.25f, 1.5f, 2.0f};

    public virtual int getUpgradeIndexForReferenceId (UpgradeReferenceId refId) {
        return Array.IndexOf(upgradeReferenceIds, refId);
    }

    public virtual float getStarMagnetSize (int level) {
        return starMagnetSizes[level];
    }

    public virtual float getRandomSpawnChance (int level) {
        return randomSpawnChances[level];
    }

    public virtual float getXPBoostMultiplier (int level) {
        return xpBoostMultipliers[level];
    }
}
