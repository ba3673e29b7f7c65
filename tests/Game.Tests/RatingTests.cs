using CalbeVio.Rating;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RatingTests
    {
        private static RatingSettings Settings()
        {
            var settings = new RatingSettings("com.example.gp", "com.example.amazon", "12345", 7);
            settings.Init();
            return settings;
        }

        [Fact]
        public void OpensTheStorePageAndCallsBackAfterTheDelay()
        {
            TestEngine.Reset(RuntimePlatform.Android);
            int done = 0;

            Settings().GetRating().ShowRatingDialog(() => done++);

            Assert.Equal("market://details?id=com.example.gp", EngineDriver.LastOpenedUrl);
            EngineDriver.RunSeconds(6.5f);
            Assert.Equal(0, done);
            EngineDriver.RunSeconds(1f);
            Assert.Equal(1, done);
        }

        [Theory]
        [InlineData(RuntimePlatform.IPhonePlayer, "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=12345")]
        [InlineData(RuntimePlatform.WindowsPlayer, "")]
        public void TheUrlFollowsThePlatform(RuntimePlatform platform, string url)
        {
            TestEngine.Reset(platform);
            Assert.Equal(url, Settings().GetRatingUrl());
        }
    }
}
