/*
 * Shows a purchase status line. Each Open cancels the pending close of an earlier result and
 * resets the panel to full opacity, so a new state replaces the old at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Status of a store purchase. Processing stays until the result replaces it; the results close
/// by themselves.
/// </summary>
public class PanelInAppPurchaseStatus : MonoBehaviour
{
	public enum EState
	{
		Processing,
		Successful,
		Failed,
		NoConnection
	}

	public Text Text_Status;
	public CanvasGroup CG_Main;
	public float showTime = 1.5f;

	private Sequence _sequence;

	public void Open(EState state)
	{
		if (_sequence != null)
		{
			_sequence.Kill(false);
			_sequence = null;
		}

		gameObject.SetActive(true);
		CG_Main.DOKill(false);
		CG_Main.alpha = 1;

		if (state == EState.Processing)
		{
			Text_Status.text = "PROCESSING...";
			return;
		}

		if (state == EState.Successful)
		{
			Text_Status.text = "PURCHASE SUCCESSFUL!";
		}
		else if (state == EState.Failed)
		{
			Text_Status.text = "PURCHASE FAILED";
		}
		else
		{
			Text_Status.text = "NO INTERNET CONNECTION";
		}

		// A result stays for showTime, fades over 0.2 seconds, then closes; with the default 1.5,
		// the panel closes 1.7 seconds after Open.
		_sequence = DOTween.Sequence();
		_sequence.AppendInterval(showTime);
		_sequence.Append(CG_Main.DOFade(0, 0.2f));
		_sequence.AppendCallback(() => {
			// Cleared so the next Open does not kill a finished sequence.
			_sequence = null;
			Close();
		});
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
