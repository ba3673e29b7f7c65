using System.Collections.Generic;
using CalbeVio.Multiplayer;
using CalbeVio.Multiplayer.GooglePlayGames;
using CalbeVio.Multiplayer.Message;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MultiplayerTests
    {
        public class TextV1 : ChatMessage
        {
            public TextV1() : base("") { }
            public TextV1(string text) : base(text) { }
            public override byte MessageType { get { return 1; } }
            public override byte ProtocolVersion { get { return 1; } }
            public override void Handle() { }
        }

        public class TextV2 : TextV1
        {
            public TextV2() { }
            public TextV2(string text) : base(text) { }
            public override byte ProtocolVersion { get { return 2; } }
        }

        // claims the status message's type and version
        public class NotStatus : TextV1
        {
            public override byte MessageType { get { return 0; } }
            public override byte ProtocolVersion { get { return 0; } }
        }

        [Fact]
        public void SettingsHandOnTheAndroidBackendAndTheFactoryDispatchesByTypeAndVersionWithStatusLast()
        {
            TestEngine.Reset(RuntimePlatform.Android);
            MultiplayerSettings settings = CalbeVio.Tanks.Helper.GetMultiplayerSettings(null,
                new List<MessageBase> { new TextV1(), new TextV2(), new NotStatus() });

            Assert.Same(GooglePlayGamesMultiplayerSingleton.Instance, settings.GetMultiplayer());
            MessageFactory factory = settings.MessageFactory;
            Assert.Equal("one", Assert.IsType<TextV1>(factory.FromNetwork(new TextV1("one").ToNetwork())).Data);
            Assert.Equal("two", Assert.IsType<TextV2>(factory.FromNetwork(new TextV2("two").ToNetwork())).Data);
            Assert.True(StatusMessage.IsStatusMessage(factory.FromNetwork(new NotStatus().ToNetwork())));
        }
    }
}
