/*
 * Describes a reward chest as a shop product with a list of weighted reward entries.
 * GetRewardsListForShop folds the entries into one summary per reward type for display. GetReward
 * opens the chest: it draws entries by weight without replacement, turns each one into a concrete
 * DataPrice through CreatePrice, and returns three prizes. Random character, wand and spell
 * entries resolve to an item chosen around the player's level, capped at 24, while currency and
 * boost entries roll an amount between min and max. Open is overridden with an empty body, so
 * calling it leaves the chest's product state unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataChest : DataProduct
{
    [SerializeField] private Chests _chestID;
    [SerializeField] private ChestType _chestType;

    [SerializeField] private string _image;
    [SerializeField] private Color _colorWood;
    [SerializeField] private Color _colorFrame;

    /// <summary>
    /// The reward table. For currency and boosts, min and max are amounts; for the random item
    /// types they are offsets to the player's level. possibility is a weight relative to the other
    /// entries.
    /// </summary>
    [SerializeField] private List<DataReward> _arrayRewards;

    public static DataChest Create(
        Chests chestID,
        ChestType chestType,
        string name,
        int level,
        int priceInCoins,
        int priceInCrystals)
    {
        DataChest data = new DataChest();

        data._productID = chestID.ToString();
        data._productType = ProductTypeGame.Chest;
        data._chestType = chestType;
        data.Init();
        data._chestID = chestID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCrystals;
        data._arrayRewards = new List<DataReward>();
        return data;
    }

    /// <summary>
    /// Stores the visual fields, then hands the remaining values to the base SetData.
    /// </summary>
    public void SetData(
        string image,
        Color colorWood, Color colorFrame, string name,
        int level,
        int priceInCoins, int priceInCristals)
    {
        _image = image;
        _colorWood = colorWood;
        _colorFrame = colorFrame;
        SetData(name, level, priceInCoins, priceInCristals);
    }

    public override void Open()
    {
    }

    public Chests ChestID { get { return _chestID; } }
    public ChestType ChestType { get { return _chestType; } }

    public Color ColorWood { get { return _colorWood; } }
    public Color ColorFrame { get { return _colorFrame; } }

    /// <summary>
    /// Replaces the list instead of clearing it, so a list obtained earlier through ArrayRewards
    /// keeps its old entries.
    /// </summary>
    public void ClearRewards()
    {
        _arrayRewards = new List<DataReward>();
    }

    public void AddReward(DataReward dataReward)
    {
        _arrayRewards.Add(dataReward);
    }

    /// <summary>
    /// Linear membership check that keeps the type list free of duplicates.
    /// </summary>
    private bool CheckIfHasRewardType(ref List<RewardTypes> arrayRewardTypes, RewardTypes rewardTypes)
    {
        for (int i = 0; i < arrayRewardTypes.Count; i++)
            if (arrayRewardTypes[i] == rewardTypes)
                return true;

        return false;
    }

    /// <summary>
    /// Merges every entry of one type into a single range. min starts at 1000 and max at -1000, so
    /// a first match within those bounds overwrites both, and later matches widen the range:
    /// entries 5..10 and 2..8 give 2..10. The value ID comes from the last match, and possibility
    /// stays 0. GetRewardsListForShop only asks for types it has already found in the list.
    /// </summary>
    DataReward CreateNewDataReward(RewardTypes rewardTypes)
    {
        DataReward newDataReward = new DataReward();
        newDataReward.min = 1000;
        newDataReward.max = -1000;
        newDataReward.possibility = 0;

        for (int i = 0; i < _arrayRewards.Count; i++)
        {
            if (_arrayRewards[i].rewardType == rewardTypes)
            {
                if (_arrayRewards[i].min < newDataReward.min) newDataReward.min = _arrayRewards[i].min;
                if (_arrayRewards[i].max > newDataReward.max) newDataReward.max = _arrayRewards[i].max;
                newDataReward.rewardType = rewardTypes;
                newDataReward.rewardValueID = _arrayRewards[i].rewardValueID;
            }
        }

        return newDataReward;
    }

    /// <summary>
    /// Two passes: first collect each distinct reward type in first-seen order, then build one
    /// merged entry per type.
    /// </summary>
    public List<DataReward> GetRewardsListForShop()
    {
        List<RewardTypes> arrayRewardTypes = new List<RewardTypes>();
        List<DataReward> arrayRewards = new List<DataReward>();

        for (int i = 0; i < _arrayRewards.Count; i++)
            if (!CheckIfHasRewardType(ref arrayRewardTypes, _arrayRewards[i].rewardType))
                arrayRewardTypes.Add(_arrayRewards[i].rewardType);

        for (int i = 0; i < arrayRewardTypes.Count; i++)
            arrayRewards.Add(CreateNewDataReward(arrayRewardTypes[i]));

        return arrayRewards;
    }

    public List<DataReward> ArrayRewards { get { return _arrayRewards; } }

    /// <summary>
    /// Converts one table entry into a concrete prize. For random item types, min and max are added
    /// to the player's level, and the chosen item's enum name is parsed into RewardValues, so a
    /// member with that name is expected. Returns null when no item falls in the range. A type not
    /// listed below yields a DataPrice with default fields.
    /// </summary>
    private DataPrice CreatePrice(DataReward dataReward)
    {
        DataPrice dataPrice = new DataPrice();

        // The cap holds the level window steady for stronger players. At level 30 with offsets
        // -2..1, the window is 22..25.
        int maxLevel = ManagerGame.Instance.Player.Level;
        if (maxLevel > 24)
            maxLevel = 24;

        if (dataReward.rewardType == RewardTypes.RandChar)
        {
            DataChar dataChar = ManagerGame.Instance.GetRandomCharInRange(maxLevel + dataReward.min, maxLevel + dataReward.max);
            if (dataChar != null)
            {
                dataPrice.rewardType = RewardTypes.ItemChar;
                string charID = dataChar.CharID.ToString();
                dataPrice.rewardValueID = (RewardValues)Enum.Parse(typeof(RewardValues), charID);
                dataPrice.value = 0;
            }
            else
                return null;
        }
        else if (dataReward.rewardType == RewardTypes.RandWand)
        {
            DataWand dataWand = ManagerGame.Instance.GetRandomWandInRange(maxLevel + dataReward.min, maxLevel + dataReward.max);
            if (dataWand != null)
            {
                dataPrice.rewardType = RewardTypes.ItemWand;
                string wandID = dataWand.WandID.ToString();
                dataPrice.rewardValueID = (RewardValues)Enum.Parse(typeof(RewardValues), wandID);
                dataPrice.value = 0;
            }
            else
                return null;
        }
        else if (dataReward.rewardType == RewardTypes.RandSpell)
        {
            DataSpell dataSpell = ManagerGame.Instance.GetRandomSpellInRange(maxLevel + dataReward.min, maxLevel + dataReward.max);
            if (dataSpell != null)
            {
                dataPrice.rewardType = RewardTypes.ItemSpell;
                string spellID = dataSpell.SpellID.ToString();
                dataPrice.rewardValueID = (RewardValues)Enum.Parse(typeof(RewardValues), spellID);
                dataPrice.value = 0;
            }
            else
                return null;
        }
        else if (dataReward.rewardType == RewardTypes.RandCoins)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            // Range with int bounds excludes the upper bound, so adding 1 makes max reachable: min
            // 10 and max 20 yield any value from 10 through 20.
            dataPrice.value = UnityEngine.Random.Range(dataReward.min, dataReward.max + 1);
        }
        else if (dataReward.rewardType == RewardTypes.RandCrystals)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = UnityEngine.Random.Range(dataReward.min, dataReward.max + 1);
        }
        else if ((dataReward.rewardType == RewardTypes.Boost_BIGWAND)
            || (dataReward.rewardType == RewardTypes.Boost_POWERSHOT)
            || (dataReward.rewardType == RewardTypes.Boost_SHIELD)
            || (dataReward.rewardType == RewardTypes.Boost_X2))
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = UnityEngine.Random.Range(dataReward.min, dataReward.max + 1);
        }
        else if (dataReward.rewardType == RewardTypes.ItemChar)
        {
            // Fixed items pass through unchanged with an amount of 0.
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }
        else if (dataReward.rewardType == RewardTypes.ItemWand)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }
        else if (dataReward.rewardType == RewardTypes.ItemSpell)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }
        else if (dataReward.rewardType == RewardTypes.ItemChest)
        {
            dataPrice.rewardType = dataReward.rewardType;
            dataPrice.rewardValueID = dataReward.rewardValueID;
            dataPrice.value = 0;
        }

        return dataPrice;
    }

    /// <summary>
    /// Works on a copy, so drawing removes entries without touching the chest's table. Each entry
    /// is drawn at most once, and an entry whose CreatePrice returns null is dropped with no retry.
    /// </summary>
    public DataPrice[] GetReward()
    {
        List<DataReward> arrayCopy = new List<DataReward>();

        for (int i = 0; i < _arrayRewards.Count; i++)
            arrayCopy.Add(_arrayRewards[i]);

        // Three slots. pricesAdded is the index of the last filled slot, so -1 means none is
        // filled yet.
        DataPrice[] arrayRewards = new DataPrice[3];
        DataPrice dataPrice = null;
        int pricesAdded = -1;

        while (true)
        {
            if (arrayCopy.Count > 0)
            {
                DataReward dataReward = GetReward(ref arrayCopy);
                dataPrice = CreatePrice(dataReward);
                if (dataPrice != null)
                {
                    pricesAdded++;
                    arrayRewards[pricesAdded] = dataPrice;
                    // Three prizes found; any remaining entries are left undrawn.
                    if (pricesAdded == 2)
                    {
                        return arrayRewards;
                    }
                }
            }
            else
            {
                // The table ran out before any prize was made, which includes the case of an empty
                // table.
                if (pricesAdded == -1)
                    return null;

                // Pads the unfilled slots with the first prize. With one prize found, slots 1 and
                // 2 repeat slot 0; with two, only slot 2 does.
                pricesAdded++;

                for (int j = pricesAdded; j < 3; j++)
                    arrayRewards[j] = arrayRewards[0];

                return arrayRewards;
            }
        }
    }

    /// <summary>
    /// Weighted draw that removes the chosen entry from the list it is given, so the caller's copy
    /// shrinks by one per call. When the list is non-empty, an entry is always chosen.
    /// </summary>
    private DataReward GetReward(ref List<DataReward> array)
    {
        int possibilityTotal = 0;
        for (int i = 0; i < array.Count; i++)
        {
            possibilityTotal += array[i].possibility;
        }

        DataReward out_DataReward = null;

        // With weights 50, 30 and 20, the roll is 0..99. Rolls 0..49 pick the first entry, 50..79
        // the second and 80..99 the third. If all weights are 0, the roll is 0 and the first entry
        // is taken.
        int randomNumber = UnityEngine.Random.Range(0, possibilityTotal);
        int possibilityCurrent = 0;
        for (int i = 0; i < array.Count; i++)
        {
            possibilityCurrent += array[i].possibility;
            if (randomNumber < possibilityCurrent || possibilityTotal == 0)
            {
                out_DataReward = array[i];
                array.RemoveAt(i);
                break;
            }
        }

        return out_DataReward;
    }
}
