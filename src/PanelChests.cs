using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The CHESTS screen: the held chests, each opened by a tap, and the chests of the data, one
/// selected at a time and bought with coins or crystals.
/// </summary>
public class PanelChests : SceneBase
{
	public Transform TR_HeldChests;
	public Button prefabHeldChest;
	public Transform TR_Chests;
	public Button prefabChest;

	public Text Text_ChestName;
	public GameObject GO_BuyWithCoins;
	public GameObject GO_BuyWithCrystals;

	private List<GameObject> _arrayHeldChests = new List<GameObject>();

	private void Awake()
	{
		for (int i = 0; i < ManagerGame.Instance.arrayChests.Count; i++)
		{
			DataChest chest = ManagerGame.Instance.arrayChests[i];
			Button item = Instantiate(prefabChest, TR_Chests);
			item.GetComponent<Image>().sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chest.ChestID));
			item.GetComponentInChildren<Text>().text = chest.Name;
			item.onClick.AddListener(() => SelectChest(chest));
		}
	}

	/// <summary>
	/// The held chests are listed again each time the screen shows, since opening one leaves it.
	/// </summary>
	private void OnEnable()
	{
		for (int i = 0; i < _arrayHeldChests.Count; i++)
		{
			Destroy(_arrayHeldChests[i]);
		}
		_arrayHeldChests.Clear();

		DataPlayer player = ManagerGame.Instance.Player;
		for (int i = 0; i < player.GetWonChestsCount(); i++)
		{
			DataWonChest chest = player.GetChestAt(i);
			Button item = Instantiate(prefabHeldChest, TR_HeldChests);
			item.GetComponent<Image>().sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chest.ChestID));
			item.onClick.AddListener(() => OpenHeldChest(chest));
			_arrayHeldChests.Add(item.gameObject);
		}

		SelectChest(Shop.SelectedChest != null ? Shop.SelectedChest : ManagerGame.Instance.arrayChests[0]);
	}

	private void SelectChest(DataChest chest)
	{
		Shop.SelectChest(chest);
		Text_ChestName.text = chest.Name;
		GO_BuyWithCoins.GetComponentInChildren<Text>().text = chest.PriceInCoins.ToString();
		GO_BuyWithCrystals.GetComponentInChildren<Text>().text = chest.PriceInCrystals.ToString();
	}

	private void OpenHeldChest(DataWonChest chest)
	{
		DoorsMenu.Instance.CloseOpen();
		StartCoroutine(OpenHeldChestCoroutine(chest));
	}

	/// <summary>
	/// As PanelsManager opens a bought chest: behind the doors, with this screen kept to return to.
	/// </summary>
	IEnumerator OpenHeldChestCoroutine(DataWonChest chest)
	{
		yield return new WaitForSeconds(DoorsMenu.Instance.ClosingTime);

		ManagerApp.prevSceneID = ManagerApp.currentSceneID;
		ManagerApp.currentSceneID = AppScene.NONE;

		CanvasPanels.Instance.Panel_OpenChest.Activate(chest);
		PanelsManager.Instance.HideAllScenes();
	}

	public void Trigger_ButtonClick_BuyWithCoins()
	{
		Shop.BuyChestWithCoins();
	}

	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyChestWithCrystals();
	}
}
