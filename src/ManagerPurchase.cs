using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store wrapper. No store can be reached here, so nothing is bought: BuyProduct answers with
/// CallBack_OnPurchaseFailed, and every product reads as not purchased, with no price.
/// </summary>
public class ManagerPurchase : MonoBehaviour
{
	// INSTANCE MODULE
	private static ManagerPurchase _instance = null;
	public static ManagerPurchase Instance { get { return _instance; } }

	public Action CallBack_OnInitialized;
	public Action<string> CallBack_OnInitializeFailed;
	public Action<InAppProduct> CallBack_ProductPurchased;
	public Action<InAppProduct, string> CallBack_OnPurchaseFailed;
	public Action<bool> CallBack_Restored;

	private Dictionary<InAppProduct, DataInApp> _dataInApps = new Dictionary<InAppProduct, DataInApp>();

	// MONO MODULE
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	public static void BuyProduct(InAppProduct product)
	{
		if (_instance.CallBack_OnPurchaseFailed != null)
		{
			_instance.CallBack_OnPurchaseFailed(product, "Store unavailable");
		}
	}

	public DataInApp GetDataInApp(InAppProduct product)
	{
		DataInApp dataInApp;
		if (!_dataInApps.TryGetValue(product, out dataInApp))
		{
			dataInApp = DataInApp.Create(product);
			_dataInApps[product] = dataInApp;
		}
		return dataInApp;
	}

	public DataInApp GetDataInAppWithInAppID(string inAppID)
	{
		foreach (InAppProduct product in Enum.GetValues(typeof(InAppProduct)))
		{
			if (InAppValue.GetInApp(product).InAppID == inAppID)
			{
				return GetDataInApp(product);
			}
		}
		return null;
	}
}
