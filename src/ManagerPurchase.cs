/*
 * Each answer from the store reaches the game through the listener methods, and BuyProduct only
 * starts a purchase. Start builds a catalogue that skips NONE. GetDataInApp fills a per-product
 * cache and needs the store controller to read real store data. OnInitialized empties that cache.
 * ProcessPurchase maps the store id back to an InAppProduct with a scan over the enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store wrapper. At start every InAppProduct is registered with the store, which reports its
/// price and whether it is owned. BuyProduct asks the store; a paid answer grants the pack through
/// ManagerGame.MakeBuy, and each answer is raised through the callbacks.
/// </summary>
public class ManagerPurchase : MonoBehaviour, IStoreListener
{
	// INSTANCE MODULE
	private static ManagerPurchase _instance = null;
	public static ManagerPurchase Instance { get { return _instance; } }

	public Action CallBack_OnInitialized;
	public Action<string> CallBack_OnInitializeFailed;
	public Action<InAppProduct> CallBack_ProductPurchased;
	public Action<InAppProduct, string> CallBack_OnPurchaseFailed;
	public Action<bool> CallBack_Restored;

	private IStoreController _storeController;

	private Dictionary<InAppProduct, DataInApp> _dataInApps = new Dictionary<InAppProduct, DataInApp>();

	// MONO MODULE
	void Awake()
	{
		// Only the first instance becomes Instance. Later copies still run their own Start and
		// register with the store.
		if (_instance == null)
		{
			_instance = this;
		}
	}

	void Start()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (InAppProduct product in Enum.GetValues(typeof(InAppProduct)))
		{
			if (product == InAppProduct.NONE)
				continue;

			InAppValue inApp = InAppValue.GetInApp(product);
			// Enum.Parse needs InAppType to spell a ProductType name exactly, such as
			// "Consumable". Any other text throws, and then Initialize below is never reached.
			builder.AddProduct(inApp.InAppID, (ProductType) Enum.Parse(typeof(ProductType), inApp.InAppType));
		}
		// The answer comes later, through OnInitialized or OnInitializeFailed. Until then
		// _storeController stays null.
		UnityPurchasing.Initialize(this, builder);
	}

	public static void BuyProduct(InAppProduct product)
	{
		_instance._storeController.InitiatePurchase(InAppValue.GetInApp(product).InAppID);
	}

	public DataInApp GetDataInApp(InAppProduct product)
	{
		DataInApp dataInApp;
		// An entry is built once per product and then served from the cache until OnInitialized
		// clears it.
		if (!_dataInApps.TryGetValue(product, out dataInApp))
		{
			Product storeProduct = _storeController == null ? null : _storeController.products.WithID(InAppValue.GetInApp(product).InAppID);
			dataInApp = DataInApp.Create(product, storeProduct);
			_dataInApps[product] = dataInApp;
		}
		return dataInApp;
	}

	public DataInApp GetDataInAppWithInAppID(string inAppID)
	{
		// This is a linear scan in enum order, so the first product whose id matches wins. It
		// returns null when no product matches.
		foreach (InAppProduct product in Enum.GetValues(typeof(InAppProduct)))
		{
			if (InAppValue.GetInApp(product).InAppID == inAppID)
			{
				return GetDataInApp(product);
			}
		}
		return null;
	}

	#region STORE LISTENER
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		_storeController = controller;
		// Products read before the store answered had no price; they are read again.
		_dataInApps.Clear();

		if (CallBack_OnInitialized != null)
			CallBack_OnInitialized();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		if (CallBack_OnInitializeFailed != null)
			CallBack_OnInitializeFailed(error.ToString());
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Product product = e.purchasedProduct;
		// The product is looked up before the grant, because the analytics call and the callback
		// below both need its enum value.
		DataInApp dataInApp = GetDataInAppWithInAppID(product.definition.id);

		ManagerGame.Instance.MakeBuy(product.definition.id);
		// The price is reported in cents.
		ManagerAnalytics.Analytics_NewBusinessEvent(product.metadata.isoCurrencyCode, (int) (product.metadata.localizedPrice * 100), InAppValue.GetInApp(dataInApp.inAppProduct).Category, product.definition.id, "Shop", product.receipt);

		if (CallBack_ProductPurchased != null)
			CallBack_ProductPurchased(dataInApp.inAppProduct);

		// Complete tells the store that the purchase has been handled, so it is not handed to
		// ProcessPurchase again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		if (CallBack_OnPurchaseFailed != null)
			CallBack_OnPurchaseFailed(GetDataInAppWithInAppID(product.definition.id).inAppProduct, reason.ToString());
	}
	#endregion
}
