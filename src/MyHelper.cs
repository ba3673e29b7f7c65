/*
 * Static helpers for angle constants, angle clamping, forced garbage collection, minutes:seconds
 * text, empty log hooks and random picks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class MyHelper 
{
	public static float Pi2 = 2 * Mathf.PI;
	public static float Pi20 = 20 * Mathf.PI;
	public static float Pi4 = 4 * Mathf.PI;
	public static float PiHalf = Mathf.PI/2;
	public static float PiQuater = Mathf.PI/4;
	
	public static float ClampAngle(float angle, float min, float max)
	{
		// Only angles outside 90..270 are moved into -180..180, along with any min or max above
		// 180. For example, angle 350 with min 0 and max 30 becomes -10 and is clamped to 0.
		if(angle < 90 || angle > 270)
		{
			if(angle > 180)
			{
				angle -= 360;
			}
			else if(angle < -180)
			{
				angle += 360;
			}
			
			if(max > 180)
			{
				max -= 360;
			}
			
			if(min > 180)
			{
				min -= 360;
			}
		}
		
		angle = Mathf.Clamp(angle, min, max);
		return angle;
	}
	
	public static void GarbageCollect()
	{
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	public static string getTimeStringMinSec(float time)
	{
		// 125.7 seconds gives min 2 and sec 5, formatted as "2:05".
		int min = Mathf.FloorToInt(time/60);
		int sec = Mathf.FloorToInt(time - min*60);
		return string.Format("{0:0}:{1:00}", min, sec);
	}
	
	// Logging
	
	public static void Log(string message)
	{
	}
	
	public static void LogError(string message)
	{
	}
	
	public static void LogWarning(string message)
	{
	}

	public static int RandomWithoutOld(int min, int max, int old)
	{
		int res;
		// Needs at least one value in [min, max) other than old, or the loop never ends.
		do
		{
			res = UnityEngine.Random.Range(min, max);
		}while(res == old);
		
		return res;
	}
	
	public static void RandomShuffleList<T>(List<T> list)
	{
		// Fisher–Yates shuffle: going from the end, each position swaps with a random index at or
		// below it.
		for(int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
