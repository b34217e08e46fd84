using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataRewardRow
{
    public string rewardID;
    public RewardType rewardType;
    public RewardIcons rewardIcon;
    public string name;
    public int coins;
    public int param;
    public string data;
    public string url;

    public static DataRewardRow Create(string rewardID, RewardType rewardType, RewardIcons rewardIcon, string name, int coins, int param, string data, string url)
    {
        return new DataRewardRow
        {
            rewardID = rewardID,
            rewardType = rewardType,
            rewardIcon = rewardIcon,
            name = name,
            coins = coins,
            param = param,
            data = data,
            url = url
        };
    }
}

public class DataRewards
{
    public List<DataRewardRow> arrayDataRewardRow;
    private bool _canShowRate;

    #region LOAD DATA
    public void LoadData()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("RewardsData");
        string text = textAsset.text;
        JSONNode jsonNode = JSON.Parse(text);
        arrayDataRewardRow = new List<DataRewardRow>();

#if UNITY_IOS
        jsonNode = jsonNode["iOS"];
#elif UNITY_ANDROID
        jsonNode = jsonNode["Android"];
#else
        jsonNode = jsonNode["Android"];
#endif
        this._canShowRate = jsonNode["show"].AsBool;

        foreach (JSONNode row in jsonNode["data"].AsArray)
        {
            RewardType rewardType = (RewardType)System.Enum.Parse(typeof(RewardType), row["rewardType"]);
            RewardIcons rewardIcon = (RewardIcons)System.Enum.Parse(typeof(RewardIcons), row["rewardIcons"]);
            DataRewardRow dataReward = DataRewardRow.Create(
                rewardID: row["rewardID"],
                rewardType: rewardType,
                rewardIcon: rewardIcon,
                name: row["name"],
                coins: row["coins"].AsInt,
                param: row["param"].AsInt,
                data: row["data"],
                url: row["url"]
            );
            arrayDataRewardRow.Add(dataReward);
        }

    }
    #endregion

    public DataRewardRow GetDataReward(RewardType rewardType)
    {
        for (int i = 0; i < arrayDataRewardRow.Count; i++)
        {
            if (arrayDataRewardRow[i].rewardType == rewardType)
            {
                return arrayDataRewardRow[i];
            }
        }

        return null;
    }

    public bool CanShowRate 
    { 
        get 
        { 
            return _canShowRate; 
        } 
    }
}
