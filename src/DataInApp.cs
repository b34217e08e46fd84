using UnityEngine.Purchasing;

/// <summary>
/// A store product as the store reports it: its price text and whether the player owns it.
/// </summary>
public class DataInApp
{
	public InAppProduct inAppProduct;
	public string localizedPrice = string.Empty;
	private Product _storeProduct;

	/// <summary>
	/// storeProduct is null while the store has not answered: no price, not owned.
	/// </summary>
	public static DataInApp Create(InAppProduct product, Product storeProduct)
	{
		var dataInApp = new DataInApp();
		dataInApp.inAppProduct = product;
		dataInApp._storeProduct = storeProduct;
		if (storeProduct != null)
		{
			dataInApp.localizedPrice = storeProduct.metadata.localizedPriceString;
		}
		return dataInApp;
	}

	/// <summary>
	/// Owned once the store holds a receipt for it.
	/// </summary>
	public bool Purchased()
	{
		return _storeProduct != null && _storeProduct.hasReceipt;
	}
}
