/*
 * Drives the character shop screen. On wake it builds one scroll card per entry of the game
 * manager's shop character list, and installs a click handler that selects reachable cards, spawns
 * a preview model, and refreshes the buttons and lock overlay. Each time the panel is enabled it
 * restores the selection from the shop's current character and respawns the wand and spell
 * previews only when their IDs changed. It also runs the first-load and upgrade-tutorial steps
 * kept in PlayerPrefs. Purchases, upgrades and returns from the rating popup all end in
 * UpdateButtons, which fades the buy buttons out and in before choosing which one to show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelChars1 : SceneBase
{
	[SerializeField] public ForceToUpgrade SC_ForceToUpgrade;
	[SerializeField] public ForceToUpgrade SC_ForceToUpgradeOthers;
	[SerializeField] public Text Text_WandLevel;
	[SerializeField] public Text Text_SpellLevel;

	[SerializeField] public ScrollItemsNew Scroll_Items;

	[SerializeField] private PanelCharStats Panel_CharStats;

	[SerializeField] private CanvasGroup GO_BuyButtons;

	[SerializeField] private Transform GO_WandSpawnPoint;

	[SerializeField] private Transform GO_CharSpawnPoint;

	[SerializeField] private Transform GO_SpellSpawnPoint;

	[SerializeField] private GameObject Button_RateGame;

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

	public GameObject Panel_ForceClick;

	public GameObject prefabGift;

	/// <summary>
	/// Card items read prefabGift through Instance while they receive data, so this must be set
	/// before any card is filled.
	/// </summary>
	public static PanelChars1 _instance;

	private DataWand _currentDataWand;

	private DataSpell _currentDataSpell;

	/// <summary>
	/// Seconds between starting the smoke particles and swapping the character model.
	/// </summary>
	private float _charSpawnDelay = 0.2f;

	public PopUpRate PopUp_Rate;
	
    public static PanelChars1 Instance
    {
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		// Must come before the cards are filled below, because ScrollItemCharNew.SetData reaches
		// prefabGift through Instance.
		_instance = this;

		// Removed in OnDestroy rather than OnDisable, so a purchase made while the panel is hidden
		// still refreshes the selected card.
		Shop.OnProductPurchased += OnProductPurchased;

		Panel_CharStats.CallBack_Upgrade += CallBack_UpgradeChar;

		// Init runs before any AddItem, and FinishAdding runs after the last one.
		Scroll_Items.Init();

		List<DataChar> dataChars = ManagerGame.Instance.arrayCharsShop;

		for(int i = 0; i < dataChars.Count; ++i)
		{
			ScrollItemBase item = Instantiate(Scroll_Items.prefabItem, Scroll_Items.TR_Content);

			Scroll_Items.AddItem(item);

			item.SetData(dataChars[i]);
		}

		Scroll_Items.FinishAdding();

		// Any card that is not OPENED plays its lock animation. FAR cards stop there and cannot be
		// selected. For example, a LOCKED1 card animates its lock, is selected and previewed, but
		// does not become the shop's character; only an OPENED card reaches Shop.SetChar.
		Scroll_Items.CallBackItem = (item) =>
		{
			if(item.State != ProductState.OPENED)
				item.AnimateLock();

			if(item.State != ProductState.FAR)
			{
				Scroll_Items.Select(item.Index);

				SpawnChar((DataChar) Scroll_Items.SelectedItem.Product);

				UpdateButtons();

				UpdateLock();
			}

			if(item.State == ProductState.OPENED)
			{
				Shop.SetChar((DataChar) Scroll_Items.SelectedItem.Product);
			}
		};
	}

	void Start()
	{
		LocationNotification.Instance.Show();
	}

	void OnDestroy()
	{
		Shop.OnProductPurchased -= OnProductPurchased;
	}

    void OnEnable()
    {
		// Awake fills the list but selects nothing, so the first enable activates the index of the
		// shop's current character.
		if(Scroll_Items.SelectedItem == null)
		{
			Scroll_Items.Activate(SelectedIndex());
		}

		// GO_Char is only assigned after the spawn delay, so this spawns the model for the
		// selected card when none exists yet.
		if(GO_Char == null)
		{
			SpawnChar((DataChar) Scroll_Items.SelectedItem.Product);
		}

		// IDs are compared so the previews are rebuilt only when another panel changed the
		// equipped wand or spell.
		if (_currentDataWand == null || _currentDataWand.WandID != Shop.Wand.WandID)
		{
			_currentDataWand = Shop.Wand;
			
			SpawnWand(_currentDataWand);
		}

		if (_currentDataSpell == null || _currentDataSpell.SpellID != Shop.Spell.SpellID)
		{
			_currentDataSpell = Shop.Spell;
			
			SpawnSpell(_currentDataSpell);
		}
		
		// Runs after both fields above are assigned, since it reads both.
		UpdateLevels();

        // Everything starts hidden; FadeButtonsCoroutine later enables exactly one button group.
        SetButtonsActiveState(false);

		UpdateButtons();

        ShowChars();
        
		UpdateNotifications();
		
		UpdateLock();

		// GetInt returns 0 for a missing key, so this branch runs on the first enable ever and
		// then never again.
		if (PlayerPrefs.GetInt("FirstLoad") == 0)
		{
			PlayerPrefs.SetInt("FirstLoad", 1);
			
			Panel_ForceClick.SetActive(true);

			ButtonAds.Instance.Close(false);
		}
		else
		{
			Panel_ForceClick.SetActive(false);
		}

		// Tutorial step 2 with no upgrade done moves to step 3, shows the upgrade prompt and
		// grants 150 coins. Because the step is stored as 3, the grant happens once.
		if(PlayerPrefs.GetInt("UpgradeTutorial") == 2 &&
		   PlayerPrefs.GetInt("UpgradeDone") == 0)
		{
			PlayerPrefs.SetInt("UpgradeTutorial",3);

			SC_ForceToUpgrade.Activate(2);

			ManagerGame.Instance.Player.AddCoins(150);
		}
	}

    void OnDisable()
    {
       
    }

    void OnProductPurchased(DataProduct product)
    {
		if(product is DataChar)
		{
			// The selected card is refreshed rather than looked up from product, because both buy
			// buttons purchase Scroll_Items.SelectedItem.Product.
			Scroll_Items.SelectedItem.UpdateUI();

			Scroll_Items.Select(Scroll_Items.SelectedItem.Index);

			UpdateButtons();

			GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
		}
	}

    void SetButtonsActiveState(bool state)
    {
        Button_RateGame.SetActive(state);
        GO_Play.SetActive(state);
        GO_BuyWithCoins.SetActive(state);
        GO_BuyWithCrystals.SetActive(state);
        GO_BuyWithCrystalsOnly.SetActive(state);
    }

    /// <summary>
    /// An opened character shows the wand and spell previews at full alpha. Any other state dims
    /// them to 0.3 and blocks the panel buttons.
    /// </summary>
    void UpdateButtons()
    {
		if(Scroll_Items.SelectedItem.State == ProductState.OPENED)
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
    /// Fades the buy buttons out over 0.16 s and waits 0.2 s so the fade finishes. It then hides
    /// all groups, shows the right one, and fades back in over 0.1 s. Input returns only when the
    /// fade-in completes. DOKill before each DOFade stops an earlier tween from fighting the new
    /// one.
    /// </summary>
    IEnumerator FadeButtonsCoroutine()
    {
		Panel_CharStats.HideUpgradeButton();

        GO_BuyButtons.interactable = false;

        GO_BuyButtons.DOKill();

        GO_BuyButtons.DOFade(0, 0.16f);

        yield return new WaitForSeconds(0.2f);

		Panel_CharStats.ShowUpgradeButton();

        GO_BuyButtons.interactable = false;

        SetButtonsActiveState(false);

        GO_BuyButtons.DOKill();

        GO_BuyButtons.DOFade(1, 0.1f).OnComplete(() =>
        {
            GO_BuyButtons.interactable = true;
        });

        // A value of 1 allows the rate-reward button.
        int rateState = PlayerPrefs.GetInt("canShowRate");
		DataChar charater = ((DataChar) Scroll_Items.SelectedItem.Product);

		// The first matching case wins: rate reward, then Play for an opened character, then
		// crystals only. For example, character level 12 against player level 10 gives a gap of 2
		// > 0, so only the crystal button shows, reading "UNLOCK NOW " plus the price.
		if(charater.ProductState == ProductStates.Closed &&
			charater.CharID == ManagerGame.Instance.RateRewardCharId && 
			rateState == 1)
        {
            Button_RateGame.SetActive(true);
        }
        else if(charater.ProductState == ProductStates.Opened)
        {
            GO_Play.SetActive(true);
        }
        else if(charater.Level - ManagerGame.Instance.Player.Level > 0)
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

    void ShowChars()
    {
		ManagerGame.Instance.ShowChars();

        // Fired only when something has subscribed.
        if(Shop.OnNewItemsShown != null)
            Shop.OnNewItemsShown();
    }

	void UpdateNotifications()
	{
		_wandsNotification.SetValue(ManagerGame.Instance.NewWands);
		
		_spellsNotification.SetValue(ManagerGame.Instance.NewSpells);
	}

	/// <summary>
	/// The lock is hidden first and shown again only for a card that is not opened. A character
	/// above the player's level gets the passive backing; one at or below it gets the active
	/// backing.
	/// </summary>
	void UpdateLock()
	{
		GO_Lock.SetActive(false);

		if (Scroll_Items.SelectedItem.State != ProductState.OPENED)
		{
			GO_Lock.SetActive(true);

			DataChar characterData = (DataChar) Scroll_Items.SelectedItem.Product;

			if (characterData.Level - ManagerGame.Instance.Player.Level > 0)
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

	/// <summary>
	/// Each upgrade sets UpgradeDone, so the enable-time tutorial check cannot fire again. The
	/// first upgrade in tutorial step 3 advances it to 4. The next upgrade advances it to 5, hides
	/// the upgrade prompt and shows the second prompt.
	/// </summary>
	void CallBack_UpgradeChar()
	{
		Scroll_Items.SelectedItem.AnimateParticleExtraLevel();

		PlayerPrefs.SetInt("UpgradeDone", 1);

		if(PlayerPrefs.GetInt("UpgradeTutorial") == 3)
		{
			PlayerPrefs.SetInt("UpgradeTutorial",4);
		}
		else if(PlayerPrefs.GetInt("UpgradeTutorial") == 4)
		{
			PlayerPrefs.SetInt("UpgradeTutorial",5);

			SC_ForceToUpgrade.HideAnim();

			SC_ForceToUpgradeOthers.ActivateSecond();
		}
	}

	/// <summary>
	/// Stats update at once, while the model appears only after _charSpawnDelay.
	/// </summary>
	void SpawnChar(DataChar dataChar)
	{
		Panel_CharStats.SetData(dataChar);

		// This also stops a running FadeButtonsCoroutine, so callers run SpawnChar before
		// UpdateButtons.
		StopAllCoroutines();

		StartCoroutine(SpawnCharDelayedCoroutine(dataChar, _charSpawnDelay));

		// The single particle instance is restarted by toggling it off and on. It is created only
		// once, 200 units above the spawn point.
		if(GO_CharSpawnParticles)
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
	/// The shown level is base plus additional; for example, level 3 with 2 additional shows 5.
	/// </summary>
	public void UpdateLevels()
	{
		Text_WandLevel.text = (_currentDataWand.Level + _currentDataWand.LevelAdditional).ToString();
		
		Text_SpellLevel.text = (_currentDataSpell.Level + _currentDataSpell.LevelAdditional).ToString();
	}

	void SpawnWand(DataWand dataWand)
	{
		if(GO_Wand != null)
			Destroy(GO_Wand);

		Text_WandLevel.text = (dataWand.Level + dataWand.LevelAdditional).ToString();

		// For example, WandID 4 loads "Wands/Shop/Prefabs/Wand_4".
		GameObject prefabWand = Resources.Load<GameObject>("Wands/Shop/Prefabs/" + "Wand_" + dataWand.WandID);

		GO_Wand = Instantiate(prefabWand, GO_WandSpawnPoint);

		GO_Wand.AddComponent<Floating>();

		// 0.8 of the prefab's own scale.
		GO_Wand.transform.localScale *= 0.8f;

		// The particles are parented to the wand's Point_Target child, so they move and are
		// destroyed with it.
		Instantiate(prefabWandParticles, GO_Wand.transform.Find("Point_Target"));
	}

	void SpawnSpell(DataSpell dataSpell)
	{
		if(GO_Spell != null)
			Destroy(GO_Spell);

		Text_SpellLevel.text = (dataSpell.Level + dataSpell.LevelAdditional).ToString();

		// For example, SpellID 2 loads "Spells/Shop/Prefabs/spell_core_2".
		GameObject prefab = Resources.Load<GameObject>("Spells/Shop/Prefabs/" + "spell_core_" + dataSpell.SpellID);

		GO_Spell = Instantiate(prefab, GO_SpellSpawnPoint);

		GO_Spell.transform.localPosition = new Vector3(0, 0, 0);

		GO_Spell.transform.localScale = GO_Spell.transform.localScale * 0.7f;

		GO_Spell.AddComponent<Floating>();
	}

	private IEnumerator SpawnCharDelayedCoroutine(DataChar character, float delay)
	{
		yield return new WaitForSeconds(delay);

		if(GO_Char != null)
			Destroy(GO_Char);

		// The prefab scale is multiplied by 275, then read back so the offset below uses the final
		// scale.
		float scale = 275f;

		GameObject prefabChar = Resources.Load<GameObject>("Chars/Game/Prefabs_Shop/" + "ItemChar_" + character.CharID);

		GO_Char = Instantiate(prefabChar, GO_CharSpawnPoint);

		GO_Char.transform.localScale *= scale;

		scale = GO_Char.transform.localScale.x;

		Transform trBottom = GO_Char.transform.Find("Point_Bottom");

		// Lifts the model so its Point_Bottom child lands on the spawn point. For example, at
		// scale 275 with Point_Bottom at y = -0.5, localPosition.y = -0.5 × -275 = 137.5.
		GO_Char.transform.localPosition = new Vector3(0, trBottom.localPosition.y * -scale, 0);
	}

	public void Trigger_ButtonClick_RateGame()
	{
		// OnApplicationPause acts only while timeStamp is positive on resume.
		PopUp_Rate.timeStamp = 0;
		
		PopUp_Rate.gameObject.SetActive(true);
	}

    /// <summary>
    /// On resume with a recorded stamp, the elapsed seconds are compared with the RATE reward's
    /// param. With param 10, a 12-second absence opens the selected character and selects its card;
    /// a 5-second absence does not. The stamp is cleared either way, so each stamp is checked once.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if(paused)
        {
        }
        else if(0 < PopUp_Rate.timeStamp)
        {
            double elapsedSeconds = Common.SecondsElapsed(PopUp_Rate.timeStamp);

            DataRewardRow dataReward = PanelRewards.dataRewards.GetDataReward(RewardType.RATE);

            if(dataReward.param <= elapsedSeconds)
            {
				Shop.SetChar((DataChar) Scroll_Items.SelectedItem.Product);

				// SetData clears selection through UpdateUI, so the card is selected again on the
				// next line.
				Scroll_Items.SelectedItem.SetData(Scroll_Items.SelectedItem.Product);

				Scroll_Items.SelectedItem.Select(true);

				UpdateButtons();

				GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
            }

            PopUp_Rate.timeStamp = 0;
        }
    }

	/// <summary>
	/// Linear search by CharID; it returns 0 when the shop's character is not in the list.
	/// </summary>
	int SelectedIndex()
	{
		DataChar dataChar = Shop.Character;

		List<DataChar> chars = ManagerGame.Instance.arrayCharsShop;

		for(int i = 0; i < chars.Count; ++i)
		{
			if(chars[i].CharID == dataChar.CharID)
				return i;
		}

		return 0;
	}

    #region BUTTONS CLICK

    public void Trigger_ButtonClick_OpenPanelWands()
    {
		// Leaving for wands while the second upgrade prompt shows completes the tutorial.
		if(SC_ForceToUpgradeOthers.gameObject.activeSelf)
		{
			SC_ForceToUpgradeOthers.Hide();

			ManagerAnalytics.Analytics_CompleteUpgradeTutorial();
		}

		PanelsManager.Instance.OpenWandsFromChars();

		ManagerSounds.PlayEffect("fx_buttonclick");
    }

    public void Trigger_ButtonClick_OpenPanelSpells()
    {
		if(SC_ForceToUpgradeOthers.gameObject.activeSelf)
		{
			SC_ForceToUpgradeOthers.Hide();

			ManagerAnalytics.Analytics_CompleteUpgradeTutorial();
		}

		PanelsManager.Instance.OpenSpellsFromChars();

		ManagerSounds.PlayEffect("fx_buttonclick");
    }

    /// <summary>
    /// The UI updates through OnProductPurchased, not here.
    /// </summary>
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
