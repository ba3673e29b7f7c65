using System;
using CalbeVio.Logging;
using CalbeVio.Multiplayer.Game;
using GooglePlayGames;
using UnityEngine;

namespace CalbeVio.Multiplayer.GooglePlayGames
{
	/// <summary>
	/// Google Play Games singleton; sign-in is attempted once, on the first RegisterSettings.
	/// </summary>
	public class GooglePlayGamesMultiplayerSingleton : MultiplayerSingletonBase<GooglePlayGamesMultiplayerSingleton>
	{
		private bool AttemptedAutoLogin;

		protected override void InitOnStart()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "InitOnStart");
			}
		}

		private void AttemptAutoLogInIfRequired()
		{
			// Guard makes the auto sign-in check run once even if settings are registered again.
			if (!AttemptedAutoLogin)
			{
				AttemptedAutoLogin = true;
				
				if (IsLoggedIn()) 
				{
					Settings.GooglePlayGamesMultiplayerSettings.InvokeCallbackAutoSignIn(true, string.Empty);
				}
				else
				{
					// The plugin's second argument is its silent flag: a loud sign-in may show UI.
					bool interactive = Settings.GooglePlayGamesMultiplayerSettings.AutoSignInLoudly;
					PlayGamesPlatform.Instance.Authenticate((obj) =>
					{
						Settings.GooglePlayGamesMultiplayerSettings.InvokeCallbackAutoSignIn(obj, string.Empty);
					}, !interactive);
				}
			}
		}
		
		// ------------------------------------------------------------------------
		// IMultiplayerSingleton
		// ------------------------------------------------------------------------

		public override void RegisterSettings(MultiplayerSettings settings)
		{
			base.RegisterSettings(settings);
			
			AttemptAutoLogInIfRequired();
		}

		/// <summary>
		/// Returns false without calling back when already signed in; the plugin gives no error
		/// text, so the callback's message is empty.
		/// </summary>
		public override bool LogIn(Action<bool, string> callback)
		{
			if (IsLoggedIn())
			{
				return false;
			}
			PlayGamesPlatform.Instance.Authenticate((obj) => callback(obj, string.Empty), false);
			return true;
		}
		
		/// <summary>
		/// Leaves the started games' rooms before signing out.
		/// </summary>
		public override bool LogOut()
		{
			if (IsLoggedIn())
			{
				base.LogOut();
				PlayGamesPlatform.Instance.SignOut();
				return true;
			}
			return false;
		}
		
		public override bool IsLoggedIn()
		{
			return PlayGamesPlatform.Instance.IsAuthenticated();
		}
		
		/// <summary>
		/// Starts a quick game with the settings' opponent counts and variant; the game is the
		/// room's listener and reports setup through its settings.
		/// </summary>
		public override IMultiplayerGame StartMultiplayerGame(MultiplayerGameSettings multiplayerGameSettings)
		{
			GooglePlayGamesMultiplayerGame game = new GooglePlayGamesMultiplayerGame(Settings, multiplayerGameSettings);
			game.SetMatchMakeTimeout();
			AddStartedGame(game);
			PlayGamesPlatform.Instance.RealTime.CreateQuickGame((uint)multiplayerGameSettings.MinOpponents, (uint)multiplayerGameSettings.MaxOpponents, (uint)multiplayerGameSettings.GameVariant, game);
			return game;
		}
	}
}
