using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The door transition: two doors slide together over the screen and apart again. Screens are
/// swapped while the doors are shut (callers wait ClosingTime). ButtonAds and ManagerAds use it in
/// the game scene too, so it lives on the persistent Manager object.
/// </summary>
public class DoorsMenu : MonoBehaviour
{
	private static DoorsMenu _instance;
	public static DoorsMenu Instance { get { return _instance; } }

	public Canvas canvas;
	public GameObject GO_Content;
	public RectTransform RT_DoorLeft;
	public RectTransform RT_DoorRight;

	public float ClosingTime = 0.35f;
	// Time the doors stay shut in CloseOpen before they open again.
	public float closedTime = 0.1f;
	// Distance each door slides away from the middle when open.
	public float openOffset = 800f;

	public int sortingOrderDefault = 40;
	// Above the upper bar and the tab bar.
	public int sortingOrderOnTop = 60;

	public DoorState doorState;

	private Sequence _sequence;

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
	}

	/// <summary>
	/// sortingOrder puts the doors above other canvases, e.g. 62 over the ads button.
	/// </summary>
	public void Close(bool anim, int sortingOrder)
	{
		KillSequence();
		canvas.sortingOrder = sortingOrder;
		GO_Content.SetActive(true);
		doorState = DoorState.ACTION;
		MoveDoors(0, anim, () => {
			doorState = DoorState.CLOSED;
		});
	}

	/// <summary>
	/// afterAd is passed by ManagerAds when the doors open after a video; it changes nothing here.
	/// resetOrder puts the canvas back to its default order once the doors are open.
	/// </summary>
	public void Open(bool anim = true, bool afterAd = false, bool resetOrder = true)
	{
		KillSequence();
		doorState = DoorState.ACTION;
		MoveDoors(openOffset, anim, () => {
			doorState = DoorState.OPENED;
			GO_Content.SetActive(false);
			if (resetOrder)
			{
				canvas.sortingOrder = sortingOrderDefault;
			}
		});
	}

	public void CloseOpen()
	{
		CloseOpen(false);
	}

	/// <summary>
	/// Closes, then opens after ClosingTime plus a short pause.
	/// </summary>
	public void CloseOpen(bool onTop)
	{
		Close(true, onTop ? sortingOrderOnTop : sortingOrderDefault);

		_sequence = DOTween.Sequence();
		_sequence.AppendInterval(ClosingTime + closedTime);
		_sequence.AppendCallback(() => {
			_sequence = null;
			Open();
		});
	}

	private void MoveDoors(float offset, bool anim, Action onDone)
	{
		RT_DoorLeft.DOKill(false);
		RT_DoorRight.DOKill(false);

		if (anim)
		{
			RT_DoorLeft.DOAnchorPos(new Vector2(-offset, 0), ClosingTime).SetEase(Ease.OutSine);
			RT_DoorRight.DOAnchorPos(new Vector2(offset, 0), ClosingTime).SetEase(Ease.OutSine).OnComplete(() => {
				onDone();
			});
		}
		else
		{
			RT_DoorLeft.anchoredPosition = new Vector2(-offset, 0);
			RT_DoorRight.anchoredPosition = new Vector2(offset, 0);
			onDone();
		}
	}

	private void KillSequence()
	{
		if (_sequence != null)
		{
			_sequence.Kill(false);
			_sequence = null;
		}
	}
}
