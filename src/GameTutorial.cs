/*
 * Runs the tap-and-hold tutorial overlay. Activate shows the panel, fades in the hold message,
 * then pulses it, and fades in the finger. HideFinger and ActivateFinger toggle the finger,
 * guarded by _fingerOn so repeat calls do nothing. Finish fades both out and shows the good-job
 * message for about two seconds. It then deactivates the object and invokes CallBack.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameTutorial : MonoBehaviour {

	public CanvasGroup CG_Main;

	public Animator Anim_FingerContent;
	public CanvasGroup CG_FingerContent;
	public CanvasGroup Message_TAPHOLD;
	public CanvasGroup Message_GoodJob;

	public GameObject GO_Text2;

	public System.Action CallBack;

	void Awake() {
		// Text2 is hidden only when CyroviaVersion is set.
		if(ManagerParams.CyroviaVersion) {
			GO_Text2.SetActive(false);
		} else {
			GO_Text2.SetActive(true);
		}
	}
	

	/// <summary>
	/// True while the finger is shown or fading in; both finger methods check it so a repeat call
	/// does not restart the fade.
	/// </summary>
	bool _fingerOn = false;
	/// <summary>
	/// Only assigned once the first fade-in completes.
	/// </summary>
	Sequence _sequenceTAPHOLD;

	public void Activate() {
		// Reset so ActivateFinger always fades the finger in on each activation.
		_fingerOn = false;
		gameObject.SetActive(true);
		CG_Main.alpha = 1;

		ActivateText();
		ActivateFinger();
	}

	public void ActivateText() {
		// Kills running tweens and the pulse first so a second activation does not stack fades on
		// the message.
		Message_TAPHOLD.DOKill();
		_sequenceTAPHOLD.Kill();
		Message_TAPHOLD.alpha = 0;
		Message_TAPHOLD.gameObject.SetActive(true);
		Message_TAPHOLD.DOFade(0.8f, 0.1f).OnComplete(() => {
			// After the first fade-in the message pulses between 0.6 and 0.8 alpha until the next
			// activation or the finish kills it.
			_sequenceTAPHOLD = DOTween.Sequence();
			_sequenceTAPHOLD.Append(Message_TAPHOLD.DOFade(0.6f, 1f));
			_sequenceTAPHOLD.Append(Message_TAPHOLD.DOFade(0.8f, 1f));
			_sequenceTAPHOLD.SetLoops(-1);
		});
	}

	public void ActivateFinger() {
		if(_fingerOn == false) {
			_fingerOn = true;
			CG_FingerContent.DOKill();
			CG_FingerContent.alpha = 0;
			CG_FingerContent.gameObject.SetActive(true);
			CG_FingerContent.DOFade(1, 0.1f);
		}
	}

	public void HideFinger() {
		if(_fingerOn == true) {
			_fingerOn = false;
			CG_FingerContent.DOKill();
			// Kept active during the fade-out; the completion handler hides it.
			CG_FingerContent.gameObject.SetActive(true);
			CG_FingerContent.DOFade(0, 0.1f).OnComplete(() => {
				CG_FingerContent.gameObject.SetActive(false);
			});
		}
	}

	public void Finish() {
		CG_FingerContent.DOKill();
		CG_FingerContent.DOFade(0, 0.2f).OnComplete(() => {
			CG_FingerContent.gameObject.SetActive(false);
		});

		// The looping pulse is killed first, or it would keep driving the message alpha against
		// the fade-out.
		_sequenceTAPHOLD.Kill();
		Message_TAPHOLD.DOFade(0, 0.2f).OnComplete(() => {
			Message_TAPHOLD.gameObject.SetActive(false);

			Message_GoodJob.gameObject.SetActive(true);
			Message_GoodJob.alpha = 0;
			Sequence sequence = DOTween.Sequence();
			
			sequence.Append(Message_GoodJob.DOFade(1, 0.2f));
			// Shown for 0.2 s in, 1.6 s held and 0.2 s out, so the callback comes 2 s after the
			// hold message has faded.
			sequence.AppendInterval(1.6f);
			sequence.Append(Message_GoodJob.DOFade(0, 0.2f));

			sequence.OnComplete(() => {
				gameObject.SetActive(false);
				if(CallBack != null) {
					CallBack();
				}
			});
		});
	}

}
