/*
 * Sells a boost for good through the store. Show maps the boost to its store product and fills in
 * the name and localized price, so it must run before Buy. While the panel is active, OnEnable and
 * OnDisable keep it subscribed to ManagerPurchase's success and failure callbacks. A success for
 * this product raises OnPermanentBoostPurchased, hides the panel and opens the success status.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer to buy a boost for good with real money. The grant itself comes through
/// ManagerGame.MakeInAppAction; this panel announces it and closes, or announces the failure.
/// </summary>
public class PanelPermanentBoost : MonoBehaviour
{
	public Text Text_Name;
	public Text Text_Price;

	private DataBoost _boost;
	private InAppProduct _product;

	public void Show(DataBoost boost)
	{
		_boost = boost;
		_product = GetProduct(boost.BoostID);

		Text_Name.text = boost.Name.ToUpper();
		Text_Price.text = ManagerGame.Instance.GetDataInAppAction(_product).LocalizedPrice;

		gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProductPurchased;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;
	}

	private void OnDisable()
	{
		ManagerPurchase.Instance.CallBack_ProductPurchased -= CallBack_ProductPurchased;
		ManagerPurchase.Instance.CallBack_OnPurchaseFailed -= CallBack_OnPurchaseFailed;
	}

	/// <summary>
	/// Any boost ID other than BIGWAND, SHIELD and POWERSHOT maps to Permanent_2X.
	/// </summary>
	private static InAppProduct GetProduct(Boosts boostID)
	{
		if (boostID == Boosts.BIGWAND)
		{
			return InAppProduct.Permanent_BIGWAND;
		}
		if (boostID == Boosts.SHIELD)
		{
			return InAppProduct.Permanent_SHIELD;
		}
		if (boostID == Boosts.POWERSHOT)
		{
			return InAppProduct.Permanent_POWERSHOOT;
		}
		return InAppProduct.Permanent_2X;
	}

	private void CallBack_ProductPurchased(InAppProduct product)
	{
		// Successes for other products also arrive while the panel is active; returning early
		// keeps them from closing this offer.
		if (product != _product)
		{
			return;
		}

		if (CanvasPanels.OnPermanentBoostPurchased != null)
		{
			CanvasPanels.OnPermanentBoostPurchased(_boost);
		}
		Hide();
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
	}

	private void CallBack_OnPurchaseFailed(InAppProduct product, string reason)
	{
		// The product is not compared here, so any failure reported while the panel is active
		// opens a status. No reachability gives NoConnection; otherwise Failed.
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(Application.internetReachability == NetworkReachability.NotReachable ? PanelInAppPurchaseStatus.EState.NoConnection : PanelInAppPurchaseStatus.EState.Failed);
	}

	public void Trigger_ButtonClick_Buy()
	{
		CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
		ManagerPurchase.BuyProduct(_product);
		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
