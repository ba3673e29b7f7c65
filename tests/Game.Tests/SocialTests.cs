using System.Collections.Generic;
using CalbeVio.Social;
using CalbeVio.Social.EditorDummy;
using CalbeVio.Social.Facebook;
using CalbeVio.Social.GameCenter;
using CalbeVio.Social.GameCircle;
using CalbeVio.Social.GooglePlayGames;
using CalbeVio.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SocialTests
    {
        private readonly List<string> calls = new List<string>();

        // as SpitAndRun.Helper builds them: Init queued on the main thread
        private SocialSettings Settings()
        {
            System.Action<bool, string> autoSignIn = (ok, message) => calls.Add("auto " + ok);
            var achievements = new Dictionary<string, string> { { "TA1", "ANDROID_ACHIEVEMENT_ID_1" } };
            var settings = new SocialSettings(new GameCenterSettings(null, null, true, autoSignIn),
                new GameCircleSettings(null, null, false, autoSignIn),
                new GooglePlayGamesSettings(achievements, new Dictionary<string, string>(), true, autoSignIn),
                new EditorSocialSettings(null, null, true, autoSignIn), new FacebookSettings(true, autoSignIn, null, null));
            ThreadingHandler.Instance.QueueOnMainThread(() => settings.Init());
            EngineDriver.RunFrames(3);
            return settings;
        }

        [Fact]
        public void SignInIsRefusedAndSignedOutReportsAnswerFalse()
        {
            TestEngine.Reset(RuntimePlatform.Android);
            ISocialSingleton social = Settings().GetSocial();

            Assert.True(social.LogIn((ok, message) => calls.Add("login " + ok)));
            EngineDriver.RunFrames(2);

            Assert.Equal(new[] { "auto False", "login False" }, calls);
            Assert.False(social.IsLoggedIn());
            Assert.False(social.ReportAchievementObtained("TA1", (ok, message) => calls.Add("report " + ok)));
            Assert.False(social.ShowAchievementsUI());
            Assert.Null(social.GetUserId());
        }

        [Fact]
        public void ASignedInUserGetsThePrefixedIdAndReportsGoThroughTheIdMapping()
        {
            TestEngine.Reset(RuntimePlatform.Android);
            PlayGamesPlatform.AcceptSignInForTest(true);
            ISocialSingleton social = Settings().GetSocial(SocialFeatures.Achievements);

            Assert.False(social.LogIn((ok, message) => calls.Add("login " + ok)));
            Assert.True(social.ReportAchievementObtained("TA1", (ok, message) => calls.Add("report " + ok)));
            EngineDriver.RunFrames(2);

            Assert.Equal(new[] { "auto True", "report True" }, calls);
            Assert.Equal("GoPlGa:player", social.GetUserId());
            Assert.Throws<KeyNotFoundException>(() => social.ReportAchievementObtained("TA9", null));
        }
    }
}
