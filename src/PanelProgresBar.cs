/*
 * Sizes a main and an optional extra progress fill as fractions of a total, and places divider
 * lines every SplitAmount. The dividers are cloned from the first list entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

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

	/// <summary>
	/// Once the template has been cloned, the list holds more than one entry, so later calls return
	/// early and keep the first layout. Example: total 100, SplitAmount 20 and width 500 give 5
	/// lines at x = 100 to 500.
	/// </summary>
	public void CreateLines(float total)
	{
		if (1 < this.arrayLines.Count)
		{
			return;
		}
		this.lineCount = (int)(total / ManagerGame.Instance.GameStats.SplitAmount);
		float lineSpacing = ManagerGame.Instance.GameStats.SplitAmount / total;
		lineSpacing *= this.totalWidth;
		RectTransform firstLine = this.arrayLines[0];
		RectTransform line = firstLine;
		for (int i = 0; i < this.lineCount; i++)
		{
			// The first pass reuses the template itself. Later passes clone it under
			// Container_Lines.
			if (0 < i)
			{
				line = UnityEngine.Object.Instantiate<RectTransform>(firstLine, this.Container_Lines);
				this.arrayLines.Add(line);
			}
			line.anchoredPosition = new Vector2(lineSpacing * (i + 1), 0f);
			line.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The argument is already a fraction of the full width, not a value to be divided by a total.
	/// </summary>
	public void SetProgressValue(float scaleX)
	{
		this.Progress_Main.sizeDelta = new Vector2(this.totalWidth * scaleX, this.Progress_Main.sizeDelta.y);
	}

	public void SetProgress(float progressMain, float progressExtra, float total)
	{
		float mainRate = progressMain / total;
		float tipRate = this.tipWidth / this.totalWidth;
		float extraRate = progressExtra / total;
		this.CreateLines(total);
		// When there is no extra progress, the extra fill collapses to width 0. Either way the
		// extra fill is optional and is skipped when it is null.
		if (progressExtra == 0f)
		{
			this.Progress_Main.sizeDelta = new Vector2(this.totalWidth * mainRate, this.Progress_Main.sizeDelta.y);
			if (this.Progress_Extra != null)
			{
				this.Progress_Extra.sizeDelta = new Vector2(0f, this.Progress_Extra.sizeDelta.y);
			}
		}
		else
		{
			this.Progress_Main.sizeDelta = new Vector2(this.totalWidth * mainRate, this.Progress_Main.sizeDelta.y);
			if (this.Progress_Extra != null)
			{
				this.Progress_Extra.sizeDelta = new Vector2(this.totalWidth * extraRate, this.Progress_Extra.sizeDelta.y);
			}
		}
	}
}
