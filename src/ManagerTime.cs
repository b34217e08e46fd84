using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls a callback after a delay on the game clock. The returned coroutine can be cancelled
/// with StopCoroutine on this instance.
/// </summary>
public class ManagerTime : MonoBehaviour
{
	// INSTANCE MODULE
	private static ManagerTime _instance = null;
	public static ManagerTime Instance { get { return _instance; } }

	// MONO MODULE
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	public Coroutine Delay(float seconds, Action callback)
	{
		return StartCoroutine(DelayCoroutine(seconds, callback));
	}

	IEnumerator DelayCoroutine(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback();
	}
}
