/*
 * Builds, on first request, one shared text-settings object and one multiplayer-settings object,
 * and keeps them in static fields so that every later caller gets the same instance.
 * GetTextSettings and GetMultiplayerSettings are the public entry points. Each first builds the
 * private component settings it depends on, then constructs the wrapper and calls Init on it. Init
 * therefore runs only on the call that creates the object. The fields are never cleared in this
 * class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Tanks
{
    // Helper
    public class Helper
    {
        // Singleton members
        static Text.Crosstales.CrosstalesSettings CrosstalesSettings;
        /// <summary>
        /// Each cache field stays null until its getter first runs, and from then on the getter
        /// returns that stored object.
        /// </summary>
        static Text.TextSettings TextSettings;
		static Multiplayer.GooglePlayGames.GooglePlayGamesMultiplayerSettings GooglePlayGamesMultiplayerSettings;
		static Multiplayer.EditorDummy.EditorMultiplayerSettings EditorMultiplayerSettings;
        static Multiplayer.MultiplayerSettings MultiplayerSettings;
        
        // Text
        static Text.Crosstales.CrosstalesSettings GetTextSettingsCrosstales()
        {
            if (CrosstalesSettings == null)
            {
                CrosstalesSettings = new Text.Crosstales.CrosstalesSettings("en", "ar", "global");
            }
            return CrosstalesSettings;
        }
        
        public static Text.TextSettings GetTextSettings()
        {
            if (TextSettings == null)
            {
                // GetTextSettingsCrosstales runs first, so the text settings wrap the shared
                // Crosstales instance. Init is only reached inside this null branch, so repeated
                // calls never initialise twice.
                TextSettings = new Text.TextSettings(GetTextSettingsCrosstales());
                TextSettings.Init();
            }
            return TextSettings;
        }

		// Multiplayer
		static Multiplayer.GooglePlayGames.GooglePlayGamesMultiplayerSettings GetGooglePlayGamesMultiplayerSettings(Action<bool, string> callbackAutoSignin, bool autoSignInLoudlyGooglePlay)
		{
			// Called only from inside GetMultiplayerSettings' null branch. The callback and
			// loud-sign-in flag from that first call are baked into the cached object.
			if (GooglePlayGamesMultiplayerSettings == null)
			{
				GooglePlayGamesMultiplayerSettings = new Multiplayer.GooglePlayGames.GooglePlayGamesMultiplayerSettings(
					"YOUR_CLIENT_ID.apps.googleusercontent.com",
					autoSignInLoudlyGooglePlay,
					callbackAutoSignin);
			}
			return GooglePlayGamesMultiplayerSettings;
		}

		static Multiplayer.EditorDummy.EditorMultiplayerSettings GetEditorMultiplayerSettings()
		{
			if (EditorMultiplayerSettings == null)
			{
				EditorMultiplayerSettings = new Multiplayer.EditorDummy.EditorMultiplayerSettings();
			}
			return EditorMultiplayerSettings;
		}

        // MultiplayerSettings
        public static Multiplayer.MultiplayerSettings GetMultiplayerSettings(Action<bool, string> callbackAutoSignin, List<Multiplayer.Message.MessageBase> messages, bool autoSignInLoudlyGooglePlay = false)
        {
            // Only the first call's callbackAutoSignin, messages and autoSignInLoudlyGooglePlay
            // are used. Later calls return the cached object and ignore their arguments, so
            // passing a new callback or message list afterwards has no effect.
            if (MultiplayerSettings == null)
            {
                MultiplayerSettings = new Multiplayer.MultiplayerSettings(
					GetGooglePlayGamesMultiplayerSettings(callbackAutoSignin, autoSignInLoudlyGooglePlay),
					GetEditorMultiplayerSettings(),
                    messages);
                // Init is called after both platform settings have been built and handed to the
                // constructor.
                MultiplayerSettings.Init();
            }
            return MultiplayerSettings;
        }
    }
}
