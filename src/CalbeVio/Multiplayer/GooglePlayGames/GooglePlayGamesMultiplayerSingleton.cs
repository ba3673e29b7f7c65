using System;
using CalbeVio.Logging;
using CalbeVio.Multiplayer.Game;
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

		public override bool LogIn(Action<bool, string> callback)
		{
			return false;
		}
		
		public override bool LogOut()
		{
			return false;
		}
		
		public override bool IsLoggedIn()
		{
			return false;
		}
		
		public override IMultiplayerGame StartMultiplayerGame(MultiplayerGameSettings multiplayerGameSettings)
		{
			return null;
		}
	}
}
