/*
 * Describes one in-app purchase offer: its product, a short action ID cut from the store ID, a
 * special flag, and prices added after creation. Purchase state and localized price are fetched
 * from ManagerPurchase on each read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataInAppAction
{
    [SerializeField]
    private InAppProduct _product;
    [SerializeField]
    private string _inAppActionID;

    private bool _isSpecial;

    private List<DataPrice> _arrayDataPrice;

    public DataInAppAction()
    {

    }

    public static DataInAppAction Create(InAppProduct product, bool isSpecial = false)
    {
        var dataInAppAction = new DataInAppAction();
        dataInAppAction._product = product;
        dataInAppAction._isSpecial = isSpecial;

        var splitter = new[] { '.' };
        var inAppID = InAppValue.GetInApp(product).InAppID;
        var words = inAppID.Split(splitter);
        // Keeps the segment after the last dot, so an ID like a.b.offer yields offer; an ID with
        // no dots is kept whole.
        dataInAppAction._inAppActionID = words[words.Length - 1];

        // Only Create builds this list, so AddDataPrice needs an instance made by Create.
        dataInAppAction._arrayDataPrice = new List<DataPrice>();

        return dataInAppAction;
    }

    public void AddDataPrice(RewardTypes rewardType, RewardValues rewardValuesID, int value)
    {
        _arrayDataPrice.Add(DataPrice.Create(rewardType, rewardValuesID, value));
    }

    public bool IsSpecial => _isSpecial;

    public bool IsPurchased
    {
        get
        {
            DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp(_product);
            return dataInApp.Purchased();
        }
    }

    public string LocalizedPrice
    {
        get
        {
            DataInApp dataInApp = ManagerPurchase.Instance.GetDataInApp(_product);
            return dataInApp.localizedPrice;
        }
    }

    public InAppProduct product => _product;

    public string InAppActionID => _inAppActionID;

    public List<DataPrice> ArrayDataPrice => _arrayDataPrice;
}
