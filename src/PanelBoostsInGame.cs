using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Boosts panel opened over the game: paused during play, or from the finish screen. Its buttons
/// report to SceneGame through CallBack: "Continue", "Boost" (play on with the boosts),
/// "Replay" (pause mode) or "CloseOnFinish".
/// </summary>
public class PanelBoostsInGame : MonoBehaviour
{
	public Action<string> CallBack;

	public CanvasGroup CG_Main;
	public GameObject GO_ButtonReplay;

	private bool _isFinish;

	public void Activate(bool isFinish = false)
	{
		_isFinish = isFinish;
		gameObject.SetActive(true);
		GO_ButtonReplay.SetActive(!isFinish);

		CG_Main.DOKill(false);
		CG_Main.alpha = 0;
		CG_Main.DOFade(1f, 0.2f);

		ManagerSounds.PlayEffect("fx_popupin");
	}

	public void Trigger_ButtonClick_Close()
	{
		Hide();
		Send(_isFinish ? "CloseOnFinish" : "Continue");
	}

	public void Trigger_ButtonClick_Boost()
	{
		Hide();
		Send(_isFinish ? "CloseOnFinish" : "Boost");
	}

	public void Trigger_ButtonClick_Replay()
	{
		Hide();
		Send("Replay");
	}

	private void Hide()
	{
		gameObject.SetActive(false);
		ManagerSounds.PlayEffect("fx_popupout");
	}

	private void Send(string action)
	{
		if (CallBack != null)
		{
			CallBack(action);
		}
	}
}
