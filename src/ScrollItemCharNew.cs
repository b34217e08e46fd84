/*
 * A character card sets its portrait from the character ID and adds or removes a gift marker for
 * the closed rate-reward character before deferring to the base SetData. Its SetState repeats the
 * base state mapping and additionally shows the question icon for FAR cards only.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollItemCharNew : ScrollItemBase, IPointerClickHandler
{
	/// <summary>
	/// Created at most once per card and destroyed and nulled when the card no longer qualifies, so
	/// repeated SetData calls never stack gifts.
	/// </summary>
	private GameObject _giftItem;
	[SerializeField] protected GameObject GO_IconQuestion;

	public override void SetData(DataProduct dataProduct)
	{
		DataChar dataChar = (DataChar) dataProduct;
		
		IMG_Item.sprite = ManagerResources.Instance.GetSprite_Char(dataChar.CharID);

		if (dataChar.ProductState == ProductStates.Closed &&
		    dataChar.CharID == ManagerGame.Instance.RateRewardCharId)
		{
			// Depends on PanelChars1.Instance, which PanelChars1.Awake sets before filling the
			// cards.
			if (_giftItem == null)
				_giftItem = Instantiate(PanelChars1.Instance.prefabGift, transform);

			RectTransform rectTransform = _giftItem.GetComponent<RectTransform>();
		}
		else
		{
			if (_giftItem != null)
			{
				Destroy(_giftItem);

				_giftItem = null;
			}
		}

		base.SetData(dataProduct);
	}

	/// <summary>
	/// This replaces the base mapping without calling it, so any change to ScrollItemBase.SetState
	/// must be repeated here.
	/// </summary>
	public override void SetState(ProductState state)
	{
		if(_productState == state)
			return;

		_productState = state;

		if(state == ProductState.OPENED)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backOpened);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelOpened);
			
			GO_IconQuestion.SetActive(false);
			
			GO_Lock.SetActive(false);
			
			IMG_Item.color = Color.white;
		}
		else if(state == ProductState.LOCKED1)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backOpened);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelOpened);
			
			GO_IconQuestion.SetActive(false);
			
			GO_Lock.SetActive(true);

			IMG_Item.color = new Color(1,1,1,0.5f);
		}
		else if(state == ProductState.LOCKED2)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backLocked);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelLocked);
			
			GO_IconQuestion.SetActive(false);
			
			GO_Lock.SetActive(true);

			IMG_Item.color = new Color(1,1,1,0.5f);
		}
		else if(state == ProductState.FAR)
		{
			IMG_CardBackground.sprite = ManagerResources.Instance.GetSprite_Other(backLocked);
			
			IMG_LevelBackground.sprite = ManagerResources.Instance.GetSprite_Other(LevelLocked);
			
			// The question icon appears only in the FAR state, together with the black silhouette.
			GO_IconQuestion.SetActive(true);
			
			GO_Lock.SetActive(true);

			IMG_Item.color = Color.black;
		}
	}
}
