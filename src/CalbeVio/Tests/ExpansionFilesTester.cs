/*
 * Drives the expansion-files flow. Start gets settings from SpitAndRun.Helper, passing the name of
 * the scene to load next and an error callback that logs only when debugging, and registers a quit
 * action for the back key. After that, every OnGUI pass calls DoWorkInOnGUI, so that object does
 * its work inside Unity's GUI pass.
 */
using UnityEngine;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;
using CalbeVio.UI;

namespace CalbeVio.Tests
{
	public class ExpansionFilesTester : MonoBehaviour
	{
		private const string NEXT_SCENE = "BillingTest";

		private CalbeVio.ExpansionFiles.ExpansionFilesSettings Settings;
		
		private void Start()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Start");
			}

			Settings = SpitAndRun.Helper.GetExpansionFilesSettings(NEXT_SCENE,
				delegate(string obj)
				{
					if (Logging.Logging.IsDebugging)
					{
						Logging.Logging.Log(this, "Error: " + obj);
					}
				});
			
			if (Singleton.Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0)
			{
				Singleton.Singleton<BackKeyHandler>.Instance.PushDelegate(delegate
				{
					Application.Quit();
				});
			}
		}
		
		private void doWork()
		{
			// Settings is assigned in Start, and this call runs on each OnGUI pass, which can
			// happen several times per frame.
			Settings.GetExpansionFiles().DoWorkInOnGUI();
		}
		
		private void OnGUI()
		{
			doWork();
		}
	}
}
