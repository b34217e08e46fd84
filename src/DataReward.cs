/*
 * One weighted entry in a chest's reward table, with a type, a value ID, a min..max range and a
 * weight; CopyReward makes a separate field-by-field copy.
 */
using System;

[Serializable]
public class DataReward
{
    /// <summary>
    /// Тип награды
    /// </summary>
    [UnityEngine.SerializeField] public RewardTypes rewardType;
    /// <summary>
    /// ID награды
    /// </summary>
    [UnityEngine.SerializeField] public RewardValues rewardValueID;
    /// <summary>
    /// Inclusive bounds in DataChest: amounts for currency and boosts, offsets to the player's
    /// level for random items.
    /// </summary>
    [UnityEngine.SerializeField] public int min;
    [UnityEngine.SerializeField] public int max;
    /// <summary>
    /// Процент выпадания
    /// </summary>
    [UnityEngine.SerializeField] public int possibility;

    /// <summary>
    /// Stores the values as given. DataChest's draw treats possibility as a share of the entries'
    /// total, so the weights need not add up to 100.
    /// </summary>
    public static DataReward Create(
        RewardTypes rewardType, RewardValues rewardValueID,
        int min, int max, int possibility)
    {
        DataReward data = new DataReward();
        data.rewardType = rewardType;
        data.rewardValueID = rewardValueID;
        data.min = min;
        data.max = max;
        data.possibility = possibility;
        return data;
    }

    /// <summary>
    /// Копировать награду
    /// </summary>
    public static DataReward CopyReward(DataReward dataReward)
    {
        DataReward data = new DataReward();
        data.rewardType = dataReward.rewardType;
        data.rewardValueID = dataReward.rewardValueID;
        data.min = dataReward.min;
        data.max = dataReward.max;
        data.possibility = dataReward.possibility;
        return data;
    }
}
