// Stand-in for the Google Play Games Unity plugin (PlayGamesPlatform, its real-time multiplayer client and the
// plugin types that the fragments in src/GooglePlayGames name): Activate makes it Social.Active; sign-in signs in
// one local player unless a test's own call (AcceptSignInForTest) refuses it; reports answer false while signed
// out. Real-time multiplayer stands in for the game's server: a quick game connects the signed-in player with
// stand-in opponents on a later frame, what is sent is kept, and leaving raises left room; only a test's own
// call delivers an opponent's message or disconnects one.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        private readonly RealTimeStandIn realTime = new RealTimeStandIn();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public IRealTimeMultiplayerClient RealTime
        {
            get { return realTime; }
        }

        private class SignIn
        {
            public bool accept = true;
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

        // What the game sent to its room, in order (for tests).
        public static List<byte[]> SentMessagesForTest()
        {
            return RealTimeStandIn.Room.sent;
        }

        // An opponent's message reaches the room's listener (for tests).
        public static void DeliverMessageForTest(string senderId, bool reliable, byte[] data)
        {
            RealTimeStandIn.Room.listener.OnRealTimeMessageReceived(reliable, senderId, data);
        }

        // An opponent drops out of the room (for tests).
        public static void DisconnectForTest(string participantId)
        {
            RealTimeStandIn.Room.connected.RemoveAll(p => p.ParticipantId == participantId);
            RealTimeStandIn.Room.listener.OnPeersDisconnected(new[] { participantId });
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

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void SendMessageToAll(bool reliable, byte[] data);
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void LeaveRoom();
    }

    public class Participant
    {
        internal Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; private set; }

        public string DisplayName { get; private set; }
    }

    // The room as the game's server holds it: the signed-in player and stand-in opponents.
    internal class RealTimeStandIn : IRealTimeMultiplayerClient
    {
        internal class State
        {
            public RealTimeMultiplayerListener listener;
            public Participant self;
            public readonly List<Participant> connected = new List<Participant>();
            public readonly List<byte[]> sent = new List<byte[]>();
        }

        // Kept with the engine's state, so a reset engine has no room.
        internal static State Room
        {
            get { return SdkStandIn.State<State>(); }
        }

        // On a later frame: setup progress, then the maximum of opponents join and the room connects (only
        // with a signed-in player).
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Room.listener = listener;
            SdkStandIn.Later(() =>
            {
                listener.OnRoomSetupProgress(50f);
                UnityEngine.SocialPlatforms.ILocalUser user = PlayGamesPlatform.Instance.localUser;
                if (user.authenticated)
                {
                    Room.self = new Participant(user.id, user.userName);
                    Room.connected.Add(Room.self);
                    var opponents = new List<string>();
                    for (int i = 1; i <= maxOpponents; i++)
                    {
                        Room.connected.Add(new Participant("opponent" + i, "Opponent " + i));
                        opponents.Add("opponent" + i);
                    }
                    listener.OnPeersConnected(opponents.ToArray());
                }
                listener.OnRoomConnected(user.authenticated);
            });
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            Room.sent.Add(data);
        }

        public List<Participant> GetConnectedParticipants()
        {
            return new List<Participant>(Room.connected);
        }

        public Participant GetSelf()
        {
            return Room.self;
        }

        // On a later frame the room is gone and its listener hears it.
        public void LeaveRoom()
        {
            SdkStandIn.Later(() =>
            {
                RealTimeMultiplayerListener listener = Room.listener;
                Room.listener = null;
                Room.self = null;
                Room.connected.Clear();
                if (listener != null)
                {
                    listener.OnLeftRoom();
                }
            });
        }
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
