using DG.Tweening;
using UnityEngine;

/// <summary>
/// Upgrade-tutorial hint: a pulsing pointer over the button to press. Variant 1 is the optional
/// hint, variant 2 the mandatory one (SceneFinish, PanelChars1); ActivateSecond shows the hint
/// toward the wands and spells buttons.
/// </summary>
public class ForceToUpgrade : MonoBehaviour
{
	public CanvasGroup CG_Main;
	public Transform TR_Pointer;
	public GameObject GO_Type1;
	public GameObject GO_Type2;

	public void Activate(int type)
	{
		GO_Type1.SetActive(type == 1);
		GO_Type2.SetActive(type == 2);
		Show();
	}

	public void ActivateSecond()
	{
		Show();
	}

	private void Show()
	{
		gameObject.SetActive(true);

		CG_Main.DOKill(false);
		CG_Main.alpha = 0;
		CG_Main.DOFade(1f, 0.3f);

		TR_Pointer.DOKill(false);
		TR_Pointer.localScale = Vector3.one;
		TR_Pointer.DOScale(1.15f, 0.4f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
	}

	public void HideAnim()
	{
		CG_Main.DOKill(false);
		CG_Main.DOFade(0f, 0.3f).OnComplete(() => {
			Hide();
		});
	}

	public void Hide()
	{
		CG_Main.DOKill(false);
		TR_Pointer.DOKill(false);
		gameObject.SetActive(false);
	}
}
