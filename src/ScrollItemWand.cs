/*
 * A wand card in the shop scroll list. Start subscribes to shop events, takes the card's wand from
 * arrayWands by sibling index, and draws the card. The lock, outline, tag, backgrounds and icon
 * tint depend on whether the wand is opened or is the shop's current wand, whether it is selected,
 * and how far its level is above the player's. A click selects the wand and equips it if opened; a
 * closed wand more than two levels above the player plays a locked animation and sound instead.
 * OnDestroy removes the handlers added in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollItemWand : ScrollItem, IPointerClickHandler
{
    #region FIELDS
    public DataWand _wand;
    [SerializeField]
    private GameObject GO_Outline;
    [SerializeField]
    private GameObject GO_Lock;
    [SerializeField]
    private GameObject GO_Tag;

    [SerializeField]
    private Image Image_CardBackground, Image_LevelBackground, Image_Icon, Image_Tag;

    [SerializeField]
    private Text Text_Level, Text_Tag;
    #endregion

    #region INIT
    private void Start()
    {
        Shop.OnWandSelected += OnWandSelected;
        Shop.OnProductPurchased += OnProductPurchased;

        Init();
        UpdateUI();
    }

    private void OnDestroy()
    {
        Shop.OnWandSelected -= OnWandSelected;
        Shop.OnProductPurchased -= OnProductPurchased;
    }

    private void OnEnable()
    {
        // The first enable comes before Start has assigned _wand; Start updates the card then.
        if (_wand != null)
            UpdateUI();
    }

    private void Init()
    {
        // The child order must match arrayWands; an index past its end throws.
        _wand = ManagerGame.Instance.arrayWands[transform.GetSiblingIndex()];

        UpdateLevels(_wand.LevelAdditional);

        this.name = "GO_" + _wand.Name;
        Image_Icon.sprite = ManagerResources.Instance.GetSprite_Wand(_wand.WandID);
        Text_Level.text = _wand.Level.ToString();
    }

    private void OnWandSelected(DataWand wand)
    {
        UpdateUI();
    }
    private void OnProductPurchased(DataProduct product)
    {
        if (product is DataWand)
        {
            // After a wand purchase, only the card holding the selected wand redraws.
            if (_wand == Shop.SelectedWand)
            {
                UpdateUI();
            }
        }
    }

    #endregion

    #region UPDATE_UI
    public override void UpdateUI()
    {
        UpdateLevels(_wand.LevelAdditional);

        GO_Lock.SetActive(!IsOpened);
        GO_Outline.SetActive(IsSelected);
        GO_Tag.SetActive(IsSelected);

        UpdateBackgroundSprites();
        UpdateIconColor();
        UpdateTagSpriteAndText();
    }

    private void UpdateBackgroundSprites()
    {
        string spriteCard_name = "shop_itemwand_backopened";
        string spriteLevel_name = "shop_itemchar_levelbackyellow";

        // The red locked look needs both a locked wand and a wand level above the player's; a
        // locked wand at or below the player's level keeps the opened look.
        if (!IsOpened && LevelDifference > 0)
        {
            spriteCard_name = "shop_itemchar_backlocked";
            spriteLevel_name = "shop_itemchar_levelbackred";
        }
        Image_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(spriteCard_name);
        Image_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(spriteLevel_name);
    }
    private void UpdateIconColor()
    {
        Color color = Color.white;

        // A difference of 1 or 2 gives a half-transparent icon and more than 2 gives black: a wand
        // at level 7 with the player at 4 gives 3, so black.
        if (!IsOpened)
        {
            if (LevelDifference > 0 && LevelDifference <= 2)
            {
                color.a = 0.5f;
            }
            else if (LevelDifference > 2)
            {
                color = Color.black; ;
            }
        }
        Image_Icon.color = color;
    }
    private void UpdateTagSpriteAndText()
    {
        string spriteTag_name = IsOpened ? "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked";
        Image_Tag.sprite = ManagerResources.Instance.GetSprite_Other(spriteTag_name);

        Text_Tag.text = IsOpened ? "SELECTED" : "LOCKED";
    }

    /// <summary>
    /// The shop's current wand counts as opened even if its ProductState is not Opened.
    /// </summary>
    private bool IsOpened { get => _wand.ProductState == ProductStates.Opened || _wand.WandID == Shop.Wand.WandID; }
    private bool IsSelected { get => _wand == Shop.SelectedWand; }
    private int LevelDifference { get => _wand.Level - Shop.Player.Level; }
    #endregion

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_wand == Shop.SelectedWand)
        {
            return;
        }

        // Both conditions are needed, so a far-above wand in any state other than Closed can still
        // be selected.
        if(LevelDifference > 2 && _wand.ProductState == ProductStates.Closed)
        {
            GetComponent<Animator>().SetTrigger("BlackLocked");
            ManagerSounds.PlayEffect("fx_locked");
            return;
        }

        Shop.SelectWand(_wand);
        // Selection always happens; SetWand runs only for opened wands.
        if (IsOpened)
        {
            Shop.SetWand(_wand);
        }
    }
}
