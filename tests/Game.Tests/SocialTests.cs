/*
 * Checks the Android social singleton against a refused and an accepted Google Play sign-in. Each
 * test starts a fresh program and builds settings with a helper whose callbacks record outcomes in
 * one shared list. It then runs engine frames so the deferred callbacks fire, and checks the
 * recorded order and the singleton's answers.
 */
using System.Collections.Generic;
using CalbeVio.Social;
using CalbeVio.SpitAndRun;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this list starts empty every time.
        /// </summary>
        private readonly List<string> calls = new List<string>();

        private SocialSettings Settings()
        {
            System.Action<bool, string> autoSignIn = (ok, message) => calls.Add("auto " + ok);
            // Only TA1 is mapped, so reporting an unmapped key such as TA9 throws
            // KeyNotFoundException.
            var achievements = new Dictionary<string, string> { { "TA1", "ANDROID_ACHIEVEMENT_ID_1" } };
            SocialSettings settings = Helper.GetSocialSettings(autoSignIn, true, false, true, true, true,
                null, null, null, null, achievements, new Dictionary<string, string>(), null, null);
            // These frames let auto sign-in report first, which is why both tests expect "auto" at
            // the head of the list.
            EngineDriver.RunFrames(3);
            return settings;
        }

        [Fact]
        public void SignInIsRefusedAndSignedOutReportsAnswerFalse()
        {
            NetworkTests.FreshProgram(RuntimePlatform.Android);
            // This must precede Settings(), because auto sign-in runs during its frames.
            PlayGamesPlatform.AcceptSignInForTest(false);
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
            NetworkTests.FreshProgram(RuntimePlatform.Android);
            ISocialSingleton social = Settings().GetSocial(SocialFeatures.Achievements);

            // Auto sign-in has already succeeded, so LogIn returns false and records no "login"
            // entry.
            Assert.False(social.LogIn((ok, message) => calls.Add("login " + ok)));
            Assert.True(social.ReportAchievementObtained("TA1", (ok, message) => calls.Add("report " + ok)));
            EngineDriver.RunFrames(2);

            Assert.Equal(new[] { "auto True", "report True" }, calls);
            Assert.Equal("GoPlGa:player", social.GetUserId());
            Assert.True(social.SupportsLogout());
            // Leaderboards is reported as supported even though GetSocial was asked only for
            // Achievements.
            Assert.Contains(SocialFeatures.Leaderboards, social.GetSupportedFeatures());
            Assert.Throws<KeyNotFoundException>(() => social.ReportAchievementObtained("TA9", null));
        }
    }
}
