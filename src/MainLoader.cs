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
		async.allowSceneActivation = true;
		while (!async.isDone)
		{
			// Progress is read on each frame of the wait, so the text follows the load.
			int scaledPerc = (int)(async.progress * 100f);
			this.Text_Percent.text = scaledPerc + "%";
			yield return null;
		}
		this.Text_Percent.text = "Loading Complete";
		yield break;
	}
}
