using UnityEngine;

using CalbeVio.Singleton;
using CalbeVio.Target;

namespace CalbeVio.ExpansionFiles
{
	using Logging = CalbeVio.Logging.Logging;

	/// <summary>
	/// On Google Play the game's scenes come in an expansion file that the store may deliver later;
	/// it is downloaded, after the licence check, when it is not on the device. Once it is there
	/// (and off Google Play, where there is none), the next scene is loaded; when it cannot be had,
	/// the error is reported and the game goes no further. DoWorkInOnGUI runs on every OnGUI pass.
	/// </summary>
	public class ExpansionFilesHandler : Singleton<ExpansionFilesHandler>
	{
		private enum State
		{
			Checking,
			Fetching,
			Done,
			Failed,
		}

		protected ExpansionFilesSettings Settings;

		private State CurrentState = State.Checking;

		public void RegisterSettings(ExpansionFilesSettings settings)
		{
			if (Logging.IsDebugging) Logging.Info(this, "RegisterSettings");

			Settings = settings;
		}

		public void DoWorkInOnGUI()
		{
			if (CurrentState != State.Checking)
			{
				return;
			}
			if (!BuildTarget.IsAndroidGooglePlay() || GooglePlayDownloader.GetMainOBBPath() != null)
			{
				CurrentState = State.Done;
				Application.LoadLevel(Settings.NextScene);
				return;
			}
			CurrentState = State.Fetching;
			GooglePlayDownloader.FetchOBB(Settings.GooglePlayLicenseKey, OnFetched);
		}

		private void OnFetched(bool success)
		{
			if (Logging.IsDebugging) Logging.Log(this, "OnFetched: " + success);

			if (success)
			{
				CurrentState = State.Checking;
				return;
			}
			CurrentState = State.Failed;
			Settings.InvokeError();
		}
	}
}
