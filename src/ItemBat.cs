/*
 * Flies a bat across the screen in an endless loop. ActivateActions picks a random path and delay,
 * DelayPlay waits, and PlayBat tweens along the path. When the tween completes, it picks a new
 * path and delay and starts the wait again. StopActions breaks the loop by stopping the wait,
 * killing the tween and deactivating the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ItemBat : MonoBehaviour
{
	public bool active;
	public float minTime;
	public float maxTime;
	public float timeValue;
	public Vector3 positionFrom;
	public Vector3 positionTo;

	private Coroutine _coroutine;

	public void ActivateActions()
	{
		// Random.Range with int arguments excludes the upper bound, so this is a 0-or-1 coin flip
		// between flying left-to-right and right-to-left. Example: a camera half width of 5 gives
		// path ends at x -6 and 12.5.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			positionFrom = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, UnityEngine.Random.Range (9.0f, 15.0f), 0);
			positionTo = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, UnityEngine.Random.Range (10.0f, 20.0f), 0);
		} else {
			positionFrom = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, UnityEngine.Random.Range (10.0f, 20.0f), 0);
			positionTo = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, UnityEngine.Random.Range (9.0f, 15.0f), 0);
		}

		this.gameObject.SetActive (true);

		transform.position = positionFrom;
		// The float Random.Range includes both bounds, so the delay can be exactly minTime or
		// maxTime.
		timeValue = UnityEngine.Random.Range (minTime, maxTime);
		_coroutine = StartCoroutine (DelayPlay(timeValue));
	}

	public void StopActions()
	{
		if (_coroutine != null) {
			StopCoroutine (_coroutine);
			_coroutine = null;
		}

		transform.DOKill (false);

		this.gameObject.SetActive (false);
	}

	private IEnumerator DelayPlay(float time)
	{
		yield return new WaitForSeconds (time);

		PlayBat ();
	}

	public void PlayBat()
	{
		transform.DOKill (false);

		this.transform.localPosition = positionFrom;
		transform.DOLocalMove (positionTo, 5.8f, false).SetEase (Ease.OutBounce).OnComplete (() => {
			timeValue = UnityEngine.Random.Range (minTime, maxTime);

			if (UnityEngine.Random.Range (0, 2) == 0) {
				positionFrom = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, UnityEngine.Random.Range (9.0f, 15.0f), 0);
				positionTo = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, UnityEngine.Random.Range (10.0f, 20.0f), 0);
			} else {
				positionFrom = new Vector3 (ManagerParams.CameraHalfWidth * 2.5f, UnityEngine.Random.Range (10.0f, 20.0f), 0);
				positionTo = new Vector3 (-ManagerParams.CameraHalfWidth * 1.2f, UnityEngine.Random.Range (9.0f, 15.0f), 0);
			}

			// The previous wait has already finished at this point. Its handle is dropped before
			// the new one is stored, so StopActions stops the current wait.
			if (_coroutine != null) {
				StopCoroutine (_coroutine);
				_coroutine = null;
			}
			_coroutine = StartCoroutine (DelayPlay(timeValue));
		});
	}
}
