/*
 * Shows the banner, fades and scales it in over 0.3 s, holds it for showTime, then fades it out
 * over 0.3 s and deactivates it. With the default showTime of 1.5 the whole banner lasts 2.1 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "LEVEL n" banner shown for a moment when a level is completed in play.
/// </summary>
public class PanelLevelUp : MonoBehaviour
{
	public CanvasGroup CG_Main;
	public Text Text_Level;
	public float showTime = 1.5f;

	private Sequence _sequence;

	public void Activate(int level)
	{
		if (_sequence != null)
		{
			// Kill(false) stops the old banner without running its end callback, so a new call
			// restarts the banner from the beginning.
			_sequence.Kill(false);
		}

		gameObject.SetActive(true);
		Text_Level.text = "LEVEL " + level;

		CG_Main.alpha = 0;
		transform.localScale = Vector3.one * 0.5f;

		_sequence = DOTween.Sequence();
		_sequence.Insert(0, CG_Main.DOFade(1f, 0.3f));
		_sequence.Insert(0, transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
		_sequence.AppendInterval(showTime);
		_sequence.Append(CG_Main.DOFade(0f, 0.3f));
		// Clearing the field lets the next Activate know that nothing is running.
		_sequence.AppendCallback(() => {
			_sequence = null;
			gameObject.SetActive(false);
		});
	}
}
