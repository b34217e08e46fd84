using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar with a main and an optional extra fill plus divider lines every SplitAmount units.
/// </summary>
public class PanelProgresBar : MonoBehaviour
{
	public float totalWidth;

	public float tipWidth;

	public int lineCount;

	public RectTransform Progress_Main;

	public RectTransform Progress_Extra;

	public RectTransform Container_Lines;

	public List<RectTransform> arrayLines;

	private void Start()
	{
	}

	public void CreateLines(float total)
	{
		// Lines are built only once; any list with more than the template entry is treated as
		// already built.
		if (1 < this.arrayLines.Count)
		{
			return;
		}
		// Number of dividers is total divided by SplitAmount, truncated, e.g. 100 / 30 gives 3.
		this.lineCount = (int)((float)total / ManagerGame.Instance.GameStats.SplitAmount);
		float num = ManagerGame.Instance.GameStats.SplitAmount / total;
		num *= this.totalWidth;
		RectTransform rectTransform = this.arrayLines[0];
		RectTransform rectTransform2 = rectTransform;
		for (int i = 0; i < this.lineCount; i++)
		{
			if (0 < i)
			{
				rectTransform2 = UnityEngine.Object.Instantiate<RectTransform>(rectTransform, this.Container_Lines);
				this.arrayLines.Add(rectTransform2);
			}
			rectTransform2.anchoredPosition = new Vector2(num * (float)(i + 1), 0f);
			rectTransform2.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// scaleX is a 0..1 fraction of totalWidth.
	/// </summary>
	public void SetProgressValue(float scaleX)
	{
		this.Progress_Main.sizeDelta = new Vector2(this.totalWidth * scaleX, this.Progress_Main.sizeDelta.y);
	}

	/// <summary>
	/// Both fills are fractions of total, so total must be nonzero; Progress_Extra may be left
	/// unassigned.
	/// </summary>
	public void SetProgress(float progressMain, float progressExtra, float total)
	{
		float num = progressMain / total;
		float num2 = this.tipWidth / this.totalWidth;
		float num3 = progressExtra / total;
		this.CreateLines(total);
		if (progressExtra == 0f)
		{
			this.Progress_Main.sizeDelta = new Vector2(this.totalWidth * num, this.Progress_Main.sizeDelta.y);
			if (this.Progress_Extra != null)
			{
				this.Progress_Extra.sizeDelta = new Vector2(0f, this.Progress_Extra.sizeDelta.y);
			}
		}
		else
		{
			this.Progress_Main.sizeDelta = new Vector2(this.totalWidth * num, this.Progress_Main.sizeDelta.y);
			if (this.Progress_Extra != null)
			{
				this.Progress_Extra.sizeDelta = new Vector2(this.totalWidth * num3, this.Progress_Extra.sizeDelta.y);
			}
		}
	}
}
