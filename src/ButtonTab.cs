/*
 * Shows one navigation tab. Start labels it with its scene ID in upper case. Active and Passive
 * swap between the selected and normal looks: they tween the container's scale, show or hide the
 * highlight background, and show one of two label texts.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonTab : MonoBehaviour
{
	public AppScene sceneID;

	public NotificationItem notificationItem;

	public GameObject GO_Container;

	public Image Image_SelectedBackground;

	public Image Image_Icon;

	public Text Text_Name;

	public Text Text_NameSelected;

	public float scaleValue = 1.15f;

	public float scaleTime = 0.2f;

	private void Start()
	{
		string str = this.sceneID.ToString().ToUpper();
		this.Text_Name.text = str;
		this.Text_NameSelected.text = str;
	}

	public void Active()
	{
		// The container scales to scaleValue over scaleTime, and Passive tweens it back to one.
		// Both texts hold the same string, so only the visible style changes.
		this.GO_Container.transform.DOScale(new Vector3(this.scaleValue, this.scaleValue, this.scaleValue), this.scaleTime);
		this.Image_SelectedBackground.enabled = true;
		this.Text_Name.gameObject.SetActive(false);
		this.Text_NameSelected.gameObject.SetActive(true);
	}

	public void Passive()
	{
		this.GO_Container.transform.DOScale(Vector3.one, this.scaleTime);
		this.Image_SelectedBackground.enabled = false;
		this.Text_Name.gameObject.SetActive(true);
		this.Text_NameSelected.gameObject.SetActive(false);
	}
}
