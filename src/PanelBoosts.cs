using UnityEngine;

/// <summary>
/// In-game boost bar (the BoostView tiles under it, and the pause button). While a run is in play
/// and not paused it ticks the boost timers and shows them on its tiles. Blocked, its tiles take
/// no taps.
/// </summary>
public class PanelBoosts : MonoBehaviour
{
	public CanvasGroup CG_Main;
	public BoostView[] arrayBoostViews;

	private bool _isGame;
	private bool _paused;
	private bool _blocked;

	public void Activate()
	{
		gameObject.SetActive(true);
		_paused = false;
	}

	public void IsGame(bool isGame = true)
	{
		_isGame = isGame;
	}

	public void Block(bool block = true)
	{
		_blocked = block;
		CG_Main.interactable = !block;
		CG_Main.blocksRaycasts = !block;
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Continue()
	{
		_paused = false;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
		if (_isGame && !_paused && SceneGame.gameState == GameState.GAME)
		{
			ManagerGame.Instance.Player.EnterFrame();
			for (int i = 0; i < arrayBoostViews.Length; i++)
			{
				arrayBoostViews[i].UpdateTimerAndDots();
				arrayBoostViews[i].UpdateFreePaidControls();
			}
		}
	}

	/// <summary>
	/// Opens the boosts panel over the game, which pauses play.
	/// </summary>
	public void Trigger_ButtonClick_Open()
	{
		if (_blocked || SceneGame.gameState != GameState.GAME)
		{
			return;
		}
		SceneGame.Instance.CreatePanelBoosts(false);
		ManagerSounds.PlayEffect("fx_buttonclick");
	}
}
