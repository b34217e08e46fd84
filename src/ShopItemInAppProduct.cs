using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bank tile for a store product. PanelShop buys InApp.product.
/// </summary>
public class ShopItemInAppProduct : MonoBehaviour
{
	public InAppProduct product;
	public Text Text_Price;

	public DataInAppAction InApp
	{
		get { return ManagerGame.Instance.GetDataInAppAction(product); }
	}

	private void Start()
	{
		Text_Price.text = InApp.LocalizedPrice;
	}
}
