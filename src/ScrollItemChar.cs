using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// First-generation shop card for one hero (PanelChars), the counterpart of ScrollItemWand.
/// </summary>
public class ScrollItemChar : ScrollItem, IPointerClickHandler
{
	public DataChar _char;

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

	private void Start()
	{
		Shop.OnCharSelected += OnCharSelected;
		Shop.OnProductPurchased += OnProductPurchased;

		// Sibling order in the hierarchy must match the order of arrayCharsShop.
		_char = ManagerGame.Instance.arrayCharsShop[transform.GetSiblingIndex()];
		name = "GO_" + _char.Name;
		Image_Icon.sprite = ManagerResources.Instance.GetSprite_Char(_char.CharID);
		Text_Level.text = _char.Level.ToString();

		UpdateUI();
	}

	private void OnDestroy()
	{
		Shop.OnCharSelected -= OnCharSelected;
		Shop.OnProductPurchased -= OnProductPurchased;
	}

	private void OnEnable()
	{
		if (_char != null)
		{
			UpdateUI();
		}
	}

	private void OnCharSelected(DataChar character)
	{
		UpdateUI();
	}

	private void OnProductPurchased(DataProduct product)
	{
		if (product is DataChar && _char == Shop.SelectedChar)
		{
			UpdateUI();
		}
	}

	public override void UpdateUI()
	{
		UpdateLevels(_char.LevelAdditional);

		GO_Lock.SetActive(!IsOpened);
		GO_Outline.SetActive(IsSelected);
		GO_Tag.SetActive(IsSelected);

		bool red = !IsOpened && LevelDifference > 0;
		Image_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(red ? "shop_itemchar_backlocked" : "shop_itemwand_backopened");
		Image_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(red ? "shop_itemchar_levelbackred" : "shop_itemchar_levelbackyellow");

		// Locked icons are half-transparent 1 or 2 levels above the player and black from 3 up.
		Color color = Color.white;
		if (!IsOpened && LevelDifference > 2)
		{
			color = Color.black;
		}
		else if (!IsOpened && LevelDifference > 0)
		{
			color.a = 0.5f;
		}
		Image_Icon.color = color;

		Image_Tag.sprite = ManagerResources.Instance.GetSprite_Other(IsOpened ? "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked");
		Text_Tag.text = IsOpened ? "SELECTED" : "LOCKED";
	}

	private bool IsOpened { get { return _char.ProductState == ProductStates.Opened || _char.CharID == Shop.Character.CharID; } }
	private bool IsSelected { get { return _char == Shop.SelectedChar; } }
	private int LevelDifference { get { return _char.Level - Shop.Player.Level; } }

	public void OnPointerClick(PointerEventData eventData)
	{
		if (_char == Shop.SelectedChar)
		{
			return;
		}

		if (LevelDifference > 2 && _char.ProductState == ProductStates.Closed)
		{
			GetComponent<Animator>().SetTrigger("BlackLocked");
			ManagerSounds.PlayEffect("fx_locked");
			return;
		}

		Shop.SelectChar(_char);
		if (IsOpened)
		{
			Shop.SetChar(_char);
		}
	}
}
