/*
 * Drives the character screen. It shows the selected character, wand and spell as spawned prefabs,
 * plus the stats panel, a lock overlay and one set of purchase or play buttons. Shop events and
 * OnEnable feed the same chain: SpawnChar fills the stats panel and spawns the model after a
 * delay. UpdateButtons shows or dims wand and spell and starts a fade that picks which big button
 * appears, and UpdateLock sets the overlay. A rate popup grants the selected character when the
 * app resumes after enough time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelChars : SceneBase
{
	[SerializeField] public Text Text_WandLevel = null;
	[SerializeField] public Text Text_SpellLevel = null;
	[SerializeField] public ScrollItems Scroll_Items = null;
	
	[SerializeField] private PanelCharStats Panel_CharStats = null;

	[SerializeField] private CanvasGroup GO_BuyButtons = null;
	[SerializeField] private Transform GO_WandSpawnPoint;
	[SerializeField] private Transform GO_CharSpawnPoint;
	[SerializeField] private Transform GO_SpellSpawnPoint;
	
	[SerializeField] private GameObject Button_RateGame = null;
	[SerializeField] private GameObject GO_Play;
	
	[SerializeField] private GameObject GO_BuyWithCoins;
	[SerializeField] private GameObject GO_BuyWithCrystals;
	[SerializeField] private GameObject GO_BuyWithCrystalsOnly;

	[SerializeField] private GameObject GO_Lock;
	[SerializeField] private GameObject GO_LockBackPassive;
	[SerializeField] private GameObject GO_LockBackActive;
	
	[SerializeField] private GameObject prefabWandParticles;
	[SerializeField] private GameObject prefabCharSpawnParticles;
	
	[SerializeField] private NotificationItem _wandsNotification;
	[SerializeField] private NotificationItem _spellsNotification;
	
	[SerializeField] private CanvasGroup CanvasGroup_Button_Wands;
	[SerializeField] private CanvasGroup CanvasGroup_Button_Spells;
	
	
	private GameObject GO_Char;
	private GameObject GO_Wand;
	private GameObject GO_Spell;
	private GameObject GO_CharSpawnParticles;

	private float _charSpawnDelay = 0.2f;
	
	public GameObject Panel_ForceClick;
	
	public GameObject prefabGift;

	public PopUpRate PopUp_Rate;
	
	/// <summary>
	/// Holds whichever instance ran Awake most recently.
	/// </summary>
	public static PanelChars _instance;
	public static PanelChars Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		Shop.OnCharSelected += OnCharSelected;
		Shop.OnProductPurchased += OnProductPurchased;

		Panel_CharStats.CallBack_Upgrade += CallBack_UpgradeChar;
	}
	
	void OnDestroy()
	{
		Shop.OnCharSelected -= OnCharSelected;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	/// <summary>
	/// Only missing models are spawned here, so re-enabling keeps existing ones. Buttons are hidden
	/// first so the fade coroutine started by UpdateButtons reveals exactly one set.
	/// </summary>
	void OnEnable()
	{
		Shop.SelectChar(Shop.Character);
		Shop.SelectWand(Shop.Wand);
		
		if (GO_Char == null)
		{
			SpawnChar(Shop.Character);
		}
		
		if (GO_Wand == null)
		{
			SpawnWand(Shop.Wand);
		}
		if (GO_Spell == null)
		{
			SpawnSpell(Shop.Spell);
		}
		
		SetButtonsActiveState(false);
		UpdateButtons();
		ShowChars();
		UpdateNotifications();
		UpdateLock();

		// GetInt returns 0 for a missing key, so the first run shows Panel_ForceClick and closes
		// the ads button, and every later enable hides the panel.
		if (PlayerPrefs.GetInt("FirstLoad") == 0)
		{
			PlayerPrefs.SetInt("FirstLoad", 1);
			
			Panel_ForceClick.SetActive(true);
			
			ButtonAds.Instance.Close();
		}
		else
		{
			Panel_ForceClick.SetActive(false);
		}
	}
	
	void OnDisable()
	{

	}
	
	#region EventsListeners
	
	/// <summary>
	/// SpawnChar must come before UpdateButtons: SpawnChar calls StopAllCoroutines, which would
	/// otherwise cancel the button fade that UpdateButtons starts.
	/// </summary>
	private void OnCharSelected(DataChar character)
	{
		SpawnChar(Shop.SelectedChar);
		UpdateButtons();
		UpdateLock();
	}
	
	private void OnProductPurchased(DataProduct product)
	{
		// Only character purchases refresh the buttons and fade out the lock; other product types
		// are ignored.
		if (product is DataChar)
		{
			UpdateButtons();
			
			GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
		}
	}

	#endregion

	
	/// <summary>
	/// Set active state of all big (with price) buttons
	/// </summary>
	private void SetButtonsActiveState(bool state)
	{
		Button_RateGame.SetActive(state);
		
		GO_Play.SetActive(state);
		
		GO_BuyWithCoins.SetActive(state);
		GO_BuyWithCrystals.SetActive(state);
		GO_BuyWithCrystalsOnly.SetActive(state);
	}
	
	/// <summary>
	/// Update big (with price) UI buttons depending on selected Character (bought/not-bought state)
	/// </summary>
	private void UpdateButtons()
	{
		// Wand and spell models and their navigation buttons are only usable for an opened
		// character; otherwise they are hidden and dimmed to 0.3 alpha.
		if (Shop.SelectedChar.ProductState == ProductStates.Opened)
		{
			GO_Wand.SetActive(true);
			GO_Spell.SetActive(true);
			
			CanvasGroup_Button_Wands.alpha = CanvasGroup_Button_Spells.alpha = 1.0f;
			CanvasGroup_Button_Wands.interactable = CanvasGroup_Button_Spells.interactable = true;
		}
		else if(GO_Wand)
		{
			GO_Wand.SetActive(false);
			GO_Spell.SetActive(false);
			
			CanvasGroup_Button_Wands.alpha = CanvasGroup_Button_Spells.alpha = 0.3f;
			CanvasGroup_Button_Wands.interactable = CanvasGroup_Button_Spells.interactable = false;
		}
		
		StartCoroutine(FadeButtonsCoroutine());
	}

	/// <summary>
	/// Animate fading CanvasGroup that contains big button
	/// </summary>
	private IEnumerator FadeButtonsCoroutine()
	{
		Panel_CharStats.HideUpgradeButton();
		
		GO_BuyButtons.interactable = false;

		// DOKill stops any fade still running on the group so the new fade does not compete with
		// it. The 0.2 s wait outlasts the 0.16 s fade-out.
		GO_BuyButtons.DOKill();
		GO_BuyButtons.DOFade(0.0f, 0.16f);
		
		yield return new WaitForSeconds(0.2f);
		
		Panel_CharStats.ShowUpgradeButton();
		
		GO_BuyButtons.interactable = false;
		SetButtonsActiveState(false);

		GO_BuyButtons.DOKill();
		// Interaction is re-enabled only once the fade-in finishes, so the buttons cannot be
		// pressed while half visible.
		GO_BuyButtons.DOFade(1.0f, 0.1f).OnComplete(() => { GO_BuyButtons.interactable = true; });
		 
		int rateState = PlayerPrefs.GetInt("canShowRate");
		DataChar charater = Shop.SelectedChar;
		
		// Exactly one branch shows buttons. The rate button only appears for the closed
		// rate-reward character while canShowRate is 1.
		if (charater.ProductState == ProductStates.Closed && charater.CharID == ManagerGame.Instance.RateRewardCharId && rateState == 1) 
		{
			Button_RateGame.SetActive(true);
		}
		else if (charater.ProductState == ProductStates.Opened)
		{
			GO_Play.SetActive(true);
		}
		else
		{
			// A character above the player's level can only be unlocked with crystals. Example:
			// character level 5 and player level 3 give a gap of 2, so only the UNLOCK NOW button
			// appears; at a gap of 0 or below, both prices are shown.
			var levelGap = charater.Level - Shop.Player.Level;
			if (levelGap > 0)
			{
				GO_BuyWithCrystalsOnly.SetActive(true);
				GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = "UNLOCK NOW " + charater.PriceInCrystals;
			}
			else
			{
				GO_BuyWithCoins.SetActive(true);
				GO_BuyWithCrystals.SetActive(true);
			
				GO_BuyWithCoins.GetComponentInChildren<Text>().text = charater.PriceInCoins.ToString();
				GO_BuyWithCrystals.GetComponentInChildren<Text>().text = charater.PriceInCrystals.ToString();
			}
		}
	}
	
	/// <summary>
	/// Mark characters as shown and notify listeners about shown new items
	/// </summary>
	private void ShowChars()
	{
		ManagerGame.Instance.ShowChars();
	
		if(Shop.OnNewItemsShown != null)
			Shop.OnNewItemsShown();
	}

	#region UpdateUI

	/// <summary>
	/// Update new wands and new spells notifications
	/// </summary>
	private void UpdateNotifications()
	{
		_wandsNotification.SetValue(ManagerGame.Instance.NewWands);
		_spellsNotification.SetValue(ManagerGame.Instance.NewSpells);
	}

	
	/// <summary>
	/// Update lock UI depending on selected Char opened state and player level
	/// </summary>
	private void UpdateLock()
	{
		// The lock is hidden by default and shown only for a closed character. The passive or
		// active back uses the same level rule as the crystals-only button.
		GO_Lock.SetActive(false);

		if (Shop.SelectedChar.ProductState == ProductStates.Closed)
		{
			GO_Lock.SetActive(true);
			
			if (Shop.SelectedChar.Level - ManagerGame.Instance.Player.Level > 0)
			{
				GO_LockBackPassive.SetActive(true);
				GO_LockBackActive.SetActive(false);
			}
			else
			{
				GO_LockBackPassive.SetActive(false);
				GO_LockBackActive.SetActive(true);
			}
		}	
	}
	
	#endregion
	
	void CallBack_UpgradeChar()
	{
		// Linear search for the scroll item of the selected character; only the first match is
		// refreshed. Every item is expected to carry a ScrollItemChar.
		for (int i = 0; i < Scroll_Items._items.Count; i++)
		{
			ScrollItemChar item = Scroll_Items._items[i].GetComponent<ScrollItemChar>();

			if (item._char.CharID == Shop.SelectedChar.CharID)
			{
				item.UpdateUI();
				break;
			}
		}
	}
	
	/// <summary>
	/// Spawn chosen character with some delay, update Char Stats panel cur values according to current max stats
	/// </summary>
	/// <param name="character"></param>
	private void SpawnChar(DataChar character)
	{
		// Stats are set immediately, while the model appears after _charSpawnDelay.
		// StopAllCoroutines cancels a pending spawn, so quick reselection spawns only the last
		// character.
		Panel_CharStats.SetData(character);
		
		StopAllCoroutines();
		StartCoroutine(SpawnCharDelayedCoroutine(character, _charSpawnDelay));
		
		// One particle object is kept and toggled off and on for each spawn instead of being
		// instantiated again.
		if (GO_CharSpawnParticles)
		{
			GO_CharSpawnParticles.SetActive(false);
			GO_CharSpawnParticles.SetActive(true);
		}
		else
		{
			GO_CharSpawnParticles = Instantiate(prefabCharSpawnParticles, GO_CharSpawnPoint);

			GO_CharSpawnParticles.transform.localPosition = new Vector3(0, 200, 0);
		}
		
		ManagerSounds.PlayEffect("fx_smokeburst");
	}
	
	/// <summary>
	/// Spawn new wand, destroy current one
	/// </summary>
	/// <param name="dataWand"></param>
	private void SpawnWand(DataWand dataWand)
	{
		if (GO_Wand != null)
		{
			Destroy(GO_Wand);
		}

		// The label shows the base level plus the additional level, e.g. 2 + 1 shows "3".
		Text_WandLevel.text = (dataWand.Level + dataWand.LevelAdditional).ToString();
		
		// A prefab named with the wand ID must exist under Resources at this path; its particles
		// attach to its child "Point_Target".
		GameObject go = Resources.Load<GameObject>("Wands/Shop/Prefabs/Wand_" + dataWand.WandID);
		GO_Wand = Instantiate(go, GO_WandSpawnPoint);
		GO_Wand.AddComponent<Floating>();
		
		GO_Wand.transform.localScale *= 0.8f;		
		Instantiate(prefabWandParticles, GO_Wand.transform.Find("Point_Target"));
	}
	
	private void SpawnSpell(DataSpell dataSpell)
	{
		if (GO_Spell != null)
		{
			Destroy(GO_Spell);
		}

		Text_SpellLevel.text = (dataSpell.Level + dataSpell.LevelAdditional).ToString();
		
		GameObject go = Resources.Load<GameObject>("Spells/Shop/Prefabs/spell_core_" + dataSpell.SpellID);
		GO_Spell = Instantiate(go, GO_SpellSpawnPoint);

		GO_Spell.transform.localPosition = new Vector3(0f, 0f, 0f);
		GO_Spell.transform.localScale = GO_Spell.transform.localScale * 0.7f;
		
		GO_Spell.AddComponent<Floating>();
	}

	/// <summary>
	/// The old model is destroyed only after the delay, so it stays visible until the new one
	/// replaces it.
	/// </summary>
	private IEnumerator SpawnCharDelayedCoroutine(DataChar character, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if (GO_Char != null)
		{
			Destroy(GO_Char);
		}
		
		float scale = 275.0f;
		GameObject go = Resources.Load<GameObject>("Chars/Game/Prefabs_Shop/ItemChar_" + character.CharID);
		GO_Char = Instantiate(go, GO_CharSpawnPoint);
		GO_Char.transform.localScale *= scale;

		// The effective scale is read back because the prefab's own scale is multiplied by 275.
		// Example: prefab scale 1 gives 275; with Point_Bottom at local y -0.5, the model is
		// raised to y 137.5 so its bottom point sits on the spawn point.
		scale = GO_Char.transform.localScale.x;
		
		Transform trBottom = GO_Char.transform.Find("Point_Bottom");
		GO_Char.transform.localPosition = new Vector3(0.0f, trBottom.localPosition.y * -scale, 0.0f);
	}

	#region UI Desc panel
	
	/// <summary>
	/// A zero timestamp means no rate attempt is pending; OnApplicationPause only checks positive
	/// timestamps.
	/// </summary>
	public void Trigger_ButtonClick_RateGame()
	{
		PopUp_Rate.timeStamp = 0;
		PopUp_Rate.gameObject.SetActive(true);
	}
	
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
		}
		else
		{
			// On resume, if at least the RATE reward's param seconds have passed since the
			// timestamp, the selected character is granted and OnProductPurchased is raised, which
			// reaches OnProductPurchased here. The timestamp is then cleared, so each attempt is
			// checked once.
			if (0 < PopUp_Rate.timeStamp)
			{
				double timeDelta = Common.SecondsElapsed(PopUp_Rate.timeStamp);
				
				var dataReward = PanelRewards.dataRewards.GetDataReward(RewardType.RATE);

				if (dataReward.param <= timeDelta)
				{
					Shop.SetChar(Shop.SelectedChar);
					if (Shop.OnProductPurchased != null)
						Shop.OnProductPurchased(Shop.SelectedChar);
				}
				else
				{
				}
				
				PopUp_Rate.timeStamp = 0;
			}
		}
	}
	
	#endregion


	#region UI Buttons
	
	public void Trigger_ButtonClick_OpenPanelWands()
	{
		PanelsManager.Instance.OpenWandsFromChars();
		ManagerSounds.PlayEffect("fx_buttonclick");
	}
	
	public void Trigger_ButtonClick_OpenPanelSpells()
	{
		PanelsManager.Instance.OpenSpellsFromChars();
		ManagerSounds.PlayEffect("fx_buttonclick");
	}

	public void Trigger_ButtonClick_BuyWithCoins()
	{
		Shop.BuyProductWithCoins(Shop.SelectedChar);
		ManagerSounds.PlayEffect("fx_buttonclick");
	}
	
	public void Trigger_ButtonClick_BuyWithCrystals()
	{
		Shop.BuyProductWithCrystals(Shop.SelectedChar);
		ManagerSounds.PlayEffect("fx_buttonclick");
	}
	#endregion

}
