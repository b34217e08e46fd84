/*
 * Popup view that fades a dark background and scales an inner panel in or out, either at once or
 * over a 0.1-second DOTween sequence. popUpState guards against repeat calls. Buttons become
 * interactive only once the popup has fully opened, and they are switched off before it closes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopUpBase : ViewBase
{
	public POPUP_STATE popUpState;
	public GameObject GO_Inner;
	public Image Image_Background;
	public float backOpacity = 0.6f;

	void Awake()
	{
		// Init disables the view, so every popup starts PASSIVE with a clear background and a
		// zero-scale panel.
		Init();
	}

	protected override void Init()
	{
		ViewDisable();
	}


	public virtual void Activate(bool animation = false)
	{
		if (popUpState == POPUP_STATE.ACTIVE) return;
		ViewEnable();

		if (animation)
		{
			// IN_PROCESS lasts until the sequence completes. The early return rejects only ACTIVE,
			// so a second animated call during this time starts another sequence.
			popUpState = POPUP_STATE.IN_PROCESS;
			Image_Background.color = new Color(0, 0, 0, 0);
			GO_Inner.transform.localScale = new Vector3(0, 0, 0);
			Sequence s = DOTween.Sequence();
			s.Insert(0, Image_Background.DOFade(backOpacity, 0.1f));
			s.Insert(0, GO_Inner.transform.DOScale(1, 0.1f));
			s.OnComplete(delegate ()
			{
				EnableButtons(true);
				popUpState = POPUP_STATE.ACTIVE;
			});
		}
		else
		{
			Image_Background.color = new Color(0, 0, 0, backOpacity);
			GO_Inner.transform.localScale = new Vector3(1, 1, 1);
			EnableButtons(true);
			popUpState = POPUP_STATE.ACTIVE;
		}
	}

	public virtual void Hide(bool animation = false)
	{
		// Hide runs from ACTIVE or IN_PROCESS. Buttons are switched off first, so nothing can be
		// clicked while the popup fades out.
		if (popUpState == POPUP_STATE.PASSIVE) return;
		EnableButtons(false);

		if (animation)
		{
			Sequence s = DOTween.Sequence();
			s.Insert(0, Image_Background.DOFade(0, 0.1f));
			s.Insert(0, GO_Inner.transform.DOScale(0, 0.1f));
			s.OnComplete(delegate {
				EnableButtons(false);
				ViewDisable();
			});
		}
		else
		{
			EnableButtons(false);
			ViewDisable();
		}
	}

	public void Trigger_ButtonClose(bool bl)
	{
		Hide(bl);
	}

	public override void ViewEnable()
	{
		base.ViewEnable();
	}

	public override void ViewDisable()
	{
		base.ViewDisable();
		// Resetting here means each hide path ends PASSIVE with the visuals zeroed, ready for the
		// next animated Activate.
		popUpState = POPUP_STATE.PASSIVE;
		Image_Background.color = new Color(0, 0, 0, 0);
		GO_Inner.transform.localScale = new Vector3(0, 0, 0);
	}
}
