/*
 * Derives from SceneBase and has empty Start and Update methods, so it adds no behaviour of its
 * own.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelBoostsMenu : SceneBase
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
