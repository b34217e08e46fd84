/*
 * Scalable per-hero copy of a DataHeroBaseStats; Create copies the values and keeps the base
 * reference that MultiplyPower and charStatsType read.
 */
using System;
using UnityEngine;

[Serializable]
public class DataHeroLiveStats
{
    private DataHeroBaseStats _dataHeroBaseStats;

    public float health;
    public float mana;
    public int costGold;
    public int costCrystals;

    public DataHeroLiveStats()
    {

    }

    public static DataHeroLiveStats Create(DataHeroBaseStats dataHeroBaseStats)
    {
        var newDataHeroLiveStats = new DataHeroLiveStats();
        newDataHeroLiveStats._dataHeroBaseStats = dataHeroBaseStats;

        newDataHeroLiveStats.health = dataHeroBaseStats.health;
        newDataHeroLiveStats.mana = dataHeroBaseStats.mana;
        newDataHeroLiveStats.costGold = dataHeroBaseStats.costGold;
        newDataHeroLiveStats.costCrystals = dataHeroBaseStats.costCrystals;

        return newDataHeroLiveStats;
    }

    /// <summary>
    /// Sets health and mana to base times mult, so repeated calls replace rather than compound:
    /// base health 100 with mult 1.2 gives 120 every time. Costs are left as copied.
    /// </summary>
    public void MultiplyPower(float mult)
    {
        health = _dataHeroBaseStats.health * mult;
        mana = _dataHeroBaseStats.mana * mult;
    }

    public CharStatsType charStatsType => _dataHeroBaseStats.charStatsType;
}
