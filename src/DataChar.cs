/*
 * Describes a playable character as a shop product. It pairs the character's identifiers and its
 * default wand, spell and school with the base product state restored in Create. It also keeps a
 * saved "new" badge counter, and it prices itself from shared hero stats rather than from the
 * stored prices. Create must set the product ID and type before Init, because Init builds its
 * PlayerPrefs keys from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataChar : DataProduct
{
    [SerializeField] private Chars _charID;
    [SerializeField] private Wands _defaultWandID;
    [SerializeField] private Spells _defaultSpellID;
    [SerializeField] private Schools _schoolID;
    /// <summary>
    /// Create starts this list empty; entries are added later through AddSpawnType.
    /// </summary>
    public List<EnemySpawnType> arrayEnemySpawnTypes;

    /// <summary>
    /// Show counter read from and written to the "ProductShownCount_" key. 0 means the character
    /// was never marked new, and IsNew holds only while the counter is 1 or 2.
    /// </summary>
    [SerializeField] private int _isNew;
    [SerializeField] private CharTypes _charTypes;
    [SerializeField] private CharStatsType _charStatsType;

    public static DataChar Create(
        Chars charID, 
        Wands defaultWandID,
        Spells defaultSpellID,
        Schools schoolID, 
        string name, 
        int level,
        int priceInCoins, int priceInCrystals,
        CharTypes charTypes,
        CharStatsType charStatsType)
    {
        DataChar data = new DataChar();

        // The enum name becomes the product ID, so both the product-state keys and the
        // show-counter key depend on it.
        data._productID = charID.ToString();
        data._productType = ProductTypeGame.Char;
        data.Init();
        data._charID = charID;
        data._defaultWandID = defaultWandID;
        data._defaultSpellID = defaultSpellID;
        data._schoolID = schoolID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;
        data._charTypes = charTypes;
        data._charStatsType = charStatsType;

        data.arrayEnemySpawnTypes = new List<EnemySpawnType>();
        data._isNew = PlayerPrefs.GetInt("ProductShownCount_" + data._productType + "_" + data._productID);
        return data;
    }

    public void AddSpawnType(EnemySpawnType spawnType)
    {
        arrayEnemySpawnTypes.Add(spawnType);
    }

    public void SetData(string name, int level,
        int priceInCoins, int priceInCrystals, CharTypes charType)
    {
        _name = name;
        _level = level;
        _priceInCoins = priceInCoins;
        _priceInCrystals = priceInCrystals;
        _charTypes = charType;
    }

    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// Only moves the counter from 0 to 1. A counter already above 0 is left alone, so a product is
    /// marked new at most once per saved state.
    /// </summary>
    public void MakeNew()
    {
        if (_isNew == 0)
        {
            _isNew++;
            PlayerPrefs.SetInt("ProductShownCount_" + _productType + "_" + _productID, _isNew);
        }
    }

    /// <summary>
    /// Does nothing until MakeNew has run. After that, each call raises the counter and saves it:
    /// MakeNew gives 1, then two calls give 2 and 3, and at 3 IsNew turns false.
    /// </summary>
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

    public CharStatsType StatsType { get { return _charStatsType; } }

    public Spells DefaultSpellID { get { return _defaultSpellID; } }
    public Wands DefaultWandID { get { return _defaultWandID; } }
    public Chars CharID { get { return _charID; } }
    public CharTypes CharType { get { return _charTypes; } }
    public Schools SchoolID { get { return _schoolID; } }

    /// <summary>
    /// Ignores the stored coin price. The hero's base gold cost is scaled by the multiplier for the
    /// effective level (base level plus upgrades), and the float result is truncated. For base
    /// level 2 with one upgrade the index is 2, which is the third multiplier.
    /// </summary>
    public override int PriceInCoins
    {
        get
        {
            DataHeroBaseStats dataStats = ManagerGame.Instance.GetHeroStats(StatsType);
            int level = Level + LevelAdditional;
            float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level - 1] * dataStats.costGold;
            return (int)price;
        }
    }

    public override int PriceInCrystals
    {
        get
        {
            DataHeroBaseStats dataStats = ManagerGame.Instance.GetHeroStats(StatsType);
            int level = Level + LevelAdditional;
            float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level - 1] * dataStats.costCrystals;
            return (int)price;
        }
    }
}
