/*
 * Pops a revive button in and out by scaling its container with DOTween, and enables its
 * ButtonScale only once the button is fully shown. Awake starts it hidden at zero scale. A zero x
 * scale is the test Show and Hide use to choose between an animated and an instant change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonRevive : MonoBehaviour
{
	public GameObject GO_Container;
	private Sequence _sequence;

	private void Awake()
	{
		GO_Container.transform.localScale = Vector3.zero;
		this.gameObject.SetActive (false);
	}

	public void Show()
	{
		this.gameObject.SetActive (true);

		GO_Container.transform.DOKill (false);

		// If a shrink was stopped partway, the scale is nonzero, so the button snaps back to full
		// size without the 1.2 s delayed bounce.
		if (GO_Container.transform.localScale.x == 0) {
			GO_Container.transform.localScale = Vector3.zero;

			_sequence = DOTween.Sequence ();
			_sequence.Insert (1.2f, GO_Container.transform.DOScale (1, 0.4f).SetEase (Ease.OutBounce).OnComplete (() => {
				this.GetComponent<ButtonScale> ().Enable (true);
			}));
		} else {
			this.GetComponent<ButtonScale> ().Enable (true);

			GO_Container.transform.localScale = Vector3.one;
		}
	}

	public void Hide()
	{
		this.GetComponent<ButtonScale> ().Enable (false);
		// A pop-in still waiting in its delay is dropped, so it cannot show the hidden button.
		_sequence.Kill ();

		if (GO_Container.transform.localScale.x != 0) {
			GO_Container.transform.DOKill (false);

			GO_Container.transform.DOScale (0, 0.2f).SetEase (Ease.Linear).OnComplete (() => {
				this.gameObject.SetActive (false);
			});
		} else {
			this.gameObject.SetActive (false);
		}
	}
}
