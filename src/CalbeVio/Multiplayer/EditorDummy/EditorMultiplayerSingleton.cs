/*
 * Stands in for the multiplayer singleton in the editor: login and logout always fail, and a game
 * starts only if the base reports being signed in.
 */
using System;
using UnityEngine;

using CalbeVio.Multiplayer.Game;

namespace CalbeVio.Multiplayer.EditorDummy
{
    public class EditorMultiplayerSingleton : MultiplayerSingletonBase<EditorMultiplayerSingleton>
    {
        public EditorMultiplayerSingleton() : base() { }

        protected override void InitOnStart()
		{
			if(Logging.Logging.IsDebugging) {Logging.Logging.Info(this, "InitOnStart" ) ; }
		}

        /// <summary>
        /// Returns false without ever invoking the callback, so a caller that waits only for the
        /// callback gets no reply.
        /// </summary>
        public override bool LogIn(Action<bool,string> callback)
        {
            return false;
        }
        public override bool LogOut()
        {
            return false;
        }
        public override IMultiplayerGame StartMultiplayerGame(MultiplayerGameSettings multiplayerGameSettings)
        {
            // When not signed in, failure goes to the game settings' setup callback and the caller
            // gets null; otherwise a dummy game is built on the shared Settings.
            if (!SignedIn) 
            {
                multiplayerGameSettings.InvokeMultiplayerSetupResult(false);
                return null;
            }
            EditorMultiplayerGame theGame = new EditorMultiplayerGame(Settings, multiplayerGameSettings);
            return theGame;
        }
    }
}
