/*
 * Draws a mana bar with a shield threshold marker and divider lines. FillMana sets the maximum and
 * refills the bar. SetShieldValue places the marker at the shield cost, and Activate builds the
 * dividers from manaMax, so both need FillMana first. While active, EnterFrame must be called by
 * its owner on each frame to regenerate mana, and SubtractMana spends it. Both switch the shield
 * icons whenever mana crosses shieldCost. Widths come from mana divided by manaMax, times
 * totalWidth.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PanelPlayerMana : MonoBehaviour
{
	public RectTransform Container_Shield;

	public RectTransform ProgressLine;

	public List<RectTransform> arrayLines;

	public RectTransform Container_Lines;

	public RectTransform Progress_Shield;

	public RectTransform RT_Shield;

	public UnityEngine.UI.Image Icon_Shield_Passive;

	public UnityEngine.UI.Image Icon_Shield_Active;

	public Transform TR_Icon_Glow;

	public GameObject GO_Icon_Mana;

	public GameObject GO_Icon_Mana_Boost;

	public UnityEngine.UI.Image IMG_Icon_Mana_Boost;

	/// <summary>
	/// This is the bar's full width in UI units, used to turn a mana fraction into a pixel width.
	/// </summary>
	public float totalWidth;

	public float tipWidth;

	public int lineCount;

	public float manaMax;

	public float manaValue;
	
	public float shieldCost;

	public float fillRate;

	public float fillRateAdditional;

	public bool active;

	public void Activate()
	{
		this.active = true;
		this.Icon_Shield_Passive.color = new Color(1f, 1f, 1f, 0.5f);
		this.CreateLines();
	}

	public void CreateLines()
	{
		// The first list entry is the template for the dividers. Its width is turned into mana
		// units plus a 20% margin. A 4-unit line on a 400-unit bar with manaMax 100 gives
		// 4/400*100*1.2 = 1.2 mana.
		RectTransform firstLine = this.arrayLines[0];
		float lineWidth = firstLine.sizeDelta.x;
		lineWidth /= this.totalWidth;
		lineWidth *= this.manaMax;
		lineWidth *= 1.2f;
		// Example with manaMax 100 and SplitAmount 25: 4 lines and remain 0, which is no more than
		// 1.2, so 3 lines are drawn. With manaMax 110, remain is 10 and all 4 are kept. Remain
		// uses SplitAmount truncated to an int.
		this.lineCount = (int)(this.manaMax / ManagerGame.Instance.GameStats.SplitAmount);
		float splitRate = ManagerGame.Instance.GameStats.SplitAmount / this.manaMax;
		float remain = this.manaMax - (int)ManagerGame.Instance.GameStats.SplitAmount * this.lineCount;
		if (remain <= lineWidth)
		{
			this.lineCount--;
		}
		// Every divider is hidden first, so lines left over from an earlier, longer count stay
		// hidden.
		for (int i = 0; i < this.arrayLines.Count; i++)
		{
			this.arrayLines[i].gameObject.SetActive(false);
		}
		float lineSpacing = splitRate * this.totalWidth;
		RectTransform line = firstLine;
		// Calling this again reuses the copies made before and clones only the lines still missing.
		for (int j = 0; j < this.lineCount; j++)
		{
			if (j < this.arrayLines.Count)
			{
				line = this.arrayLines[j];
			}
			else
			{
				line = UnityEngine.Object.Instantiate<RectTransform>(firstLine, this.Container_Lines);
				this.arrayLines.Add(line);
			}
			// Lines sit at multiples of the spacing. 25/100*400 gives x = 100, 200, 300.
			line.anchoredPosition = new Vector2(lineSpacing * (j + 1), 0f);
			line.gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		this.active = false;
	}

	/// <summary>
	/// A cost of 30 out of 100 on a 400-unit bar puts the marker at x = 120 and makes the shield
	/// fill 120 wide.
	/// </summary>
	public void SetShieldValue(float shieldCost)
	{
		this.shieldCost = shieldCost;
		float rate = shieldCost / this.manaMax;
		this.RT_Shield.anchoredPosition = new Vector2(this.totalWidth * rate, 0f);
		this.Progress_Shield.sizeDelta = new Vector2(this.totalWidth * rate, this.Progress_Shield.sizeDelta.y);
	}

	/// <summary>
	/// The given amount becomes both the maximum and the current value, so the bar is full and the
	/// shield shows as active. Killing the shield tween and resetting the scale stops a pop that is
	/// still playing.
	/// </summary>
	public void FillMana(float mana, float fillRate)
	{
		this.manaMax = mana;
		this.manaValue = mana;
		this.fillRate = fillRate;
		float rate = this.manaValue / this.manaMax;
		this.ProgressLine.sizeDelta = new Vector2(this.totalWidth * rate, this.ProgressLine.sizeDelta.y);
		this.Icon_Shield_Passive.gameObject.SetActive(false);
		this.Icon_Shield_Active.gameObject.SetActive(true);
		this.Container_Shield.DOKill(false);
		this.Container_Shield.localScale = Vector3.one;
	}

	/// <summary>
	/// The extra rate is a fraction of manaMax per second (see EnterFrame). A positive rate shows
	/// the boost icon with an endless alpha pulse. Zero or below brings back the normal icon and
	/// kills the pulse.
	/// </summary>
	public void SetFillRate(float fillRate)
	{
		this.fillRateAdditional = fillRate;
		if (0f < this.fillRateAdditional)
		{
			this.GO_Icon_Mana.SetActive(false);
			this.GO_Icon_Mana_Boost.SetActive(true);
			this.IMG_Icon_Mana_Boost.DOKill(false);
			this.IMG_Icon_Mana_Boost.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
			return;
		}
		this.GO_Icon_Mana.SetActive(true);
		this.GO_Icon_Mana_Boost.SetActive(false);
		this.IMG_Icon_Mana_Boost.DOKill(false);
	}

	/// <summary>
	/// Returns false and changes nothing when mana is short. Spending exactly the stored amount is
	/// allowed.
	/// </summary>
	public bool SubtractMana(float mana)
	{
		if (this.manaValue < mana)
		{
			return false;
		}
		this.manaValue -= mana;
		float rate = this.manaValue / this.manaMax;
		this.ProgressLine.sizeDelta = new Vector2(this.totalWidth * rate, this.ProgressLine.sizeDelta.y);
		if (this.manaValue < this.shieldCost)
		{
			// The activeSelf check swaps the icons only when the state changes, not on every call.
			if (this.Progress_Shield.gameObject.activeSelf)
			{
				this.Icon_Shield_Passive.gameObject.SetActive(true);
				this.Icon_Shield_Active.gameObject.SetActive(false);
				this.Progress_Shield.gameObject.SetActive(false);
			}
		}
		else if (!this.Progress_Shield.gameObject.activeSelf)
		{
			this.Progress_Shield.gameObject.SetActive(true);
			this.Icon_Shield_Passive.gameObject.SetActive(false);
			this.Icon_Shield_Active.gameObject.SetActive(true);
		}
		return true;
	}

	/// <summary>
	/// Kill and reset first, so repeated hits do not stack scales. The pop grows to 2.1 over 0.11
	/// s, then shrinks back over 0.09 s.
	/// </summary>
	public void AnimateShield()
	{
		this.Container_Shield.DOKill(false);
		this.Container_Shield.localScale = Vector3.one;
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.Container_Shield.DOScale(2.1f, 0.11f).SetEase(Ease.OutSine));
		sequence.Append(this.Container_Shield.DOScale(1f, 0.09f).SetEase(Ease.InSine));
	}

	public void EnterFrame()
	{
		if (!this.active)
		{
			return;
		}
		// Regeneration is the flat fillRate plus a share of manaMax. With fillRate 5, an extra
		// rate of 0.1, manaMax 100 and dt 0.02, mana gains 0.1 + 0.2 = 0.3 and is then capped at
		// manaMax.
		this.manaValue += this.fillRate * Time.deltaTime;
		this.manaValue += this.fillRateAdditional * this.manaMax * Time.deltaTime;
		if (this.manaMax < this.manaValue)
		{
			this.manaValue = this.manaMax;
		}
		if (this.manaValue < this.shieldCost)
		{
			if (this.Progress_Shield.gameObject.activeSelf)
			{
				this.Icon_Shield_Passive.gameObject.SetActive(true);
				this.Icon_Shield_Active.gameObject.SetActive(false);
				this.Progress_Shield.gameObject.SetActive(false);
			}
		}
		else if (!this.Progress_Shield.gameObject.activeSelf)
		{
			this.Progress_Shield.gameObject.SetActive(true);
			this.Icon_Shield_Passive.gameObject.SetActive(false);
			this.Icon_Shield_Active.gameObject.SetActive(true);
		}
		float rate = this.manaValue / this.manaMax;
		this.ProgressLine.sizeDelta = new Vector2(this.totalWidth * rate, this.ProgressLine.sizeDelta.y);
	}
}
