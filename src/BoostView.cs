/*
 * Drives one boost tile. It reads the player's boost record by the serialized ID in Start, fills
 * the name, time and price texts, and toggles the permanent, consumable, free and paid objects. A
 * purchase click goes down a fixed chain: the permanent-boost panel, then a free boost, then
 * coins, then the coin exchange or a not-enough-coins reaction. Each filled time dot and the glow
 * are DOTween animations that are killed before they restart. The tile also listens for permanent
 * purchases through a static event and updates itself when the purchased boost is its own.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoostView : MonoBehaviour
{
	public bool isInGame;

	[SerializeField]
	private Boosts boostID;

	[SerializeField]
	private GameObject GO_Permanent;

	[SerializeField]
	private GameObject GO_Consumable;

	[SerializeField]
	private GameObject GO_Free;

	[SerializeField]
	private GameObject GO_Paid;

	[SerializeField]
	private Text Text_Name;

	[SerializeField]
	private Text Text_Time;

	[SerializeField]
	private Text Text_Price;

	[SerializeField]
	private Image[] Images_Timedots;

	public Image Image_Glow;

	private DataBoost _boost;

	private void Awake()
	{
	}

	private void Start()
	{
		// OnDestroy unsubscribes, so a tile gone with its scene is not called.
		CanvasPanels.OnPermanentBoostPurchased += this.OnPermanentBoostPurchased;
		// Everything else in this class reads _boost, so the texts and controls below can only be
		// filled after this lookup.
		this._boost = ManagerGame.Instance.Player.GetBoostByID(this.boostID);
		this.Text_Name.text = this._boost.Name.ToUpper();
		this.Text_Time.text = DataBoost.FormatedTime(this._boost.CurrentTime);
		this.Text_Price.text = this._boost.PriceInCoins.ToString();
		this.UpdatePermanentConsumableControls();
		this.UpdateFreePaidControls();
		this.UpdateTimerAndDots();
		// The glow starts invisible and is faded in only by Glow.
		this.Image_Glow.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
	}

	private void OnEnable()
	{
		// OnEnable runs before the first Start, when _boost is still null, so this check skips
		// that first call. Permanent boosts have no timer to refresh.
		if (this._boost != null && !this._boost.IsPermanent)
		{
			this.UpdateTimerAndDots();
		}
	}

	private void OnDestroy()
	{
		CanvasPanels.OnPermanentBoostPurchased -= this.OnPermanentBoostPurchased;
	}

	private void OnPermanentBoostPurchased(DataBoost boost)
	{
		// This is a reference comparison, so only the tile holding the same record object reacts.
		if (this._boost == boost)
		{
			this.UpdatePermanentConsumableControls();
		}
	}

	/// <summary>
	/// Type 1 tints gold and type 2 purple; any other value keeps the last tint. The fade restarts
	/// from alpha 0: up over 0.2 s, then back down over 0.25 s.
	/// </summary>
	public void Glow(int type)
	{
		if (type == 1)
		{
			this.Image_Glow.color = new Color(1f, 0.8980392f, 0.5254902f);
		}
		else if (type == 2)
		{
			this.Image_Glow.color = new Color(0.57254905f, 0.4117647f, 0.63529414f);
		}
		CanvasGroup glowGroup = this.Image_Glow.gameObject.GetComponent<CanvasGroup>();
		glowGroup.alpha = 0f;
		glowGroup.DOKill(false);
		Sequence sequence = DOTween.Sequence();
		sequence.Append(glowGroup.DOFade(1f, 0.2f).SetEase(Ease.OutBack));
		sequence.Append(glowGroup.DOFade(0f, 0.25f).SetEase(Ease.OutBack));
	}

	public void AddMinuteAnim()
	{
		this.Glow(1);
		// The dot count is read before any time is added, so it indexes the first unfilled dot.
		// With 2 dots filled, dot index 2 (the third dot) pulses. The count must stay below the
		// number of dot images.
		int dotCount = DataBoost.TotalDots(this._boost.CurrentTime);
		Transform dot = this.Images_Timedots[dotCount].transform;
		dot.DOKill(false);
		Sequence sequence = DOTween.Sequence();
		sequence.Append(dot.DOScale(1.3f, 0.1f).SetEase(Ease.OutBack));
		sequence.Append(dot.DOScale(1f, 0.2f).SetEase(Ease.OutBack));
	}

	public void UpdateTimerAndDots()
	{
		this.Text_Time.text = DataBoost.FormatedTime(this._boost.CurrentTime);
		int dotCount = DataBoost.TotalDots(this._boost.CurrentTime);
		for (int i = 0; i < this.Images_Timedots.Length; i++)
		{
			// A count of 3 lights indices 0, 1 and 2 in yellow and paints the rest dark.
			if (i + 1 <= dotCount)
			{
				Color color = new Color(0.99607843f, 0.78039217f, 0f);
				color.a = 1f;
				this.Images_Timedots[i].color = color;
			}
			else
			{
				this.Images_Timedots[i].color = new Color(0.015686275f, 0.09019608f, 0.12156863f);
			}
		}
	}

	private void UpdatePermanentConsumableControls()
	{
		this.GO_Permanent.SetActive(this._boost.IsPermanent);
		this.GO_Consumable.SetActive(!this._boost.IsPermanent);
	}

	public void UpdateFreePaidControls()
	{
		this.GO_Free.SetActive(this._boost.HasFreeBoost);
		this.GO_Paid.SetActive(!this._boost.HasFreeBoost);
	}

	public void BuyFromExchange()
	{
		// The retry runs after 0.32 s, once the exchange panel has done its work, and goes down
		// the full purchase chain again.
		ManagerTime.Instance.Delay(0.32f, delegate
		{
			this.Trigger_ButtonClick_BuyBoost();
		});
	}

	/// <summary>
	/// The order matters: a boost that is ready for its permanent upgrade never spends a free use
	/// or coins.
	/// </summary>
	public void Trigger_ButtonClick_BuyBoost()
	{
		if (this._boost.IsReadyToBuyPermanentBoost)
		{
			CanvasPanels.Instance.Panel_PermanentBoost.Show(this._boost);
			return;
		}
		if (this._boost.HasFreeBoost)
		{
			// The animation runs before UseFreeBoost changes the time, so it pulses the dot that
			// this use is about to fill.
			this.AddMinuteAnim();
			this._boost.UseFreeBoost();
			this.UpdateTimerAndDots();
			ManagerSounds.PlayEffect("fx_timer", 0f, 0f, false);
			this.UpdateFreePaidControls();
			return;
		}
		BuyState buyState = ManagerGame.Instance.TryToBuyByCoins(this._boost.PriceInCoins);
		if (buyState == BuyState.CAN_BUY)
		{
			ManagerGame.Instance.Player.SubCoins(this._boost.PriceInCoins);
			// Only the in-game coin panel is refreshed here.
			if (this.isInGame)
			{
				PanelCoins.Instance.UpdateContent(false);
			}
			ManagerAnalytics.Analytics_ResourceRemove("Coins", this._boost.PriceInCoins, "boost", this._boost.BoostID.ToString());
			this.AddMinuteAnim();
			ManagerGame.Instance.Player.AddTimeToBoost(this._boost.BoostID, 1f);
			this.UpdateTimerAndDots();
			ManagerSounds.PlayEffect("fx_timer", 0f, 0f, false);
			return;
		}
		if (buyState == BuyState.CAN_EXCHANGE)
		{
			int[] values = ManagerGame.Instance.WantExchange(this._boost.PriceInCoins);
			CanvasPanels.Instance.Panel_BuyMissingCoins.Open(this, values[0], values[1]);
			return;
		}
		if (buyState == BuyState.NO_MONEY)
		{
			// Outside the game the Shop's listeners handle a lack of coins. In the game the
			// boost's own panel is shown.
			if (!this.isInGame)
			{
				if (Shop.OnProductPurchaseNotEnoughCoins != null)
				{
					Shop.OnProductPurchaseNotEnoughCoins();
				}
				return;
			}
			CanvasPanels.Instance.Panel_NotEnoughCoinsForBoost.gameObject.SetActive(true);
		}
	}
}
