using System;
using CalbeVio.Multiplayer.Game;

namespace CalbeVio.Multiplayer
{
	public interface IMultiplayerSingleton
	{
		void RegisterSettings(MultiplayerSettings settings);
		/// <summary>
		/// LogIn has two outcomes: its bool return and the callback's bool and string.
		/// </summary>
		bool LogIn(Action<bool, string> callback);
		bool LogOut();
		bool IsLoggedIn();
		IMultiplayerGame StartMultiplayerGame(MultiplayerGameSettings multiplayerGameSettings);
	}
}
