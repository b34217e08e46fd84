using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First-generation scroller (PanelChars): the cards are the children of TR_Content, in the
/// order of their data.
/// </summary>
public class ScrollItems : MonoBehaviour
{
	public Transform TR_Content;
	public List<Transform> _items;

	private void Awake()
	{
		_items = new List<Transform>();
		for (int i = 0; i < TR_Content.childCount; i++)
		{
			_items.Add(TR_Content.GetChild(i));
		}
	}
}
