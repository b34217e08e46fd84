/*
 * Holds one spell type's fixed mana cost, damage range, gold and crystal prices, and an integer
 * manaCostType, keyed by SpellStatsType. Create copies its arguments unchecked, and
 * DataSpellLiveStats keeps a reference to it as the unscaled source for MultiplyPower.
 */
using System;
using UnityEngine;

[Serializable]
public class DataSpellBaseStats
{
    public SpellStatsType spellStatsType;
    public float manaCost;
    public float damageMin;
    public float damageMax;
    public int costGold;
    public int costCrystals;
    /// <summary>
    /// Stored as a plain int with no mapping here; it is copied unchanged into live stats and never
    /// scaled.
    /// </summary>
    public int manaCostType;

    public DataSpellBaseStats()
    {

    }

    public static DataSpellBaseStats Create(SpellStatsType spellStatsType,
                                      float manaCost,
                                      float damageMin,
                                      float damageMax,
                                      int costGold,
                                      int costCrystals,
                                      int manaCostType)
    {
        var newDataSpellBaseStats = new DataSpellBaseStats();
        newDataSpellBaseStats.spellStatsType = spellStatsType;
        newDataSpellBaseStats.manaCost = manaCost;
        newDataSpellBaseStats.damageMin = damageMin;
        newDataSpellBaseStats.damageMax = damageMax;
        newDataSpellBaseStats.costGold = costGold;
        newDataSpellBaseStats.costCrystals = costCrystals;
        newDataSpellBaseStats.manaCostType = manaCostType;

        return newDataSpellBaseStats;
    }
}
