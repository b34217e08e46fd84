/*
 * Static hub for the shop. Its static Action events announce selections, purchases and equipment
 * changes, and its methods act on ManagerGame's player data. Select methods only record a choice
 * and raise events. Set methods write an ID to the player, open a closed product and notify
 * listeners. Buy methods check funds through ManagerGame, deduct the price, open and equip the
 * item, log analytics and raise OnProductPurchased. The getters resolve the current items from the
 * player's stored IDs on every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shop
{
	/// <summary>
	/// Every event is a plain static delegate that is raised only after a null check, so having no
	/// subscribers is allowed.
	/// </summary>
	public static Action OnQuizCharAppeared;
	public static Action<AppScene> OnTabChanged;
	public static Action<Int32> OnPlayerLevelChanged;
	public static Action<Int32> OnCoinsValueChanged;
	public static Action<Int32> OnCrystalsValueChanged;
	public static Action<DataLocation> OnLocationChanged;
	public static Action<DataChar> OnCharChanged;
	public static Action<DataChar> OnCharChangedFromChest;
	public static Action<DataWand> OnWandChanged;
	public static Action<DataSpell> OnSpellChanged;
	public static Action<DataLocation> OnLocationSelected; 
	public static Action<DataChar> OnCharSelected;
	public static Action<DataWand> OnWandSelected;
	public static Action<DataSpell> OnSpellSelected;
	public static Action OnChestSelected;
	public static Action OnChestCardOpened;
	public static DataPrice ChestCardChosenPrice;
	/// <summary>
	/// PickChestCardPrice consumes this list from the front, so it must hold an entry for each
	/// pick.
	/// </summary>
	public static List<DataPrice> ChestCardPrices;
	public static Action<DataProduct> OnProductSelected;
	public static Action<DataProduct> OnProductChanged;
	public static Action<DataProduct> OnProductPurchased;
	public static Action OnProductPurchaseNotEnoughCoins;
	public static Action OnProductPurchaseNotEnoughCrystals;
	public static Action OnNewItemsShown;

	/// <summary>
	/// Selected fields record what the shop has highlighted. They are separate from the equipped
	/// items, which are stored as IDs on the player.
	/// </summary>
	public static DataLocation SelectedLocation;
	public static DataLocation LastSnappedLocation;
    public static DataChar SelectedChar;
	public static DataWand SelectedWand;
	public static DataSpell SelectedSpell;
	public static DataChest SelectedChest;
	public static Int32 SelectedCharIndex;
	public static Int32 SelectedWandIndex;
	public static Int32 SelectedSpellIndex;
	public static Int32 SelectedChestIndex;

	#region Main methods
	public static void SetLocation(DataLocation location)
	{
		// A null location or the current one is ignored, so OnLocationChanged fires only on a real
		// change.
		if (location == null || location == Shop.Location) return;
		ManagerGame.Instance.SetCurrentLocation(location.LocationID);
		if (location.ProductState == ProductStates.Closed) location.Open();
		if (Shop.OnLocationChanged != null) Shop.OnLocationChanged(location);
	}

	public static void SetChar(DataChar character)
    {
		// Unlike the other setters, this one has no repeat check. It also raises OnCharChanged
		// before opening the character, so listeners may still see it Closed.
		ManagerGame.Instance.Player.CharID = character.CharID;
		if (Shop.OnCharChanged != null) Shop.OnCharChanged(character);
		if (character.ProductState == ProductStates.Closed) character.Open();
    } 

	public static void SetCharFromChest(DataChar character)
	{
		// Rejects the not-selected ID and any character that equals the one already equipped.
		if (character.CharID == Chars.ID_NOT_SELECTED || character == Shop.Character) return;
		ManagerGame.Instance.Player.CharID = character.CharID;
		if (character.ProductState == ProductStates.Closed) character.Open();
		if (Shop.OnCharChangedFromChest != null) Shop.OnCharChangedFromChest(character);
	}

	public static void SetWand(DataWand wand)
	{
		// Compares IDs rather than objects, so equipping the current wand does nothing.
		if (wand.WandID == ManagerGame.Instance.Player.WandID) return;
		ManagerGame.Instance.Player.WandID = wand.WandID;
		if (wand.ProductState == ProductStates.Closed) wand.Open();
		if (Shop.OnWandChanged != null) Shop.OnWandChanged(wand);
    }

	public static void SetSpell(DataSpell spell)
	{
		if (spell.SpellID == Spells.ID_NOT_SELECTED || spell == Shop.Spell) return;
	    ManagerGame.Instance.Player.SpellID = spell.SpellID;
		if (spell.ProductState == ProductStates.Closed) spell.Open();
		if (Shop.OnSpellChanged != null) Shop.OnSpellChanged(spell);
	}
	#endregion

	#region Select
	public static void SelectLocation(DataLocation location)
	{
		// Only location selection skips repeats; the other Select methods always raise their
		// events.
		if (location == SelectedLocation) return;
		SelectedLocation = location;
		if (Shop.OnLocationSelected != null) Shop.OnLocationSelected(location);
	}

	public static void SelectChar(DataChar character)
	{
		// The index is stored before the event is raised, so listeners can already read
		// SelectedCharIndex.
		Shop.SelectedCharIndex = ManagerGame.Instance.arrayCharsShop.IndexOf(character);
        SelectProduct(character);
	}

	public static void SelectWand(DataWand wand)
	{
		Shop.SelectedWandIndex = ManagerGame.Instance.arrayWands.IndexOf(wand);
        SelectProduct(wand);
    }

	public static void SelectSpell(DataSpell spell)
	{
		Shop.SelectedSpellIndex = ManagerGame.Instance.arraySpells.IndexOf(spell);
        SelectProduct(spell);
    }

	public static void SelectChest(DataChest chest)
	{
		// The chest is stored before either event fires, so the BuyChest methods called from a
		// listener use this chest. OnChestSelected fires before OnProductSelected.
		SelectedChest = chest;
		Shop.SelectedChestIndex = ManagerGame.Instance.arrayChests.IndexOf(chest);
		if (Shop.OnChestSelected != null) Shop.OnChestSelected();
		SelectProduct(chest);
	}

	public static void SelectProduct(DataProduct product)
	{
		if (Shop.OnProductSelected != null) Shop.OnProductSelected(product);
	}
	#endregion

	#region Buy
	/// <summary>
	/// SelectChest must run first, because SelectedChest supplies both price and ID. ENOUGH_MONEY
	/// deducts the coins, adds the chest to the player and opens it through PanelsManager. NO_MONEY
	/// raises the not-enough-coins event. CAN_EXCHANGE opens the buy-missing-coins panel instead.
	/// </summary>
	public static void BuyChestWithCoins()
	{
		BuyState state = ManagerGame.Instance.TryToBuyByCoins(SelectedChest.PriceInCoins);
        if (state == BuyState.ENOUGH_MONEY)
		{
			ManagerGame.Instance.Player.SubCoins(SelectedChest.PriceInCoins);
			ManagerGame.Instance.Player.AddChestForBuy(SelectedChest.ChestID);

			ManagerAnalytics.Analytics_ResourceRemove("Coins", SelectedChest.PriceInCoins, "chest", ManagerGame.Instance.ChestIndexForAnalytics(SelectedChest.ChestID));
			PanelsManager.Instance.OpenLastChest();
		}
		else if (state == BuyState.NO_MONEY)
		{
			if (Shop.OnProductPurchaseNotEnoughCoins != null) Shop.OnProductPurchaseNotEnoughCoins();
		}
		else if (state == BuyState.CAN_EXCHANGE)
		{
			// The first two entries of the returned array are passed on to the panel, so it must
			// hold at least two.
			int[] values = ManagerGame.Instance.WantExchange(SelectedChest.PriceInCoins);
			CanvasPanels.Instance.Panel_BuyMissingCoins.Open(SelectedChest, values[0], values[1]);
		}
	}

	/// <summary>
	/// The crystal path has no CAN_EXCHANGE branch, so that state, if returned, does nothing.
	/// </summary>
	public static void BuyChestWithCrystals()
	{
		BuyState state = ManagerGame.Instance.TryToBuyByCrystals(SelectedChest.PriceInCrystals);
		if (state == BuyState.ENOUGH_MONEY)
		{
			ManagerGame.Instance.Player.SubCrystals(SelectedChest.PriceInCrystals);
			ManagerGame.Instance.Player.AddChestForBuy(SelectedChest.ChestID);

			ManagerAnalytics.Analytics_ResourceRemove("Crystals", SelectedChest.PriceInCrystals, "chest", ManagerGame.Instance.ChestIndexForAnalytics(SelectedChest.ChestID));
			PanelsManager.Instance.OpenLastChest();
		}
		else if (state == BuyState.NO_MONEY)
		{
			if (Shop.OnProductPurchaseNotEnoughCrystals != null) Shop.OnProductPurchaseNotEnoughCrystals();
		}
	}

	public static void OpenChestCard(DataChest chest)
	{
		if (Shop.OnChestCardOpened != null) Shop.OnChestCardOpened();
	}

	public static DataPrice PickChestCardPrice()
	{
		// Removes and returns the first price. An empty list throws, and ChestCardChosenPrice is
		// left unchanged.
		DataPrice price = ChestCardPrices[0];
		ChestCardPrices.RemoveAt(0);
		return price;
	}

	public static void BuyProductWithCoins(DataProduct product)
	{
		// Already opened products return at once, so nothing is charged twice.
		if (product.ProductState == ProductStates.Opened) return;
		BuyState state = ManagerGame.Instance.TryToBuyByCoins(product.PriceInCoins);
		if (state == BuyState.ENOUGH_MONEY)
		{
			ManagerGame.Instance.Player.SubCoins(product.PriceInCoins);
			// On success the order is: subtract the coins, open the product, equip it through the
			// matching setter and log analytics with its ID, then raise OnProductPurchased and
			// play the unlock sound. A DataProduct of any other subtype is opened and announced
			// but neither equipped nor logged.
			product.Open();

			if (product is DataLocation)
			{
				Shop.SetLocation(product as DataLocation);
				// Only locations bought with coins also log a design event, with the product ID
				// after the colon.
				ManagerAnalytics.Analytics_NewDesignEvent("locationOpened:" + product.ProductID);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "location", product.ProductID);
			}
			else if (product is DataChar)
			{
				Shop.SetChar(product as DataChar);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "character", product.ProductID);
			}
			else if (product is DataWand)
			{
				Shop.SetWand(product as DataWand);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "wand", product.ProductID);
			}
			else if (product is DataSpell)
			{
				Shop.SetSpell(product as DataSpell);
				ManagerAnalytics.Analytics_ResourceRemove("Coins", product.PriceInCoins, "spell", product.ProductID);
			}

			if (Shop.OnProductPurchased != null) Shop.OnProductPurchased(product);
			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if (state == BuyState.NO_MONEY)
		{
			if (Shop.OnProductPurchaseNotEnoughCoins != null) Shop.OnProductPurchaseNotEnoughCoins();
		}
		else if (state == BuyState.CAN_EXCHANGE)
		{
			int[] values = ManagerGame.Instance.WantExchange(product.PriceInCoins);
			CanvasPanels.Instance.Panel_BuyMissingCoins.Open(product, values[0], values[1]);
		}
	}

	public static void BuyProductWithCrystals(DataProduct product)
	{
		// Mirrors BuyProductWithCoins with crystals, but with no exchange branch and no location
		// design event.
		if (product.ProductState == ProductStates.Opened) return;
		BuyState state = ManagerGame.Instance.TryToBuyByCrystals(product.PriceInCrystals);
		if (state == BuyState.ENOUGH_MONEY)
		{
			ManagerGame.Instance.Player.SubCrystals(product.PriceInCrystals);
			product.Open();

			if (product is DataLocation)
			{
				Shop.SetLocation(product as DataLocation);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "location", product.ProductID);
			}
			else if (product is DataChar)
			{
				Shop.SetChar(product as DataChar);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "character", product.ProductID);
			}
			else if (product is DataWand)
			{
				Shop.SetWand(product as DataWand);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "wand", product.ProductID);
			}
			else if (product is DataSpell)
			{
				Shop.SetSpell(product as DataSpell);
				ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.PriceInCrystals, "spell", product.ProductID);
			}

			if (Shop.OnProductPurchased != null) Shop.OnProductPurchased(product);
			ManagerSounds.PlayEffect("fx_unlock");
		}
		else if (state == BuyState.NO_MONEY)
		{
			if (Shop.OnProductPurchaseNotEnoughCrystals != null) Shop.OnProductPurchaseNotEnoughCrystals();
		}
	}
	#endregion

	#region Get by ID
	/// <summary>
	/// Thin wrappers over ManagerGame; boosts are looked up on the player instead.
	/// </summary>
	public static DataChar GetCharById(Chars charID)
	{
		return ManagerGame.Instance.GetCharByID(charID);
	}

	public static DataWand GetWandById(Wands wandID)
	{
		return ManagerGame.Instance.GetWandByID(wandID);
	}

	public static DataSpell GetSpellById(Spells spellID)
	{
		return ManagerGame.Instance.GetSpellByID(spellID);
	}

	public static DataChest GetChestById(Chests chestID)
	{
		return ManagerGame.Instance.GetChestByID(chestID);
	}

	public static DataBoost GetBoostById(Boosts boostID)
	{
		return ManagerGame.Instance.Player.GetBoostByID(boostID);
	}
	#endregion

	#region Get data
	/// <summary>
	/// These properties look up the current item from the player's ID on every access, so they
	/// reflect setter changes at once.
	/// </summary>
	public static DataPlayer Player
	{
		get { return ManagerGame.Instance.Player; }
	}

	public static DataLocation Location 
	{ 
		get { return ManagerGame.Instance.CurrentLocation; } 
	}

	public static DataChar Character
    {
		get { return ManagerGame.Instance.GetCharByID(ManagerGame.Instance.Player.CharID); }
    }

	public static DataWand Wand
	{
		get { return ManagerGame.Instance.GetWandByID(ManagerGame.Instance.Player.WandID); }
	}

	public static DataSpell Spell
	{
		get { return ManagerGame.Instance.GetSpellByID(ManagerGame.Instance.Player.SpellID); }
	}
	#endregion
}
