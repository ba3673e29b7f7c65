/*
 * Carries the Google Play Games options that the singleton reads at sign-in: the iOS client
 * identifier, whether automatic sign-in may be interactive, and the callback that receives the
 * automatic sign-in result. The result reaches that callback only through
 * InvokeCallbackAutoSignIn, which does nothing when no callback was given.
 */
using System;
using CalbeVio.Logging;

namespace CalbeVio.Multiplayer.GooglePlayGames
{
	// ------------------------------------------------------------------------
	// SETTINGS
	// ------------------------------------------------------------------------

	/// <summary>
	/// Holds settings required to use the Google Play Games backend for multiplayer games.
	/// </summary>
	public class GooglePlayGamesMultiplayerSettings
	{
		public GooglePlayGamesMultiplayerSettings(string iosClientId, bool autoSignInLoudly = true, Action<bool, string> callbackAutoSignIn = null)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "ctor");
			}

			this.IOSClientId = iosClientId;
			this.AutoSignInLoudly = autoSignInLoudly;
			this.CallbackAutoSignIn = callbackAutoSignIn;
		}

		public string IOSClientId { get; protected set; }

		/// <summary>
		/// The singleton passes the negation of this as the plugin's silent flag, so the default
		/// true allows an interactive sign-in.
		/// </summary>
		public bool AutoSignInLoudly { get; protected set; }

		protected Action<bool, string> CallbackAutoSignIn { get; set; }

		// ------------------------------------------------------------------------

		public void InvokeCallbackAutoSignIn(bool result, string errorMessage)
		{
			if (this.CallbackAutoSignIn != null)
			{
				CallbackAutoSignIn.Invoke(result, errorMessage);
			}
		}
	}
}
