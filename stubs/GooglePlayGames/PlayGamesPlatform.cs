// Stand-in for the Google Play Games Unity plugin (PlayGamesPlatform and the plugin types that the fragments in
// src/GooglePlayGames name): Activate makes it Social.Active; sign-in is refused unless a test's own call
// (AcceptSignInForTest) lets it succeed; reports answer false while signed out.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        private class SignIn
        {
            public bool accept;
            public bool signedIn;
        }

        // Kept with the engine's state, so a reset engine starts signed out.
        private static SignIn State
        {
            get { return SdkStandIn.State<SignIn>(); }
        }

        // Makes later sign-ins succeed (accept) or be refused (for tests).
        public static void AcceptSignInForTest(bool accept)
        {
            State.accept = accept;
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        // Answers on a later frame, as the sign-in flow does.
        public void Authenticate(Action<bool> callback, bool silent)
        {
            SdkStandIn.Later(() =>
            {
                State.signedIn = State.accept;
                if (callback != null)
                {
                    callback(State.signedIn);
                }
            });
        }

        public bool IsAuthenticated()
        {
            return State.signedIn;
        }

        public void SignOut()
        {
            State.signedIn = false;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Answer(callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Answer(callback);
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
        }

        private void Answer(Action<bool> callback)
        {
            bool signedIn = State.signedIn;
            if (callback != null)
            {
                SdkStandIn.Later(() => callback(signedIn));
            }
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            PlayGamesPlatform.Instance.Authenticate(callback, false);
        }

        public IUserProfile[] friends
        {
            get { return new IUserProfile[0]; }
        }

        public bool authenticated
        {
            get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
        }

        public string userName
        {
            get { return authenticated ? "Player" : string.Empty; }
        }

        public string id
        {
            get { return authenticated ? "player" : string.Empty; }
        }

        public Texture2D image
        {
            get { return null; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}
