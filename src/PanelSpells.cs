/*
 * Drives the spell shop screen: a scroll list with one item per spell, a preview model of the
 * selected spell, its stats panel, a lock overlay and buy or play buttons. Awake builds the list
 * once and installs the item callback, and OnEnable restores the selection from the shop's current
 * spell. Selecting, buying and upgrading all lead into the same refresh steps, SpawnSpell (which
 * also fills the stats panel), SetSpellName, UpdateButtons and UpdateLock. Each of these reads
 * Scroll_Items.SelectedItem, so a selection must exist before any of them run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSpells : SceneBase
{
    [SerializeField]
    private PanelSpellStats Panel_SpellStats;
    [SerializeField]
    public ScrollItemsNew Scroll_Items;

    [SerializeField]
    private CanvasGroup GO_BuyButtons;
    [SerializeField]
    private Transform GO_SpellSpawnPoint;
    [SerializeField]
    private GameObject GO_Play;
    [SerializeField]
    private GameObject GO_BuyWithCoins;
    [SerializeField]
    private GameObject GO_BuyWithCrystals;
    [SerializeField]
    private GameObject GO_BuyWithCrystalsOnly;
    [SerializeField]
    private GameObject GO_Lock;
    [SerializeField]
    private GameObject GO_LockBackPassive;
    [SerializeField]
    private GameObject GO_LockBackActive;
    [SerializeField]
    private Text Text_SpellName_LeftPart;
    [SerializeField]
    private Text Text_SpellName_RightPart;


    /// <summary>
    /// The preview model now shown; it is replaced on each spawn and kept while the panel is
    /// disabled.
    /// </summary>
    GameObject GO_Spell;

    #region Init
    private void Awake()
    {
        Shop.OnProductPurchased += OnProductPurchased;
        Panel_SpellStats.CallBack_Upgrade += CallBack_UpgradeSpell;

        // Items are created in arraySpells order, so list index i matches spell i, which
        // SelectedIndex relies on.
        Scroll_Items.Init();

        List<DataSpell> spells = ManagerGame.Instance.arraySpells;
        ScrollItemBase item;

        for (int i = 0; i < spells.Count; i++)
        {
            item = Instantiate(Scroll_Items.prefabItem, Scroll_Items.TR_Content);
            Scroll_Items.AddItem(item);
            item.SetData(spells[i]);
        }

        Scroll_Items.FinishAdding();

        // Items that aren't opened play the lock animation; items in any state but FAR become the
        // selection and refresh the preview, name, buttons and lock; only opened items also become
        // the shop's active spell.
        Scroll_Items.CallBackItem = item =>
        {
            if (item.State != ProductState.OPENED)
                item.AnimateLock();

            if (item.State != ProductState.FAR)
            {
                Scroll_Items.Select(item.Index);
                SpawnSpell((DataSpell)Scroll_Items.SelectedItem.Product);
                SetSpellName();
                UpdateButtons();
                UpdateLock();
            }

            if (item.State == ProductState.OPENED)
                Shop.SetSpell((DataSpell)Scroll_Items.SelectedItem.Product);
        };
    }

    int SelectedIndex()
    {
        // Returns the list index of the shop's current spell, matched by SpellID, or 0 when no
        // spell matches.
        DataSpell target = Shop.Spell;

        List<DataSpell> spells = ManagerGame.Instance.arraySpells;

        for (int i = 0; i < spells.Count; i++)
            if (spells[i].SpellID == target.SpellID)
                return i;

        return 0;
    }
    #endregion

    private void OnEnable()
    {
        // Only the first enable picks the selection; later enables keep the item the player last
        // selected.
        if (Scroll_Items.SelectedItem == null)
        {
            Scroll_Items.Activate(SelectedIndex());
        }
        // The model survives disabling, so a new one is spawned only when none exists.
        if (GO_Spell == null)
            SpawnSpell((DataSpell)Scroll_Items.SelectedItem.Product);

        SetSpellName();
        // Buttons start hidden; UpdateButtons then fades the area back in with the right button
        // shown.
        SetButtonsActiveState(false);
        UpdateButtons();
        ShowSpells();
        UpdateLock();
    }

    private void OnDestroy()
    {
        Shop.OnProductPurchased -= OnProductPurchased;
    }

    #region Events
    void OnProductPurchased(DataProduct product)
    {
        // Any spell purchase refreshes the selected item, not necessarily the one bought, and
        // selects it again so the list shows its new state.
        if (product is DataSpell)
        {
            Scroll_Items.SelectedItem.UpdateUI();
            Scroll_Items.Select(Scroll_Items.SelectedItem.Index);
            UpdateButtons();
            // The lock overlay is faded out through its animator rather than deactivated.
            GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
        }
    }
    #endregion

    #region Buttons
    void SetButtonsActiveState(bool state)
    {
        GO_Play.SetActive(state);
        GO_BuyWithCoins.SetActive(state);
        GO_BuyWithCrystals.SetActive(state);
        GO_BuyWithCrystalsOnly.SetActive(state);
    }

    void UpdateButtons()
    {
        StartCoroutine(FadeButtonsCoroutine());
    }

    /// <summary>
    /// Fades the buy area out over 0.16 s and waits 0.2 s so that fade ends, then swaps buttons and
    /// fades back in over 0.1 s. DOKill stops a tween still running from an earlier call so two
    /// fades don't overlap, and clicks stay blocked until the fade-in completes.
    /// </summary>
    IEnumerator FadeButtonsCoroutine()
    {
        Panel_SpellStats.HideUpgradeButton();
        GO_BuyButtons.interactable = false;
        GO_BuyButtons.DOKill();
        GO_BuyButtons.DOFade(0f, 0.16f);

        yield return new WaitForSeconds(0.2f);

        Panel_SpellStats.ShowUpgradeButton();
        GO_BuyButtons.interactable = false;
        SetButtonsActiveState(false);
        GO_BuyButtons.DOKill();
        GO_BuyButtons.DOFade(1f, 0.1f).OnComplete(() =>
        {
            GO_BuyButtons.interactable = true;
        });

        DataSpell spell = (DataSpell)Scroll_Items.SelectedItem.Product;

        GO_Play.SetActive(false);
        GO_BuyWithCoins.SetActive(false);
        GO_BuyWithCrystals.SetActive(false);
        GO_BuyWithCrystalsOnly.SetActive(false);
        if (spell.ProductState == ProductStates.Opened)
            GO_Play.SetActive(true);
        else
        {
            // A closed spell above the player's level can only be unlocked with crystals; at or
            // below it both prices show. Example: spell level 5 and player level 3 give 2 > 0, so
            // only the crystal button appears.
            if (spell.Level - ManagerGame.Instance.Player.Level > 0)
            {
                GO_BuyWithCrystalsOnly.SetActive(true);
                GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = $"UNLOCK NOW {spell.PriceInCrystals}";
            }
            else
            {
                GO_BuyWithCoins.SetActive(true);
                GO_BuyWithCrystals.SetActive(true);

                GO_BuyWithCoins.GetComponentInChildren<Text>().text = spell.PriceInCoins.ToString();
                GO_BuyWithCrystals.GetComponentInChildren<Text>().text = spell.PriceInCrystals.ToString();
            }
        }
    }
    #endregion

    #region Spells anim
    void ShowSpells()
    {
        ManagerGame.Instance.ShowSpells();

        if (Shop.OnNewItemsShown != null)
            Shop.OnNewItemsShown();
    }
    #endregion

    void UpdateLock()
    {
        GO_Lock.SetActive(false);

        DataSpell spell = (DataSpell)Scroll_Items.SelectedItem.Product;
        // The overlay appears only for Closed spells; its backing follows the same level rule as
        // the buttons, passive when out of reach and active otherwise.
        if (spell.ProductState == ProductStates.Closed)
        {
            GO_Lock.SetActive(true);
            if (spell.Level - ManagerGame.Instance.Player.Level > 0)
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

    void CallBack_UpgradeSpell()
    {
        // Stores a PlayerPrefs flag once an upgrade has finished.
        PlayerPrefs.SetInt("UpgradeDone", 1);
        Scroll_Items.SelectedItem.AnimateParticleExtraLevel();
    }

    void SpawnSpell(DataSpell spell)
    {
        if (GO_Spell)
            Destroy(GO_Spell);

        // The stats panel is filled here, so each spawn also refreshes prices and the damage bar.
        Panel_SpellStats.SetData(spell);

        ManagerSounds.PlayEffect($"spell_{spell.SpellID}_core");
        // The path is built from SpellID; Resources.Load returns null when no prefab exists there.
        GameObject prefab = Resources.Load<GameObject>($"Spells/Shop/Prefabs/spell_core_{spell.SpellID}");
        GO_Spell = Instantiate(prefab, GO_SpellSpawnPoint);
        GO_Spell.transform.localPosition = new Vector3(0f, 0f, 0f);
        GO_Spell.AddComponent<Floating>();

        // Stopping first makes the sound start over when the player switches spells quickly.
        ManagerSounds.StopSound("fx_spell");
        ManagerSounds.PlayEffect("fx_spell");
    }

    void SetSpellName()
    {
        // A name is split on spaces into two labels. With one word, the right label is cleared;
        // words after the second are dropped.
        string[] nameParts = Scroll_Items.SelectedItem.Product.Name.Split(' ');
        Text_SpellName_LeftPart.text = nameParts[0];
        Text_SpellName_RightPart.text = nameParts.Length > 1 ? nameParts[1] : "";
    }

    #region Triggers
    public void Trigger_ButtonClick_GoBack()
    {
        PanelsManager.Instance.OpenCharsPanelFromSpellsPanel();
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

    public void Trigger_ButtonClick_BuyWithCoins()
    {
        // Only starts the purchase; the screen updates when Shop raises OnProductPurchased.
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
