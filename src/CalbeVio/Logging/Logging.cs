/*
 * Both methods write the caller object and the message to the Unity console; callers check
 * IsDebugging themselves.
 */
using UnityEngine;

namespace CalbeVio.Logging
{
	public static class Logging
	{
		public static bool IsDebugging = false;
		
		public static void Log(object theClass, string message)
		{
			Debug.Log(theClass + ": " + message);
		}

		public static void Info(object theClass, string message)
		{
			Debug.Log(theClass + ": " + message);
		}
	}
}
