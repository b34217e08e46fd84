/*
 * A horizontal carousel that lays items out for three per screen and snaps the nearest item to the
 * center after a touch release. Init must run first, then AddItem for each item, then FinishAdding
 * to size the content and pager. Update tracks the touch and the scroll velocity, and starts
 * SnapToItemCoroutine once the view slows below the threshold. OnScroll keeps the pager on the
 * centered item. Activate restores the selected item, but only from its second call after an
 * OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class ScrollItemsNew : MonoBehaviour 
{
	[SerializeField] private ScrollRect UI_ScrollItems = null;
	[SerializeField] public RectTransform TR_Content = null;
	[SerializeField] private ScrollPager SC_ScrollPager = null;
	
	[SerializeField] public ScrollItemBase prefabItem = null;

	public static Action OnDragStarted;
	public static Action OnItemSnapped;
	
	protected List<ScrollItemBase> _arrayItems = null;

	public Action<ScrollItemBase> CallBackItem;

	private int _itemsCountOnScreen = 3;
	private float _scrollWidth = 0;
	protected float _itemWidth = 0;
	protected float _padding = 0;
	protected float _spacing = 0;
 
	private float _minMagnitudeToActivateSnapping = 1000.0f;
	private float _snapSpeed = 2.0f;
	
	private float _prevScrollMagnitute = 0.0f;
	private bool _isDragging = false;
	private bool _isSnapping = false;
	private bool _isSnapped = false;
	
	private int _centerItemIndex = 0;
	/// <summary>
	/// Counts Activate calls since the last OnDisable.
	/// </summary>
	private int _activeLevel = 0;


	private int _lastCenterItemIndex = -1;
	
	private int _selectedItemIndex = -1;

	public void Init()
	{
		Debug.Log("Init");
		_arrayItems = new List<ScrollItemBase>();
		
		UI_ScrollItems.onValueChanged.AddListener(OnScroll);
		_scrollWidth = UI_ScrollItems.GetComponent<RectTransform>().rect.width;
		_itemWidth = prefabItem.RT.rect.width;
		
		// Padding and spacing are equal, leaving four equal gaps around three items. Example:
		// width 1000 and item 200 give (1000 - 600) / 4 = 100.
		_padding = _spacing = (_scrollWidth - _itemWidth * _itemsCountOnScreen) / (_itemsCountOnScreen + 1);
	}
    
	void Start()
	{
	}

    void OnEnable()
    {
	    Debug.Log("OnEnable");
	    Activate(_selectedItemIndex);
    }

    void OnDisable()
    {
	    _activeLevel = 0;
    }
    
    public void Activate(int selectedIndex)
    {
		_centerItemIndex = selectedIndex;
		_lastCenterItemIndex = _centerItemIndex;
		_selectedItemIndex = selectedIndex;
		
		// OnEnable calls Activate, so snapping and selection only happen on a further call before
		// the next OnDisable.
		_activeLevel++;
		if (2 <= _activeLevel)
		{
			SnapToItemInstantly(_centerItemIndex);
	        Select(_selectedItemIndex);
	        SC_ScrollPager.UpdateSelection(_centerItemIndex);
	        CheckEnable();
		}
    }
    
    public void Select(int selectedIndex)
    {
	    // The previously selected item is deselected before the index changes, and the pager
	    // follows the selection.
	    SelectedItem.Select(false);
	    _selectedItemIndex = selectedIndex;
	    SelectedItem.Select(true);
	    SC_ScrollPager.SelectPage(selectedIndex);
    }

    public ScrollItemBase SelectedItem
    {
	    get
	    {
		    if (_selectedItemIndex == -1)
			    return null;

		    return _arrayItems[_selectedItemIndex];
	    }
    }

    public void CallBack_Item(ScrollItemBase scrollItem)
    {
	    // Taps on the already selected item are ignored.
	    if(scrollItem.Index == _selectedItemIndex)
		    return;
	    
	    if (CallBackItem != null)
		    CallBackItem(scrollItem);
    }

    void Update()
    {
	    if (Input.touchCount == 1)
	    {
		    // A new touch cancels any snap coroutine and clears the snap state. Only single-touch
		    // input is read; with no touch or several touches the drag flag is left unchanged.
		    if (Input.GetTouch(0).phase == TouchPhase.Began) {
			    _isDragging = true;
			    _isSnapping = false;
			    _isSnapped = false;
			    // A new touch starts the speed history afresh, so a release below the threshold
			    // snaps even when the view stands still or the speed has not yet fallen.
			    _prevScrollMagnitute = _minMagnitudeToActivateSnapping;
			    StopAllCoroutines();
			    if(OnDragStarted != null)
					OnDragStarted();
		    }
	    }

	    if (Input.touchCount == 1)
	    {
		    if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
			    _isDragging = false;
		    }
	    }
			
	    if (!_isDragging && !_isSnapping) {
		    float magnitute = UI_ScrollItems.velocity.magnitude;
					 
		    // Snapping starts only once the release speed is falling and below 1000. After a snap,
		    // OnItemSnapped is raised on every idle frame.
		    if (!_isSnapped && (magnitute < _prevScrollMagnitute) && (magnitute < _minMagnitudeToActivateSnapping)) {
			    SnapToNearestItem();
		    }
		    else if(_isSnapped && OnItemSnapped != null)
				OnItemSnapped();
		    
		    _prevScrollMagnitute = magnitute;
	    }
    }

    /// <summary>
    /// Add Item to Scroll Array
    /// </summary>
    /// <param name="scrollItem"></param>
    public void AddItem(ScrollItemBase scrollItem)
    {
	    scrollItem.SetParent(this);
	    scrollItem.Index = _arrayItems.Count;
	    // Sets the item's center x. With item 200 and spacing and padding 100, index 0 sits at 200
	    // and index 1 at 500.
	    scrollItem.RT.anchoredPosition = new Vector2( (_arrayItems.Count * (_itemWidth + _spacing)) + (_itemWidth / 2.0f ) + _padding, scrollItem.RT.anchoredPosition.y);
	    _arrayItems.Add(scrollItem);
    }
    
    /// <summary>
    /// Finish setup Scroll View and activate it
    /// </summary>
    public void FinishAdding()
    {
	    // Example: five items give 1000 + 400 + 200 = 1600.
	    TR_Content.sizeDelta = new Vector2( (_itemWidth * _arrayItems.Count) + (_spacing * (_arrayItems.Count - 1)) + (_padding * 2.0f), TR_Content.sizeDelta.y);
	    SC_ScrollPager.Init(_arrayItems.Count);
    }
    
 
	
	/// <summary>
	/// Called when Scroll move. Updates the item nearest to the center and the pager selection
	/// </summary>
	/// <param name="pos"></param>
	private void OnScroll(Vector2 pos)
	{
		// The sound check runs before the new center is computed, so it reacts to a change found
		// on the previous scroll event.
		if (_centerItemIndex != _lastCenterItemIndex)
		{
			ManagerSounds.PlayEffect("fx_itemscroll");
		}

		_lastCenterItemIndex = _centerItemIndex;
		_centerItemIndex = GetNearestToCenterItemIndex();
		
		SC_ScrollPager.UpdateSelection(_centerItemIndex);
		
		CheckEnable();
	}

	public void CheckEnable()
	{
	}
	
	private void SnapToNearestItem() 
	{
		int nearestItemIndex = GetNearestToCenterItemIndex();
		StartCoroutine(SnapToItemCoroutine(nearestItemIndex));	
    }
	 
	public void SnapToItem(int itemIndex)
	{
		StopAllCoroutines();
		StartCoroutine(SnapToItemCoroutine(itemIndex));	
    }
    
    public void SnapToItemInstantly(int itemIndex)
	{
		UI_ScrollItems.velocity = Vector2.zero;
		
		// The index is clamped so the first and last items are never centered. Example: index 1
		// gives 300 + 100 - 500 + 100 = 0, leaving the content at its start with items 0 to 2
		// visible.
		itemIndex = Mathf.Clamp(itemIndex, 1, _arrayItems.Count - 2);
		float targetXPosition = itemIndex * (_itemWidth + _spacing) + _padding - _scrollWidth / 2 + _itemWidth / 2;
        
		TR_Content.anchoredPosition = new Vector2(-targetXPosition, TR_Content.anchoredPosition.y);        
    }
 
	private float GetDistanceFromItemToCenter(RectTransform item)
	{
		// Measured from the scroll view's local origin, its pivot, along x.
		return Mathf.Abs(UI_ScrollItems.transform.InverseTransformPoint(item.position).x);
	}
 
	/// <summary>
	/// Needs at least one item; ties keep the lower index.
	/// </summary>
	public int GetNearestToCenterItemIndex()
	{	 
		float currentDistance = GetDistanceFromItemToCenter(_arrayItems[0].RT);
		float tempDistance = 0.0f;
		int index = 0;

		for (int i = 1; i < _arrayItems.Count; ++i)
		{
			tempDistance = GetDistanceFromItemToCenter(_arrayItems[i].RT);

			if(tempDistance < currentDistance)
			{
				currentDistance = tempDistance;
				index = i;	
			}
		}
		
		return index;
	}
 
	private IEnumerator SnapToItemCoroutine(int itemIndex)
	{
		ManagerSounds.PlayEffect("fx_itemscroll");
		itemIndex = Mathf.Clamp(itemIndex, 1, _arrayItems.Count - 2);
		
		_isSnapping = true;
		UI_ScrollItems.velocity = Vector2.zero;
        
		float targetXPosition = itemIndex * (_itemWidth + _spacing) + _padding - _scrollWidth / 2 + _itemWidth / 2;
        
		// t rises by deltaTime * 2, so the snap lasts about half a second. Lerp starts from the
		// current position each frame, giving an easing curve that lands exactly on the target
		// when t reaches 1.
		float t = 0;
		while (t < 1) 
		{
			t += Time.deltaTime * _snapSpeed;
			Vector2 targetPosition = TR_Content.anchoredPosition;
			targetPosition.x = Mathf.Lerp(targetPosition.x, -targetXPosition, t);
			TR_Content.anchoredPosition = targetPosition;
			
			yield return null;
		}

		_isSnapped = true;
		_isSnapping = false;
		
		if(OnItemSnapped != null)
			OnItemSnapped();
	}
}
