using DG.Tweening;
using UnityEngine;

/// <summary>
/// Fades the CanvasGroup on the same object. FadeIn turns the object on first; FadeOut turns it
/// off when the fade ends.
/// </summary>
public class FadeAnimator : MonoBehaviour
{
	public float fadeTime = 0.3f;
	public FadeState fadeState;

	private CanvasGroup _canvasGroup;

	private CanvasGroup Group
	{
		get
		{
			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			return _canvasGroup;
		}
	}

	public void SetAlpha(float alpha)
	{
		Group.DOKill(false);
		Group.alpha = alpha;
		fadeState = FadeState.IDLE;
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		Group.DOKill(false);
		Group.blocksRaycasts = true;
		fadeState = FadeState.FADE_IN;
		Group.DOFade(1f, fadeTime).OnComplete(() => {
			fadeState = FadeState.IDLE;
		});
	}

	public void FadeOut()
	{
		Group.DOKill(false);
		Group.blocksRaycasts = false;
		fadeState = FadeState.FADE_OUT;
		Group.DOFade(0f, fadeTime).OnComplete(() => {
			fadeState = FadeState.IDLE;
			gameObject.SetActive(false);
		});
	}
}
