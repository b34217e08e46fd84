/*
 * Controls the row of tab buttons that switches app scenes. A click marks the chosen ButtonTab
 * active and the previous one passive, runs the DoorsMenu transition, and after the doors' closing
 * time asks PanelsManager to show that tab's scene. Start subscribes to Shop events, which
 * OnDestroy removes again. These keep the location and character icons and the new-items badge
 * current. They also raise a "not enough coins or crystals" alert that fades out after about a
 * second. Awake publishes the single instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTab : MonoBehaviour
{
    private static PanelTab _instance;

    /// <summary>
    /// Both SelectTab and SelectButtonTab compare against this tab and call Passive on it before
    /// replacing it.
    /// </summary>
    private ButtonTab _currentSelectedButtonTab;

    [SerializeField]
    private AppScene _startTab;

    [SerializeField]
    private GameObject _panelChars;

    /// <summary>
    /// Searched in order by sceneID: if two buttons share a scene, the first one wins, and a scene
    /// with no button yields null.
    /// </summary>
    [SerializeField]
    private ButtonTab[] _arrayButtonTabs;

    [SerializeField]
    private Image Image_LocationIcon;
    [SerializeField]
    private Image Image_CharIcon;

    [SerializeField]
    private NotificationItem _charsWandsSpellsNotification;

    [SerializeField]
    private GameObject GO_NotEnoughCurrency;
    [SerializeField]
    private Animator _animatorNotEnoughCurrency;

    public static PanelTab Instance
    {
        get
        {
            return _instance;
        }
    }

    //------------------------------------------------------ private methods -

	private void Awake()
	{
        _instance = this;
    }

    private void Start()
    {
        // listen for location selections to display
        Shop.OnLocationChanged += OnLocationChanged;
        Shop.OnCharChanged += OnCharChanged;
        Shop.OnCharChangedFromChest += OnCharChangedFromChest;
        Shop.OnProductPurchased += OnProductPurchased;

        Shop.OnNewItemsShown += OnNewItemsShown;

        Shop.OnProductPurchaseNotEnoughCoins += OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals += OnProductPurchaseNotEnoughCrystals;

        // This first refresh covers state that was set before the subscriptions above existed.
        UpdateLocationIcon();
        UpdateCharIcon();

        UpdateNotifications();
    }

    private void OnDestroy()
    {
        // The Shop events are reached through the class and outlive this panel, so without these
        // removals they would keep calling into this destroyed component.
        Shop.OnLocationChanged -= OnLocationChanged;
        Shop.OnCharChanged -= OnCharChanged;
        Shop.OnCharChangedFromChest -= OnCharChangedFromChest;
        Shop.OnProductPurchased -= OnProductPurchased;

        Shop.OnNewItemsShown -= OnNewItemsShown;

        Shop.OnProductPurchaseNotEnoughCoins -= OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals -= OnProductPurchaseNotEnoughCrystals;
    }

    private void OnEnable()
    {
        // Recounts new items whenever the panel is re-enabled, in addition to the OnNewItemsShown
        // event.
        UpdateNotifications();
    }

    private void OnLocationChanged(DataLocation location)
    {
        UpdateLocationIcon();
    }

    private void OnCharChanged(DataChar character)
    {
        UpdateCharIcon();
    }

    private void OnCharChangedFromChest(DataChar character)
    {
        UpdateCharIcon();
    }

    private void OnProductPurchased(DataProduct product)
    {
        if (product is DataChar)
        {
            UpdateCharIcon();
        }
    }

    private void OnProductPurchaseNotEnoughCoins()
    {
        if (!GO_NotEnoughCurrency.activeSelf)
        {
            GO_NotEnoughCurrency.SetActive(true);
        }

        _animatorNotEnoughCurrency.SetTrigger("FadeIn");
        GO_NotEnoughCurrency.GetComponentInChildren<Text>().text = "NOT ENOUGH COINS!";

        // StopAllCoroutines cancels every coroutine on this component before the fresh one-second
        // timer starts. That includes the hide timer of an earlier alert and any
        // OpenTabDelayedCoroutine still waiting.
        StopAllCoroutines();

        StartCoroutine(DisableNotEnoughAlertCoroutine());

        ManagerSounds.PlayEffect("fx_unavailable", 0f, 0f, false);
    }

    private void OnProductPurchaseNotEnoughCrystals()
    {
        if (!GO_NotEnoughCurrency.activeSelf)
        {
            GO_NotEnoughCurrency.SetActive(true);
        }

        _animatorNotEnoughCurrency.SetTrigger("FadeIn");
        GO_NotEnoughCurrency.GetComponentInChildren<Text>().text = "NOT ENOUGH CRYSTALS!";

        StopAllCoroutines();

        StartCoroutine(DisableNotEnoughAlertCoroutine());

        ManagerSounds.PlayEffect("fx_unavailable", 0f, 0f, false);
    }

    private void OnNewItemsShown()
    {
        UpdateNotifications();
    }

    private System.Collections.IEnumerator DisableNotEnoughAlertCoroutine()
    {
        yield return new WaitForSeconds(1f);
        _animatorNotEnoughCurrency.SetTrigger("FadeOut");
        // Waits the length of layer 0's current animator state, so the fade-out can play before
        // the object is switched off.
        yield return new WaitForSeconds(_animatorNotEnoughCurrency.GetCurrentAnimatorStateInfo(0).length);
        GO_NotEnoughCurrency.SetActive(false);
    }

    /// <summary>
    /// Only moves the highlight, with no doors, sound or scene change. The sceneID must have a
    /// button in _arrayButtonTabs, since a null from GetButtonTab reaches Active.
    /// </summary>
    public void SelectTab(AppScene sceneID)
    {
        // if tab is already selected, then ignore action
        if (_currentSelectedButtonTab != null && sceneID == _currentSelectedButtonTab.sceneID)
        {
            return;
        }

        // make the current selection unselected
        if (_currentSelectedButtonTab != null)
        {
            _currentSelectedButtonTab.Passive();
        }

        _currentSelectedButtonTab = GetButtonTab(sceneID);
        _currentSelectedButtonTab.Active();
    }

    private void SelectButtonTab(ButtonTab buttonTab)
    {
        SelectButtonTab(buttonTab, false);
    }

    private void SelectButtonTab(ButtonTab buttonTab, bool doorsOnTop)
    {
        // if tab is already selected, then ignore action
        if (buttonTab == _currentSelectedButtonTab)
        {
            return;
        }

        // Storing 1 here sets the flag that LocationNotification.Show checks, so the hint is never
        // scheduled again.
        if (buttonTab.sceneID == AppScene.LOCATIONS)
        {
            PlayerPrefs.SetInt("LocationNotification", 1);
        }

        LocationNotification.Instance.Hide();

        // change the scene through doors
        // if arriving to Char scene, then change the scene with doors on top
        if (buttonTab.sceneID == AppScene.HEROES)
        {
            DoorsMenu.Instance.CloseOpen(true);
        }
        // otherwise, just change the scene with doors
        else
        {
            DoorsMenu.Instance.CloseOpen(false);
        }

        // make the current selection unselected
        if (_currentSelectedButtonTab != null)
        {
            _currentSelectedButtonTab.Passive();
        }
        // make this selection selected
        _currentSelectedButtonTab = buttonTab;
        // The selection changes now, before the delayed coroutine reads it. A second click during
        // the doors' closing time therefore replaces the scene that will open.
        _currentSelectedButtonTab.Active();

        // open the new tab after delay
        OpenTabDelayed(DoorsMenu.Instance.ClosingTime);

        if (GO_NotEnoughCurrency.activeSelf)
        {
            GO_NotEnoughCurrency.SetActive(false);
        }

        // play tab switch sound
        ManagerSounds.PlayEffect("fx_tabswitch", 0f, 0f, false);

        // stop sounds
        if (Shop.LastSnappedLocation != null)
        {
            ManagerSounds.StopSound("fx_loc_" + Shop.LastSnappedLocation.LocationID, 0f);
        }
        ManagerSounds.StopSound("fx_spell", 0f);
    }

    private void OpenTabDelayed(float delay)
    {
        ButtonAds.Instance.Close(true);

        // Stopping all coroutines first means only the latest tab request opens a scene. It also
        // cancels a pending alert hide timer; the caller deactivates the alert right after this
        // call.
        StopAllCoroutines();

        StartCoroutine(OpenTabDelayedCoroutine(delay));
    }

    private System.Collections.IEnumerator OpenTabDelayedCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        PanelsManager.Instance.SetScene(_currentSelectedButtonTab.sceneID);
    }

    //------------------------------------------------- user interaction logic -

    public void Trigger_ButtonClick_SelectTab(ButtonTab buttonTab)
    {
        SelectButtonTab(buttonTab);
    }

    public void Trigger_ButtonClick_NotEnoughCurrency()
    {
        // Sends the alert's button to the bank tab through the full doors transition.
        SelectButtonTab(GetButtonTab(AppScene.BANK));

        ManagerSounds.PlayEffect("fx_unavailable", 0f, 0f, false);
    }

    public void Trigger_ButtonClick_Locations()
    {
        SelectButtonTab(GetButtonTab(AppScene.LOCATIONS));
        // SelectButtonTab already calls Hide, except when the locations tab is already selected
        // and it returns early; this call still dismisses the hint then.
        LocationNotification.Instance.Hide();
    }

    //---------------------------------------------------- utility : private ---

    private ButtonTab GetButtonTab(AppScene appSceneID)
    {
        for (int i = 0; i < _arrayButtonTabs.Length; i++)
        {
            if (_arrayButtonTabs[i].sceneID == appSceneID)
            {
                return _arrayButtonTabs[i];
            }
        }

        return null;
    }

    private int GetButtonTabIndex(AppScene appSceneID)
    {
        for (int i = 0; i < _arrayButtonTabs.Length; i++)
        {
            if (_arrayButtonTabs[i].sceneID == appSceneID)
            {
                return i;
            }
        }

        // -1 means no button has that sceneID.
        return -1;
    }

    private void UpdateLocationIcon()
    {
        Image_LocationIcon.sprite = ManagerResources.Instance.GetSprite_Location(Shop.Location.LocationID);
    }

    private void UpdateCharIcon()
    {
        Image_CharIcon.sprite = ManagerResources.Instance.GetSprite_Char(Shop.Character.CharID);
    }

    private void UpdateNotifications()
    {
        // The badge shows the sum of the three counters; for example, 2 new chars, 0 wands and 1
        // spell give 3.
        _charsWandsSpellsNotification.SetValue(ManagerGame.Instance.NewChars + ManagerGame.Instance.NewWands + ManagerGame.Instance.NewSpells);
    }
}
