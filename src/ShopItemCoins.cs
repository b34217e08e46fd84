using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bank tile: a pack of coins for crystals. PanelShop buys it.
/// </summary>
public class ShopItemCoins : MonoBehaviour
{
	public ShopCoins coinsID;
	public Text Text_Coins;
	public Text Text_Crystals;

	public DataShopCoins ShopCoins
	{
		get { return ManagerGame.Instance.GetDataShopCoins(coinsID); }
	}

	private void Start()
	{
		Text_Coins.text = ShopCoins.coins.ToString();
		Text_Crystals.text = ShopCoins.crystals.ToString();
	}
}
