/// <summary>
/// A store product as the store reports it: its price text and whether the player owns it.
/// </summary>
public class DataInApp
{
	public InAppProduct inAppProduct;
	public string localizedPrice = string.Empty;
	private bool _purchased = false;

	public static DataInApp Create(InAppProduct product)
	{
		var dataInApp = new DataInApp();
		dataInApp.inAppProduct = product;
		return dataInApp;
	}

	public bool Purchased()
	{
		return _purchased;
	}
}
