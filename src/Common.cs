/*
 * Static helpers that give Unix time in whole seconds or milliseconds and measure the time elapsed
 * since a stored timestamp.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.UI;

public class Common
{
	public static Int32 TimeCurrent()
	{
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		Int32 currentTime = (Int32)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		return currentTime;
	}

	public static Int32 SecondsElapsed(Int32 t1)
	{
		Int32 dt = TimeCurrent() - t1;
		// Abs makes the result non-negative, so a timestamp in the future also counts as elapsed:
		// t1 = now + 5 gives 5.
		return Mathf.Abs(dt);
	}

	public static Double TimeCurrentMiliseconds()
	{
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		Double currentTime = (System.DateTime.UtcNow - epochStart).TotalMilliseconds;
		return currentTime;
	}

	public static Double SecondsElapsedMiliseconds(Double t1)
	{
		// Unlike SecondsElapsed there is no Abs here, so a future t1 gives a negative result.
		Double dt = TimeCurrentMiliseconds() - t1;
		return dt;
	}
}
