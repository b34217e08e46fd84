using System;
using UnityEngine;

/// <summary>
/// Holds the pop-up panels of a scene (one in the menu, one in the game).
/// </summary>
public class CanvasPanels : MonoBehaviour
{
	private static CanvasPanels _instance;
	public static CanvasPanels Instance { get { return _instance; } }

	/// <summary>
	/// Raised when a permanent boost has been bought; boost tiles refresh on it.
	/// </summary>
	public static Action<DataBoost> OnPermanentBoostPurchased;

	public PanelOpenChest Panel_OpenChest;
	public PanelBuyMissingCoins Panel_BuyMissingCoins;
	public PanelInAppPurchaseStatus Panel_InAppPurchaseStatus;
	public PanelPermanentBoost Panel_PermanentBoost;
	// A plain message panel; only shown (BoostView) and closed by its own button.
	public RectTransform Panel_NotEnoughCoinsForBoost;

	private void Awake()
	{
		_instance = this;
	}
}
