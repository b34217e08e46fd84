/*
 * Describes a spell as a shop product. It uses the base product persistence and the same "new"
 * badge counter scheme as characters and wands. Its prices ignore the stored values and come from
 * the spell's base stats, scaled by the multiplier for its effective level.
 */
using System;
using UnityEngine;

[Serializable]
public class DataSpell : DataProduct
{
    [SerializeField] private Spells _spellID;
    /// <summary>
    /// Stays 0 until MakeNew runs. IsNew is true only while the counter is 1 or 2, and IncreaseShow
    /// advances it only once it is above 0.
    /// </summary>
    [SerializeField] private int _isNew;
    [SerializeField] private SpellStatsType _spellStatsType;

    public static DataSpell Create(Spells spellID, string name, int level,
        int priceInCoins, int priceInCrystals, SpellStatsType spellStatsType)
    {
        DataSpell data = new DataSpell();

        // The ID and type are set before Init because Init reads the saved state by them.
        data._productID = spellID.ToString();
        data._productType = ProductTypeGame.Spell;
        data.Init();
        data._spellID = spellID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;
        data._spellStatsType = spellStatsType;

        data._isNew = PlayerPrefs.GetInt("ProductShownCount_" + data._productType + "_" + data._productID);
        return data;
    }

    public override void Open()
    {
        base.Open();
    }

    public void MakeNew()
    {
        if (_isNew == 0)
        {
            _isNew++;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public void IncreaseShow()
    {
        if (_isNew > 0)
        {
            _isNew++;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    public bool IsNew
    {
        get
        {
            if ((_isNew > 0) && (_isNew < 3))
                return true;

            return false;
        }
    }

    public Spells SpellID { get { return _spellID; } }
    public SpellStatsType StatsType { get { return _spellStatsType; } }

    public override int PriceInCoins
    {
        get
        {
            DataSpellBaseStats dataStats = ManagerGame.Instance.GetSpellStats(StatsType);
            int level = Level + LevelAdditional;
            // Uses the same cost multiplier table as heroes and wands. The table is indexed from
            // 0, so effective level 1 reads the first entry.
            float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level - 1] * dataStats.costGold;
            return (int)price;
        }
    }

    public override int PriceInCrystals
    {
        get
        {
            DataSpellBaseStats dataStats = ManagerGame.Instance.GetSpellStats(StatsType);
            int level = Level + LevelAdditional;
            float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level - 1] * dataStats.costCrystals;
            return (int)price;
        }
    }
}
