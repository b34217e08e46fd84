using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Locations screen: one card per location of the data. Selecting a card plays its location
/// sound; an opened location becomes the current one (the one the game plays), a closed one can be
/// bought with crystals, or with coins once the player's level reaches it, which also makes it current.
/// </summary>
public class PanelLocations : SceneBase
{
	[SerializeField] public ScrollItemsNew Scroll_Items;

	[SerializeField] private Text Text_LocationName;

	[SerializeField] private GameObject GO_BuyWithCoins;

	[SerializeField] private GameObject GO_BuyWithCrystals;

	void Awake()
	{
		Shop.OnProductPurchased += OnProductPurchased;

		Scroll_Items.Init();

		List<DataLocation> locations = ManagerGame.Instance.arrayLocations;

		for (int i = 0; i < locations.Count; ++i)
		{
			ScrollItemBase item = Instantiate(Scroll_Items.prefabItem, Scroll_Items.TR_Content);

			Scroll_Items.AddItem(item);

			item.SetData(locations[i]);

			item.IMG_Item.sprite = ManagerResources.Instance.GetSprite_Location(locations[i].LocationID);
		}

		Scroll_Items.FinishAdding();

		// Same rules as the hero cards: FAR cards are not selected, and only opened ones are set.
		Scroll_Items.CallBackItem = (item) =>
		{
			if (item.State != ProductState.OPENED)
				item.AnimateLock();

			if (item.State != ProductState.FAR)
			{
				Scroll_Items.Select(item.Index);

				SelectLocation((DataLocation) item.Product);

				UpdateButtons();
			}

			if (item.State == ProductState.OPENED)
			{
				Shop.SetLocation((DataLocation) item.Product);
			}
		};
	}

	void OnDestroy()
	{
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	void OnEnable()
	{
		if (Scroll_Items.SelectedItem == null)
		{
			Scroll_Items.Activate(ManagerGame.Instance.arrayLocations.IndexOf(Shop.Location));
		}

		SelectLocation((DataLocation) Scroll_Items.SelectedItem.Product);

		UpdateButtons();
	}

	void OnProductPurchased(DataProduct product)
	{
		if (product is DataLocation)
		{
			Scroll_Items.SelectedItem.UpdateUI();

			Scroll_Items.Select(Scroll_Items.SelectedItem.Index);

			UpdateButtons();
		}
	}

	void SelectLocation(DataLocation location)
	{
		if (Shop.LastSnappedLocation != null)
		{
			ManagerSounds.StopSound("fx_loc_" + Shop.LastSnappedLocation.LocationID, 0f);
		}

		Shop.LastSnappedLocation = location;

		Shop.SelectLocation(location);

		ManagerSounds.PlayEffect("fx_loc_" + location.LocationID);

		Text_LocationName.text = location.Name;
	}

	void UpdateButtons()
	{
		DataLocation location = (DataLocation) Scroll_Items.SelectedItem.Product;

		bool closed = location.ProductState == ProductStates.Closed;

		// A location above the player's level shows only the crystal unlock.
		GO_BuyWithCoins.SetActive(closed && location.Level <= ManagerGame.Instance.Player.Level);

		GO_BuyWithCrystals.SetActive(closed);

		if (closed)
		{
			GO_BuyWithCoins.GetComponentInChildren<Text>(true).text = location.PriceInCoins.ToString();

			GO_BuyWithCrystals.GetComponentInChildren<Text>().text = location.PriceInCrystals.ToString();
		}
	}

	#region BUTTONS CLICK

	public void Trigger_ButtonClick_BuyWithCoins()
	{
		Shop.BuyProductWithCoins(Scroll_Items.SelectedItem.Product);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyProductWithCrystals(Scroll_Items.SelectedItem.Product);

		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	#endregion
}
