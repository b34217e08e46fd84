/*
 * Drives the wand shop screen with the same flow as the spell screen: a scroll list built once in
 * Awake, the selection restored in OnEnable, and purchases, selections and upgrades refreshing the
 * preview, stats panel, buy buttons and lock overlay from Scroll_Items.SelectedItem. Unlike
 * spells, the preview is a sprite with a particle effect at its tip, and it can fade by stepping
 * its alpha each frame over _wandFadeDuration seconds. The fade coroutines read GO_Wand's
 * SpriteRenderer, so they may only run once a wand has been spawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelWands : SceneBase
{
    [SerializeField]
    private PanelWandStats Panel_WandStats;
    [SerializeField]
    public ScrollItemsNew Scroll_Items;

    [SerializeField]
    private CanvasGroup GO_BuyButtons;
    [SerializeField]
    private Transform GO_WandSpawnPoint;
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
    private GameObject prefabWandTipParticles;

    GameObject GO_Wand;

    /// <summary>
    /// The tip effect of the current wand; it is parented under the wand, so it goes when the wand
    /// is destroyed.
    /// </summary>
    ParticleSystem _wandParticles;

    /// <summary>
    /// Seconds for a full fade in or out.
    /// </summary>
    private float _wandFadeDuration = 0.1f;

    #region Init
    private void Awake()
    {
        Shop.OnProductPurchased += OnProductPurchased;
        Panel_WandStats.CallBack_Upgrade += CallBack_UpgradeWand;

        Scroll_Items.Init();

        List<DataWand> wands = ManagerGame.Instance.arrayWands;
        ScrollItemBase item;

        // List order follows arrayWands, which SelectedIndex depends on.
        for (int i = 0; i < wands.Count; i++)
        {
            item = Instantiate(Scroll_Items.prefabItem, Scroll_Items.TR_Content);
            Scroll_Items.AddItem(item);
            item.SetData(wands[i]);
        }

        Scroll_Items.FinishAdding();

        // Same rules as the spell screen: items that aren't opened animate the lock, items not in
        // FAR are selected and refresh the preview, buttons and lock, and opened items become the
        // shop's active wand. No fade coroutine is started on this path.
        Scroll_Items.CallBackItem = item =>
        {
            if (item.State != ProductState.OPENED)
                item.AnimateLock();

            if (item.State != ProductState.FAR)
            {
                Scroll_Items.Select(item.Index);
                SpawnWand((DataWand)Scroll_Items.SelectedItem.Product);
                UpdateButtons();
                UpdateLock();
            }

            if (item.State == ProductState.OPENED)
                Shop.SetWand((DataWand)Scroll_Items.SelectedItem.Product);
        };
    }

    private int SelectedIndex()
    {
        // Finds the shop's current wand by WandID, falling back to index 0.
        DataWand target = Shop.Wand;

        List<DataWand> wands = ManagerGame.Instance.arrayWands;

        for (int i = 0; i < wands.Count; i++)
            if (wands[i].WandID == target.WandID)
                return i;

        return 0;
    }
    #endregion

    private void OnEnable()
    {
        if (Scroll_Items.SelectedItem == null)
        {
            Scroll_Items.Activate(SelectedIndex());
        }
        // Only a freshly spawned wand fades in; re-enabling with a wand already present leaves it
        // as it is.
        if (GO_Wand == null)
        {
            SpawnWand((DataWand)Scroll_Items.SelectedItem.Product);
            StartCoroutine(FadeInWand());
        }

        SetButtonsActiveState(false);
        UpdateButtons();
        ShowWands();
        UpdateLock();
    }

    private void OnDestroy()
    {
        Shop.OnProductPurchased -= OnProductPurchased;
    }

    #region Events
    void OnProductPurchased(DataProduct product)
    {
        // Any wand purchase refreshes the selected item and plays the lock fade-out.
        if (product is DataWand)
        {
            Scroll_Items.SelectedItem.UpdateUI();
            Scroll_Items.Select(Scroll_Items.SelectedItem.Index);
            UpdateButtons();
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
    /// Same timing as the spell screen: a 0.16 s fade out, a 0.2 s wait, then the buttons are
    /// rebuilt and faded in over 0.1 s, with clicks blocked until that completes.
    /// SetButtonsActiveState(false) clears every button before one set is switched back on.
    /// </summary>
    IEnumerator FadeButtonsCoroutine()
    {
        Panel_WandStats.HideUpgradeButton();
        GO_BuyButtons.interactable = false;
        GO_BuyButtons.DOKill();
        GO_BuyButtons.DOFade(0f, 0.16f);

        yield return new WaitForSeconds(0.2f);

        Panel_WandStats.ShowUpgradeButton();
        GO_BuyButtons.interactable = false;
        SetButtonsActiveState(false);
        GO_BuyButtons.DOKill();
        GO_BuyButtons.DOFade(1f, 0.1f).OnComplete(() =>
        {
            GO_BuyButtons.interactable = true;
        });

        DataWand wand = (DataWand)Scroll_Items.SelectedItem.Product;

        if (wand.ProductState == ProductStates.Opened)
            GO_Play.SetActive(true);
        else
        {
            // A closed wand above the player's level offers only a crystal unlock; otherwise both
            // prices show. Example: wand level 4 and player level 4 give 0, so both buttons
            // appear.
            if (wand.Level - ManagerGame.Instance.Player.Level > 0)
            {
                GO_BuyWithCrystalsOnly.SetActive(true);
                GO_BuyWithCrystalsOnly.GetComponentInChildren<Text>().text = $"UNLOCK NOW {wand.PriceInCrystals}";
            }
            else
            {
                GO_BuyWithCoins.SetActive(true);
                GO_BuyWithCrystals.SetActive(true);

                GO_BuyWithCoins.GetComponentInChildren<Text>().text = wand.PriceInCoins.ToString();
                GO_BuyWithCrystals.GetComponentInChildren<Text>().text = wand.PriceInCrystals.ToString();
            }
        }
    }
    #endregion

    #region Wands anim
    void ShowWands()
    {
        ManagerGame.Instance.ShowWands();

        if (Shop.OnNewItemsShown != null)
            Shop.OnNewItemsShown();
    }
    #endregion

    void UpdateLock()
    {
        GO_Lock.SetActive(false);

        DataWand wand = (DataWand)Scroll_Items.SelectedItem.Product;
        // Shown only for Closed wands, with the passive backing when the wand's level is above the
        // player's.
        if (wand.ProductState == ProductStates.Closed)
        {
            GO_Lock.SetActive(true);
            if (wand.Level - ManagerGame.Instance.Player.Level > 0)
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

    void CallBack_UpgradeWand()
    {
        // Uses the same PlayerPrefs key as the spell screen, so an upgrade on either screen sets
        // it.
        PlayerPrefs.SetInt("UpgradeDone", 1);
        Scroll_Items.SelectedItem.AnimateParticleExtraLevel();
    }

    void SpawnWand(DataWand wand)
    {
        if (GO_Wand)
            Destroy(GO_Wand);

        Panel_WandStats.SetData(wand);

        // The path is built from WandID; Resources.Load returns null when no prefab exists there.
        GameObject prefab = Resources.Load<GameObject>($"Wands/Shop/Prefabs/Wand_{wand.WandID}");
        GO_Wand = Instantiate(prefab, GO_WandSpawnPoint);
        // eulerAngles sets a world rotation of 20 degrees about Z, whatever the spawn point's own
        // rotation.
        GO_Wand.transform.eulerAngles = new Vector3(0f, 0f, 20f);
        GO_Wand.transform.localScale = Vector3.one * 0.35f;
        // The particles are parented to the wand's Point_Target child so they sit at its tip.
        _wandParticles = Instantiate(prefabWandTipParticles, GO_Wand.transform.Find("Point_Target")).GetComponent<ParticleSystem>();

        ManagerSounds.PlayEffect("fx_wand");
    }

    void StopParticles()
    {
        if (_wandParticles)
        {
            var main = _wandParticles.main;
            // A simulation speed of 15 makes the particles already emitted finish quickly once
            // Stop halts new emission.
            main.simulationSpeed = 15f;
            _wandParticles.Stop();
        }
    }

    #region Wand fading
    /// <summary>
    /// Swaps the preview in steps: particles stop, the old wand fades out if there is one, then the
    /// new wand spawns and fades in, each step waiting for the coroutine before it.
    /// </summary>
    IEnumerator FadeOutInWand(DataWand wand)
    {
        StopParticles();
        if (GO_Wand)
        {
            yield return StartCoroutine(FadeOutWand());
        }
        SpawnWand(wand);
        yield return StartCoroutine(FadeInWand());
    }

    IEnumerator FadeOutWand()
    {
        SpriteRenderer wandSprite = GO_Wand.GetComponent<SpriteRenderer>();
        Color color = wandSprite.color;
        color.a = 1f;
        while (color.a > 0f)
        {
            // Alpha drops by deltaTime / 0.1 per frame; at 60 frames per second that is about
            // 0.167, so the fade takes about six frames, and the last step can push alpha slightly
            // below 0.
            color.a -= Time.deltaTime / _wandFadeDuration;
            wandSprite.color = color;
            yield return null;
        }
    }

    IEnumerator FadeInWand()
    {
        SpriteRenderer wandSprite = GO_Wand.GetComponent<SpriteRenderer>();
        Color color = wandSprite.color;
        // The loop starts from 0 whatever the sprite's current alpha, and its first frame already
        // writes deltaTime / 0.1 rather than 0.
        color.a = 0f;
        while (color.a < 1f)
        {
            color.a += Time.deltaTime / _wandFadeDuration;
            wandSprite.color = color;
            yield return null;
        }
    }
    #endregion

    #region Triggers
    public void Trigger_ButtonClick_GoBack()
    {
        PanelsManager.Instance.OpenCharsPanelFromWandsPanel();
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

    public void Trigger_ButtonClick_BuyWithCoins()
    {
        // Starts the purchase; the screen refreshes when OnProductPurchased fires for a DataWand.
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
