/*
 * Holds one concrete prize or cost: a reward type, the specific item or value ID, and an amount,
 * which is 0 for item prizes built by DataChest.
 */
using System;
using UnityEngine;

[Serializable]
public class DataPrice
{
    [SerializeField] public RewardTypes rewardType;
    [SerializeField] public RewardValues rewardValueID;
    [SerializeField] public int value;
    
    /// <summary>
    /// Фабричный метод реальной информации о цене
    /// </summary>
    public static DataPrice Create(RewardTypes rewardType, RewardValues rewardValuesID, int value) 
    {
        DataPrice data = new DataPrice();
        data.rewardType = rewardType;
        data.rewardValueID = rewardValuesID;
        data.value = value;
        return data;
    }
}
