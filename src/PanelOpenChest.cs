using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens a held chest: its prizes are drawn, each card the player opens gives the next one, and
/// after the last the chest leaves the held list. In the menu, closing it returns to the screen
/// shown before; in the game it only hides.
/// </summary>
public class PanelOpenChest : MonoBehaviour
{
	public Image Image_Chest;
	public Transform TR_Chest;
	public Text Text_ChestName;
	public List<Button> arrayCards;
	public GameObject GO_Close;

	private DataWonChest _chest;
	private DataChest _dataChest;

	public void Activate(DataWonChest chest)
	{
		_chest = chest;
		_dataChest = Shop.GetChestById(chest.ChestID);
		gameObject.SetActive(true);

		Image_Chest.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chest.ChestID));
		Text_ChestName.text = _dataChest.Name;

		TR_Chest.DOKill(false);
		TR_Chest.localScale = Vector3.zero;
		TR_Chest.DOScale(1f, 0.4f).SetEase(Ease.OutBack);

		// The three prizes are drawn at once; each opened card takes the next one.
		Shop.ChestCardPrices = new List<DataPrice>(_dataChest.GetReward());
		for (int i = 0; i < arrayCards.Count; i++)
		{
			arrayCards[i].interactable = true;
			arrayCards[i].GetComponent<Image>().sprite = ManagerResources.Instance.GetSprite_Other("chest_card_back");
			arrayCards[i].GetComponentInChildren<Text>(true).gameObject.SetActive(false);
		}
		GO_Close.SetActive(false);

		ManagerSounds.PlayEffect("fx_popupin");
	}

	public void Trigger_ButtonClick_OpenCard(Button card)
	{
		card.interactable = false;
		Shop.OpenChestCard(_dataChest);
		Shop.ChestCardChosenPrice = Shop.PickChestCardPrice();
		GivePrice(card, Shop.ChestCardChosenPrice);

		card.transform.DOKill(false);
		card.transform.localScale = new Vector3(0f, 1f, 1f);
		card.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);

		// All prizes given: the chest is no longer held, and the player may leave.
		if (Shop.ChestCardPrices.Count == 0)
		{
			ManagerGame.Instance.Player.RemoveWonChest(_chest);
			GO_Close.SetActive(true);
		}
	}

	/// <summary>
	/// Gives the prize as its type says and shows it on the card. Item prizes name the item in
	/// RewardValues, boost prizes the boost.
	/// </summary>
	private void GivePrice(Button card, DataPrice price)
	{
		Image image = card.GetComponent<Image>();
		Text text = card.GetComponentInChildren<Text>(true);
		text.gameObject.SetActive(true);
		text.text = "+" + price.value;
		string chestIndex = ManagerGame.Instance.ChestIndexForAnalytics(_chest.ChestID);

		if (price.rewardType == RewardTypes.RandCoins)
		{
			image.sprite = ManagerResources.Instance.GetSprite_Other(price.rewardValueID.ToString());
			ManagerGame.Instance.Player.AddCoins(price.value);
			// Over the game, its coin counter shows the new amount.
			if (PanelCoins.Instance != null)
			{
				PanelCoins.Instance.UpdateContent();
			}
			ManagerAnalytics.Analytics_ResourceAdd("Coins", price.value, "chest", chestIndex);
			ManagerSounds.PlayEffect("fx_addcoins");
		}
		else if (price.rewardType == RewardTypes.RandCrystals)
		{
			image.sprite = ManagerResources.Instance.GetSprite_Other(price.rewardValueID.ToString());
			ManagerGame.Instance.Player.AddCrystals(price.value);
			ManagerAnalytics.Analytics_ResourceAdd("Crystals", price.value, "chest", chestIndex);
			ManagerSounds.PlayEffect("fx_addcrystals");
		}
		else if (price.rewardType == RewardTypes.ItemChar)
		{
			DataChar dataChar = Shop.GetCharById((Chars)Enum.Parse(typeof(Chars), price.rewardValueID.ToString()));
			image.sprite = ManagerResources.Instance.GetSprite_Char(dataChar.CharID);
			text.text = dataChar.Name;
			Shop.SetCharFromChest(dataChar);
			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if (price.rewardType == RewardTypes.ItemWand)
		{
			DataWand dataWand = Shop.GetWandById((Wands)Enum.Parse(typeof(Wands), price.rewardValueID.ToString()));
			image.sprite = ManagerResources.Instance.GetSprite_Wand(dataWand.WandID);
			text.text = dataWand.Name;
			dataWand.Open();
			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if (price.rewardType == RewardTypes.ItemSpell)
		{
			DataSpell dataSpell = Shop.GetSpellById((Spells)Enum.Parse(typeof(Spells), price.rewardValueID.ToString()));
			image.sprite = ManagerResources.Instance.GetSprite_Spell(dataSpell.SpellID);
			text.text = dataSpell.Name;
			dataSpell.Open();
			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if ((price.rewardType == RewardTypes.Boost_BIGWAND)
			|| (price.rewardType == RewardTypes.Boost_POWERSHOT)
			|| (price.rewardType == RewardTypes.Boost_SHIELD)
			|| (price.rewardType == RewardTypes.Boost_X2))
		{
			image.sprite = ManagerResources.Instance.GetSprite_Other(price.rewardValueID.ToString());
			text.text = "+" + price.value + " MIN";
			ManagerGame.Instance.Player.AddTimeToBoost((Boosts)Enum.Parse(typeof(Boosts), price.rewardValueID.ToString()), price.value);
			ManagerSounds.PlayEffect("fx_timer");
		}
	}

	public void Trigger_ButtonClick_Close()
	{
		gameObject.SetActive(false);
		ManagerSounds.PlayEffect("fx_popupout");

		if (PanelsManager.Instance != null)
		{
			PanelsManager.Instance.OnChestPriceReceived();
		}
	}
}
