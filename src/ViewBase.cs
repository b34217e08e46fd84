/*
 * Base for views that show or hide one content object and switch all registered buttons on or off
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewBase : MonoBehaviour
{
	public GameObject GO_Content;
	public List<Button> arrayButtons;

	protected virtual void Init() { }

	public virtual void ViewEnable()
	{
		GO_Content.SetActive(true);
	}

	public virtual void ViewDisable()
	{
		GO_Content.SetActive(false);
	}

	public void EnableButtons(bool on)
	{
		for (int i = 0; i < arrayButtons.Count; i++)
		{
			arrayButtons[i].interactable = on;
		}
	}

	public void AddButtonToList(GameObject go)
	{
		// The list is created on first use. Objects without a Button are skipped, and adding the
		// same object twice lists it twice.
		if (arrayButtons == null) arrayButtons = new List<Button>();
		if (go.GetComponent<Button>() != null)
		{
			arrayButtons.Add(go.GetComponent<Button>());
		}
	}
}
