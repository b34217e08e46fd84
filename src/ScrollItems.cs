using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroller of the superseded hero screen (PanelChars), which is not placed in the scene: only
/// what PanelChars reads.
/// </summary>
public class ScrollItems : MonoBehaviour
{
	public List<Transform> _items;
}
