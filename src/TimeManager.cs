/*
 * Static helpers for timers on the local clock: seconds left until a target, a target a given
 * number of seconds ahead, and seconds elapsed since a fixed reference date.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour {
	public static float GetRemainingTime (DateTime targetTime)
	{
		// Floors before the cast, so 2.7 s left gives 2 and 0.3 s past gives -1.
		return (int)Mathf.Floor((float)(targetTime - DateTime.Now).TotalSeconds);
	}
	
	public static DateTime GetTargetDateTime (int secFromNow)
	{
		return DateTime.Now.Add(new TimeSpan(0, 0, 0, secFromNow));
	}

	public static double GetSecSince1970 (DateTime targetTime)
	{
		return (targetTime - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	public static DateTime GetCurrentDateTime ()
	{
		return DateTime.Now;
	}
	
}
