/*
 * A test screen for localisation. Start gets the localisation settings from SpitAndRun.Helper and
 * registers a quit action for the back key. Each OnGUI button calls get with a key and format
 * arguments, which asks the localisation object for the string and logs the key and the result
 * when debugging is on.
 */
using UnityEngine;
using CalbeVio.Infrastructure;
using CalbeVio.Localisation;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;
using CalbeVio.UI;

namespace CalbeVio.Tests
{
	public class LocalisationTester : MonoBehaviour
	{
		private LocalisationSettings Settings;
		
		private void Start()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Start");
			}

			Settings = SpitAndRun.Helper.GetLocalisationSettings();
			
			if (Singleton.Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0)
			{
				Singleton.Singleton<BackKeyHandler>.Instance.PushDelegate(delegate
				{
					Application.Quit();
				});
			}
		}
		
		private void get(string key, params object[] parameters)
		{
			// The params array is forwarded to GetString unchanged, so an empty array is passed
			// when no arguments are given, as for "test2".
			string result = Settings.GetLocalisation().GetString(key, parameters);
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Get: " + key + " --> " + result);
			}
		}

		private void OnGUI()
		{
			// Test1 passes a string and an int, Test2 passes none and Test3 passes a double,
			// covering different argument shapes for GetString.
			if (GUI.Button(new Rect(10, 10, 200, 50), "Get Test1"))
			{
				get("test1", "one", 2);
			}
			
			if (GUI.Button(new Rect(10, 70, 200, 50), "Get Test2"))
			{
				get("test2");
			}
			
			if (GUI.Button(new Rect(10, 130, 200, 50), "Get Test3"))
			{
				get("test3", 90.8);
			}
			
			if (GUI.Button(new Rect(10, 250, 200, 50), "Rating scene"))
			{
				Application.LoadLevel("RatingTest");
			}
		}
	}
}
