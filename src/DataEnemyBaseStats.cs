/*
 * Holds the fixed stat set for one enemy type, keyed by a CharStatsType, as public serialized
 * fields. Create copies its ten arguments straight into a new instance with no checks, so a min
 * above its max or a negative value passes through unchanged. DataEnemyLiveStats keeps a reference
 * to one of these as the unscaled source for MultiplyPower.
 */
using System;
using UnityEngine;

[Serializable]
public class DataEnemyBaseStats
{
    public CharStatsType charStatsType;
    public float damageMin;
    public float damageMax;
    public float missChance;
    public float healthMin;
    public float healthMax;
    public float healthRegen;
    public float intervalMin;
    public float intervalMax;
    public float moveSpeed;

    /// <summary>
    /// Parameterless so Unity's serializer can build instances; every field stays zero or default
    /// until assigned.
    /// </summary>
    public DataEnemyBaseStats()
    {

    }

    /// <summary>
    /// Arguments follow field order, and swapping two of the many float arguments still compiles.
    /// </summary>
    public static DataEnemyBaseStats Create(CharStatsType charStatsType,
                                            float damageMin,
                                            float damageMax,
                                            float missChance,
                                            float healthMin,
                                            float healthMax,
                                            float healthRegen,
                                            float intervalMin,
                                            float intervalMax,
                                            float moveSpeed)
    {
        var newDataEnemyBaseStats = new DataEnemyBaseStats();
        newDataEnemyBaseStats.charStatsType = charStatsType;
        newDataEnemyBaseStats.damageMin = damageMin;
        newDataEnemyBaseStats.damageMax = damageMax;
        newDataEnemyBaseStats.missChance = missChance;
        newDataEnemyBaseStats.healthMin = healthMin;
        newDataEnemyBaseStats.healthMax = healthMax;
        newDataEnemyBaseStats.healthRegen = healthRegen;
        newDataEnemyBaseStats.intervalMin = intervalMin;
        newDataEnemyBaseStats.intervalMax = intervalMax;
        newDataEnemyBaseStats.moveSpeed = moveSpeed;

        return newDataEnemyBaseStats;
    }
}
