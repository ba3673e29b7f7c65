using System;
using System.Collections.Generic;
using Backend;
using CalbeVio.Network;
using CalbeVio.Network.Request;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        private static readonly ApplicationConfiguration App = new ApplicationConfiguration("spitrun", "APP_KEY", "APP_SECRET");

        private static NetworkSettings Network(ExternalSettingsConfiguration external = null)
        {
            var settings = new NetworkSettings(App, external, Servers.Own, Protocols.Https);
            settings.Init();
            return settings;
        }

        [Fact]
        public void TimeRequestGetsTheServerTime()
        {
            TestEngine.Reset();
            BackendServer.Register(App);
            TimeRequest.Response time = null;

            Network().GetNetwork().ExecuteTimeRequest(r => time = r);
            EngineDriver.RunFrames(5);

            Assert.False(time.HasError());
            Assert.InRange(time.ServerTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        [Fact]
        public void BackupThenRestoreGivesTheBlobBackToThatUserOnly()
        {
            TestEngine.Reset();
            BackendServer.Register(App);
            NetworkHandler network = Network().GetNetwork();
            string user = "c74d9903776e34f8user1@Ö#e/'eąé";
            BackupRequest.Response backup = null;
            RestoreRequest.Response restored = null, other = null;

            network.ExecuteBackupRequest(r => backup = r, user, new byte[] { 1, 2, 3 });
            EngineDriver.RunFrames(5);
            network.ExecuteRestoreRequest(r => restored = r, user);
            network.ExecuteRestoreRequest(r => other = r, "c74d9903776e34f8user1");
            EngineDriver.RunFrames(5);

            Assert.True(backup.Success);
            Assert.Equal(new byte[] { 1, 2, 3 }, restored.Result);
            Assert.NotNull(restored.DateTimeWhenBackedUp);
            Assert.False(other.HasError());
            Assert.Empty(other.Result);
            Assert.Null(other.DateTimeWhenBackedUp);
        }

        [Fact]
        public void WithoutBackendTheRequestEndsInItsErrorAndACancelledOneCallsNothing()
        {
            TestEngine.Reset();
            NetworkHandler network = Network().GetNetwork();
            TimeRequest.Response time = null;
            bool cancelledCalled = false;

            network.ExecuteTimeRequest(r => time = r);
            network.ExecuteRestoreRequest(r => cancelledCalled = true, "user").Cancel();
            EngineDriver.RunFrames(5);

            Assert.True(time.HasError());
            Assert.Equal(-1L, time.ServerTime);
            Assert.False(cancelledCalled);
        }

        [Fact]
        public void ReplyWithAWrongHashOrAnotherSecretIsAnError()
        {
            TestEngine.Reset();
            EngineDriver.RegisterWwwHandler(Servers.Own.AsString(), (url, post, headers) => "{\"result\":\"1\",\"time\":5,\"hash\":\"0\"}");
            TimeRequest.Response forged = null;
            Network().GetNetwork().ExecuteTimeRequest(r => forged = r);
            EngineDriver.RunFrames(5);

            BackendServer.Register(new ApplicationConfiguration("spitrun", "APP_KEY", "OTHER_SECRET"));
            RestoreRequest.Response unsigned = null;
            Network().GetNetwork().ExecuteRestoreRequest(r => unsigned = r, "user");
            EngineDriver.RunFrames(5);

            Assert.Equal("Wrong hash", forged.Error.Message);
            Assert.Equal(-2, unsigned.Error.Code);
        }

        [Fact]
        public void ExternalSettingsStartAtTheDefaultsThenTakeTheServerValuesUnlessAFreshStateIsInjected()
        {
            TestEngine.Reset();
            BackendServer.Register(App);
            BackendServer.SetExternalSetting("spitrun", "AdOrder", "7");
            List<List<string>> persisted = null;
            var defaults = new Dictionary<string, string> { { "AdOrder", "1" }, { "Verify", "1" } };
            ExternalSettingsHandler external = Network(new ExternalSettingsConfiguration(defaults, s => persisted = s, 3600)).GetNetwork().GetExternalSettings();

            Assert.Equal(1, external.GetInt("AdOrder"));
            Assert.True(external.GetBool("Verify"));
            Assert.Equal(0, external.GetInt("Unknown"));
            EngineDriver.RunFrames(5);
            Assert.Equal(7, external.GetInt("AdOrder"));
            Assert.True(external.GetBool("Verify"));
            Assert.Equal(new List<string> { "AdOrder" }, persisted[0]);
            Assert.Equal(new List<string> { "7" }, persisted[1]);

            BackendServer.SetExternalSetting("spitrun", "AdOrder", "9");
            string now = "" + DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            external.InjectPersistentState(new List<List<string>> { new List<string> { "AdOrder" }, new List<string> { "3" }, new List<string> { now } });
            EngineDriver.RunFrames(5);
            Assert.Equal(3, external.GetInt("AdOrder"));

            external.InjectPersistentState(new List<List<string>> { new List<string> { "AdOrder" }, new List<string> { "3" }, new List<string> { "0" } });
            EngineDriver.RunFrames(5);
            Assert.Equal(9, external.GetInt("AdOrder"));
        }
    }
}
