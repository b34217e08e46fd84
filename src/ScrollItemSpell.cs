/*
 * One spell card in the shop's scroll list. In Start it binds itself to a spell by its position
 * among its siblings, then redraws whenever the shop selects a spell and, for the selected card,
 * when a spell is bought. Both the drawing and the click rules depend on two values: whether the
 * spell is Opened, and how many levels it sits above the player.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ScrollItemSpell : ScrollItem, IPointerClickHandler
{
    [SerializeField]
    private GameObject GO_Outline;
    [SerializeField]
    private GameObject GO_Lock;
    [SerializeField]
    private GameObject GO_Tag;

    [SerializeField]
    private Image Image_CardBackground;
    [SerializeField]
    private Image Image_LevelBackground;
    [SerializeField]
    private Image Image_Icon;
    [SerializeField]
    private Image Image_Tag;
    [SerializeField]
    private Text Text_Level;
    [SerializeField]
    private Text Text_Tag;

    public DataSpell _spell;

    private void Start()
    {
        Shop.OnSpellSelected += OnSpellSelected;
        Shop.OnProductPurchased += OnProductPurchased;

        Init();
        UpdateUI();
    }

    private void OnDestroy()
    {
        Shop.OnSpellSelected -= OnSpellSelected;
        Shop.OnProductPurchased -= OnProductPurchased;
    }

    #region Init
    void Init()
    {
        // The sibling index picks the spell, so cards must sit in the content in arraySpells order
        // with no other children before them.
        _spell = ManagerGame.Instance.arraySpells[transform.GetSiblingIndex()];
        UpdateLevels(_spell.LevelAdditional);
        name = $"GO_{_spell.Name}";
        Image_Icon.sprite = ManagerResources.Instance.GetSprite_Spell(_spell.SpellID);
        Text_Level.text = _spell.Level.ToString();
    }
    #endregion

    #region Events
    void OnSpellSelected(DataSpell spell)
    {
        UpdateUI();
    }

    void OnProductPurchased(DataProduct product)
    {
        // Only the selected card refreshes after a purchase; the others redraw on the next
        // selection event.
        if (product is DataSpell && _spell == Shop.SelectedSpell)
            UpdateUI();
    }
    #endregion

    public override void UpdateUI()
    {
        UpdateLevels(_spell.LevelAdditional);
        GO_Lock.SetActive(!IsOpened);
        GO_Outline.SetActive(IsSelected);
        GO_Tag.SetActive(IsSelected);
        UpdateBackgroundSprites();
        UpdateIconColor();
        UpdateTagSpriteAndText();
    }

    private void UpdateBackgroundSprites()
    {
        string cardBackgroundSpriteName = "shop_itemcoins_backopened";
        string levelBackgroundSpriteName = "shop_itemchar_levelbackyellow";
        // The locked backgrounds apply only when the spell is closed and above the player's level;
        // a closed spell at or below it keeps the opened look.
        if (!IsOpened && LevelDifference > 0)
        {
            cardBackgroundSpriteName = "shop_itemchar_backlocked";
            levelBackgroundSpriteName = "shop_itemchar_levelbackred";
        }

        Image_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(cardBackgroundSpriteName);
        Image_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(levelBackgroundSpriteName);
    }

    private void UpdateIconColor()
    {
        Color spriteColor = Color.white;
        if (!IsOpened)
        {
            // Closed spells one or two levels above the player are half transparent, more than two
            // are black, and at or below the player's level they stay white. Example: spell level
            // 6 and player level 3 give 3, so black.
            if (LevelDifference > 0 && LevelDifference <= 2)
                spriteColor.a = 0.5f;
            else if (LevelDifference > 2)
                spriteColor = Color.black;
        }
        Image_Icon.color = spriteColor;
    }

    private void UpdateTagSpriteAndText()
    {
        string tagSpriteName = IsOpened ? "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked";
        Image_Tag.sprite = ManagerResources.Instance.GetSprite_Other(tagSpriteName);
        Text_Tag.text = IsOpened ? "SELECTED" : "LOCKED";
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking the card already selected does nothing. Closed spells more than two levels up
        // play BlackLocked and can't be selected; any other card is selected, and becomes the
        // active spell only if opened.
        if (_spell == Shop.SelectedSpell)
            return;

        if (LevelDifference > 2 && _spell.ProductState == ProductStates.Closed)
        {
            GetComponent<Animator>().SetTrigger("BlackLocked");
            ManagerSounds.PlayEffect("fx_locked");
            return;
        }

        Shop.SelectSpell(_spell);
        if (IsOpened)
            Shop.SetSpell(_spell);
    }

    private bool IsOpened
    {
        get
        {
            return _spell.ProductState == ProductStates.Opened;
        }
    }

    private bool IsSelected
    {
        get
        {
            return (_spell == Shop.SelectedSpell);
        }
    }

    private int LevelDifference
    {
        get
        {
            // Positive when the spell is above the player's level, zero or negative otherwise.
            return (_spell.Level - Shop.Player.Level);
        }
    }
}
