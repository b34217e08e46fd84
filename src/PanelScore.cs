/*
 * Shows the score. Each update pops the text's scale unless the panel is inside a timed hide, and
 * then only the text changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelScore : MonoBehaviour
{
	public Text Text_Score;

	public GameObject GO_Content;

	/// <summary>
	/// Only Activate and HideForTime change this flag, so plain Show and Hide leave the pop
	/// enabled.
	/// </summary>
	private bool _isHiden;

	public void Activate()
	{
		this.Text_Score.text = "Score: " + 0;
		this.Show();
		this._isHiden = false;
	}

	public void Show()
	{
		this.GO_Content.SetActive(true);
	}

	public void Hide()
	{
		this.GO_Content.SetActive(false);
	}

	public void HideForTime(float time)
	{
		this._isHiden = true;
		this.GO_Content.SetActive(false);
		// After the given time the content reappears and the pops resume.
		ManagerTime.Instance.Delay(time, delegate
		{
			this._isHiden = false;
			this.GO_Content.SetActive(true);
		});
	}

	public void UpdateScore(int totalTowersPassed)
	{
		this.Text_Score.text = "Score: " + totalTowersPassed.ToString();
		if (this._isHiden)
		{
			return;
		}
		// Killing the running tween before a new pop keeps fast score changes from stacking their
		// scales.
		this.GO_Content.transform.DOKill(false);
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.GO_Content.transform.DOScale(1.3f, 0.2f));
		sequence.Append(this.GO_Content.transform.DOScale(1f, 0.2f));
	}
}
