/*
 * A shop scroll card holds one product and turns its level gap to the player into one of four
 * display states. It redraws the background sprites, lock icon and item tint only when that state
 * changes. Clicks go to the owning list given by SetParent. Select draws the selected tag, which
 * reads SELECTED only for an opened product.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollItemBase : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// SetState compares against this so sprites are reloaded only when the state actually changes.
	/// </summary>
	protected ProductState _productState;

	private bool		_isSelected;

	private DataProduct	_dataProduct;
	[SerializeField] public Image IMG_CardBackground;
	[SerializeField] public Image IMG_LevelBackground;
	[SerializeField] public GameObject GO_Outline;
	
	[SerializeField] public Image		IMG_Item;

	[SerializeField] public GameObject	GO_Selected;
	[SerializeField] public Image	IMG_Selected;

	[SerializeField] public Text	TX_Selected;

	[SerializeField] public IndicatorLevelExtra SC_IndicatorLevelExtra;

	[SerializeField] public Animator Animator_Lock;

    [SerializeField] public Text Text_Level;

	/// <summary>
	/// Level-backing sprite names shared by every card; backOpened and backLocked are set per card.
	/// </summary>
	public static string LevelOpened = "shop_itemchar_levelbackyellow";
	public static string LevelLocked = "shop_itemchar_levelbackred";
	public string backOpened;
	public string backLocked;
	private int				_index;

	private ScrollItemsNew _parent;
	
	[SerializeField] public RectTransform RT;

	[SerializeField] public GameObject GO_Lock;

	/// <summary>
	/// SetParent must be called before the first click.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		_parent.CallBack_Item(this);
	}

	public virtual void UpdateUI()
	{
		SetState(GetProductState());

		Select(false);
	}

	public void AnimateParticleExtraLevel()
	{
		SC_IndicatorLevelExtra.AnimateParticles();

		SC_IndicatorLevelExtra.SetExtraLevel(_dataProduct.LevelAdditional);
	}

	public void SetParent(ScrollItemsNew parent)
	{
		_parent = parent;
	}

	public int Index
	{
		get{return _index;}

		set{_index = value;}
	}

	/// <summary>
	/// After storing the product and the level texts, UpdateUI recomputes the state and clears the
	/// selection. Callers reselect afterwards if needed.
	/// </summary>
	public virtual void SetData(DataProduct dataProduct)
	{
		_dataProduct = dataProduct;

		Text_Level.text = _dataProduct.Level.ToString();

		SC_IndicatorLevelExtra.SetExtraLevel(_dataProduct.LevelAdditional);

		UpdateUI();
	}

	/// <summary>
	/// OPENED hides the lock at full colour. LOCKED1 keeps the opened backgrounds but shows the
	/// lock at half alpha. LOCKED2 switches to the locked backgrounds. FAR also tints the item
	/// black.
	/// </summary>
	public virtual void SetState(ProductState state)
	{
		if(_productState == state)
			return;

		_productState = state;

		if(state == ProductState.OPENED)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backOpened);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelOpened);
			
			GO_Lock.SetActive(false);
			
			IMG_Item.color = Color.white;
		}
		else if(state == ProductState.LOCKED1)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backOpened);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelOpened);

			GO_Lock.SetActive(true);

			IMG_Item.color = new Color(1,1,1,0.5f);
		}
		else if(state == ProductState.LOCKED2)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backLocked);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelLocked);

			GO_Lock.SetActive(true);

			IMG_Item.color = new Color(1,1,1,0.5f);
		}
		else if(state == ProductState.FAR)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backLocked);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelLocked);

			GO_Lock.SetActive(true);

			IMG_Item.color = Color.black;
		}
	}

	public virtual void AnimateLock()
	{
		Animator_Lock.SetTrigger("BlackLocked");

		ManagerSounds.PlayEffect("fx_locked");
	}

	public virtual void Select(bool bl)
	{
		_isSelected = bl;

		GO_Selected.SetActive(bl);

		GO_Outline.SetActive(bl);

		if(bl)
		{
			// bl is reused here to mean "opened", which picks the tag sprite and text. Deselecting
			// leaves the tag untouched.
			bl = _productState == ProductState.OPENED;

			IMG_Selected.sprite = ManagerResources.Instance.GetSprite_Other(bl ? 
                "shop_itemchar_tagbackselected" : "shop_itemchar_tagbacklocked");
			TX_Selected.text = bl ? "SELECTED" : "LOCKED";
		}
	}

	public bool IsSelected
	{
		get{return _isSelected;}
	}

	public ProductState State
	{
		get{return _productState;}
	}

	/// <summary>
	/// With CharLevelDiff 3 and player level 10, a closed product of level 9 is LOCKED1, level 12
	/// is LOCKED2 and level 14 is FAR. An opened product is always OPENED.
	/// </summary>
	public virtual ProductState GetProductState()
	{
		if(_dataProduct.ProductState != ProductStates.Opened)
		{
			int diffLevel = _dataProduct.Level - ManagerGame.Instance.Player.Level;

			if(diffLevel <= 0)
			{
				return ProductState.LOCKED1;
			}
			else if(diffLevel <= ManagerGame.Instance.CharLevelDiff)
			{
				return ProductState.LOCKED2;
			}
			else if(ManagerGame.Instance.CharLevelDiff < diffLevel)
			{
				return ProductState.FAR;
			}
		}

		return ProductState.OPENED;
	}

	public DataProduct Product
	{
		get{return _dataProduct;}
	}
}
