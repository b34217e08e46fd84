/*
 * Sends error messages to the Unity console as error entries.
 */
using UnityEngine;

public static class ManagerMessage
{
	public static void Error(string message)
	{
		Debug.LogError(message);
	}
}
