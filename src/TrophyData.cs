using System;
using UnityEngine;

/// <summary>
/// The trophies' settings, on the TrophyData prefab. A trophy's id is its TrophyReferenceId value.
/// </summary>
[Serializable]
public class TrophyData : MonoBehaviour {

    public TrophyReferenceId[] playTimeTrophies = new TrophyReferenceId[] {TrophyReferenceId.PlayTime1, TrophyReferenceId.PlayTime2, TrophyReferenceId.PlayTime3};

    public int[] playTimeTrophySeconds = new int[] {600, 3600, 18000};

    public float[] frisbeeSpeedTrophySpeeds = new float[] {15.0f, 25.0f, 35.0f};

    /// <summary>
    /// The progress at which a trophy unlocks, by trophy id. Trophies that are unlocked at once
    /// have 0.
    /// </summary>
    public int[] progressGoals = new int[] {
        0, 0, 0, 10, 0, 0, 0, 5, 5, 0, 0,
        5, 15, 50, 200, 0, 0, 0, 0, 0, 0,
        5, 15, 50, 200, 0, 0, 0, 0, 0, 0,
        5, 15, 50, 200, 0, 0, 0, 0, 0, 0,
        5, 15, 50, 200, 0, 0, 0, 0, 0, 0
    };

    public virtual TrophyReferenceId[] getPlayTimeTrophyRefIds () {
        return playTimeTrophies;
    }

    public virtual int getPlayTimeInSecondsForTrophy (TrophyReferenceId trophyRefId) {
        return playTimeTrophySeconds[Array.IndexOf(playTimeTrophies, trophyRefId)];
    }

    public virtual float getFrisbeeSpeedSquaredForTrophy (int tier) {
        return frisbeeSpeedTrophySpeeds[tier] * frisbeeSpeedTrophySpeeds[tier];
    }

    public virtual int getProgressGoal (int trophyId) {
        return progressGoals[trophyId];
    }

    public virtual string getTrophyName (int trophyId) {
        return Strings.Get(StringID.TROPHY_OLDTIMER_CAR + trophyId);
    }
}
