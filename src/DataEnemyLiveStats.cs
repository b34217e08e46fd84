/*
 * Per-enemy working copy of a DataEnemyBaseStats that can be scaled without changing the shared
 * base. Create copies every base value and keeps the reference, which MultiplyPower and
 * charStatsType later read.
 */
using System;
using UnityEngine;

[Serializable]
public class DataEnemyLiveStats
{
    /// <summary>
    /// Private and not marked SerializeField, so Unity's serializer skips it, and a deserialized
    /// instance has no base.
    /// </summary>
    private DataEnemyBaseStats _dataEnemyBaseStats;

    public float damageMin;
    public float damageMax;
    public float missChance;
    public float healthMin;
    public float healthMax;
    public float healthRegen;
    public float intervalMin;
    public float intervalMax;
    public float moveSpeed;

    public DataEnemyLiveStats()
    {

    }

    public static DataEnemyLiveStats Create(DataEnemyBaseStats dataEnemyBaseStats)
    {
        var newDataEnemyLiveStats = new DataEnemyLiveStats();
        newDataEnemyLiveStats._dataEnemyBaseStats = dataEnemyBaseStats;

        newDataEnemyLiveStats.damageMin = dataEnemyBaseStats.damageMin;
        newDataEnemyLiveStats.damageMax = dataEnemyBaseStats.damageMax;
        newDataEnemyLiveStats.missChance = dataEnemyBaseStats.missChance;
        newDataEnemyLiveStats.healthMin = dataEnemyBaseStats.healthMin;
        newDataEnemyLiveStats.healthMax = dataEnemyBaseStats.healthMax;
        newDataEnemyLiveStats.healthRegen = dataEnemyBaseStats.healthRegen;
        newDataEnemyLiveStats.intervalMin = dataEnemyBaseStats.intervalMin;
        newDataEnemyLiveStats.intervalMax = dataEnemyBaseStats.intervalMax;
        newDataEnemyLiveStats.moveSpeed = dataEnemyBaseStats.moveSpeed;

        return newDataEnemyLiveStats;
    }

    /// <summary>
    /// Scales only damage and health, from base values, so calls don't compound: MultiplyPower(2)
    /// then MultiplyPower(3) turns base damageMin 10 into 30, not 60. Other fields keep their
    /// copied values.
    /// </summary>
    public void MultiplyPower(float mult)
    {
        damageMin = _dataEnemyBaseStats.damageMin * mult;
        damageMax = _dataEnemyBaseStats.damageMax * mult;
        healthMin = _dataEnemyBaseStats.healthMin * mult;
        healthMax = _dataEnemyBaseStats.healthMax * mult;
    }

    public CharStatsType charStatsType => _dataEnemyBaseStats.charStatsType;
}
