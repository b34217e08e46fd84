using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen cover for scene changes. It lives on the persistent Manager object, so it stays
/// shut across a load and the new scene opens it (SceneGame.Start). When the game scene runs
/// without it (started on its own), Instance is null.
/// </summary>
public class DoorsGlobal : MonoBehaviour
{
	private static DoorsGlobal _instance;
	public static DoorsGlobal Instance { get { return _instance; } }

	public CanvasGroup CG_Doors;
	public float fadeTime = 0.4f;

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
	}

	public void Open()
	{
		CG_Doors.DOKill(false);
		CG_Doors.blocksRaycasts = false;
		CG_Doors.DOFade(0f, fadeTime).OnComplete(() => {
			CG_Doors.gameObject.SetActive(false);
		});
	}

	public void CloseDoorsLoadMenu()
	{
		Close(() => {
			SceneManager.LoadScene("MainMenu");
			// The menu does not open these doors itself.
			Open();
		});
	}

	public void CloseDoorsLoadGame()
	{
		Close(() => {
			ManagerApp.currentSceneID = AppScene.GAME;
			SceneManager.LoadScene("Game");
		});
	}

	void Close(TweenCallback onClosed)
	{
		CG_Doors.DOKill(false);
		CG_Doors.gameObject.SetActive(true);
		CG_Doors.blocksRaycasts = true;
		CG_Doors.DOFade(1f, fadeTime).OnComplete(onClosed);
	}
}
