using UnityEngine;

/// <summary>
/// Base of the menu screens. PanelsManager switches them by sceneID; each screen does its own
/// setup in OnEnable, so showing and hiding is only the active flag.
/// </summary>
public class SceneBase : MonoBehaviour
{
	public AppScene sceneID;

	public virtual void Activate()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
