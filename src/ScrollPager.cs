using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page dots under a scroller: one dot per item. The dot of the item in the centre is enlarged,
/// the dot of the selected item has its own sprite.
/// </summary>
public class ScrollPager : MonoBehaviour
{
	public Image prefabDot;
	public Transform TR_Container;

	public Sprite spriteNormal;
	public Sprite spriteSelected;
	public float scaleCenter = 1.4f;

	private List<Image> _arrayDots = new List<Image>();
	private int _centerIndex = -1;
	private int _selectedIndex = -1;

	public void Init(int count)
	{
		for (int i = 0; i < _arrayDots.Count; i++)
		{
			Destroy(_arrayDots[i].gameObject);
		}
		_arrayDots.Clear();

		for (int i = 0; i < count; i++)
		{
			Image dot = Instantiate(prefabDot, TR_Container);
			dot.gameObject.SetActive(true);
			dot.sprite = spriteNormal;
			dot.transform.localScale = Vector3.one;
			_arrayDots.Add(dot);
		}

		_centerIndex = -1;
		_selectedIndex = -1;
	}

	public void UpdateSelection(int centerIndex)
	{
		if (centerIndex == _centerIndex)
		{
			return;
		}
		_centerIndex = centerIndex;

		for (int i = 0; i < _arrayDots.Count; i++)
		{
			_arrayDots[i].transform.localScale = Vector3.one * (i == _centerIndex ? scaleCenter : 1f);
		}
	}

	public void SelectPage(int selectedIndex)
	{
		_selectedIndex = selectedIndex;

		for (int i = 0; i < _arrayDots.Count; i++)
		{
			_arrayDots[i].sprite = i == _selectedIndex ? spriteSelected : spriteNormal;
		}
	}
}
