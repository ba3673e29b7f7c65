using System;

using CalbeVio.Analytics;

namespace CalbeVio.ExpansionFiles
{
	using Logging = CalbeVio.Logging.Logging;

	/// <summary>
	/// The scene to load once the expansion files are there, the Google Play licence key the
	/// download is checked with, and what is reported when they cannot be had.
	/// </summary>
	public class ExpansionFilesSettings
	{
		protected bool Initialized;

		private Action<string> OnError;

		public ExpansionFilesSettings(string nextScene, string googlePlayLicenseKey, Action<string> onError, AnalyticsHandler analyticsHandler, string errorMessage)
		{
			if (Logging.IsDebugging) Logging.Info(this, "ctor");

			NextScene = nextScene;
			GooglePlayLicenseKey = googlePlayLicenseKey;
			OnError = onError;
			AnalyticsHandler = analyticsHandler;
			ErrorMessage = errorMessage;
		}

		public string NextScene { get; protected set; }
		public string GooglePlayLicenseKey { get; protected set; }
		protected AnalyticsHandler AnalyticsHandler { get; set; }
		protected string ErrorMessage { get; set; }

		public void Init()
		{
			if (!Initialized)
			{
				Initialized = true;
				GetExpansionFiles().RegisterSettings(this);
			}
		}

		public ExpansionFilesHandler GetExpansionFiles()
		{
			return ExpansionFilesHandler.Instance;
		}

		/// <summary>
		/// The error message goes to the callback, when there is one, and to analytics.
		/// </summary>
		public void InvokeError()
		{
			if (OnError != null)
			{
				OnError(ErrorMessage);
			}
			if (AnalyticsHandler != null)
			{
				AnalyticsHandler.LogEvent("expansionFiles.error", ErrorMessage, NextScene, 0);
			}
		}
	}
}
