using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Boot screen that starts the music and loads the main menu scene.
/// </summary>
public class MainLoader : MonoBehaviour
{
	public Text Text_Percent;

	private void Start()
	{
		ManagerSounds.PlayBackground("music", 0f, 0f);
		base.StartCoroutine(this.LoadYourAsyncScene());
	}

	private IEnumerator LoadYourAsyncScene()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");
		// Progress is read once before the wait, so the text shows only the starting percentage.
		int scaledPerc = (int)(async.progress * 100f);
		this.Text_Percent.text = scaledPerc + "%";
		async.allowSceneActivation = true;
		while (!async.isDone)
		{
			yield return null;
		}
		this.Text_Percent.text = "Loading Complete";
		yield break;
	}
}
