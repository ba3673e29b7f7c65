/*
 * Holds an Amazon Ads app key for each store and platform, plus testing and logging switches, and
 * returns the key for the current build target.
 */
using CalbeVio.Target;

namespace CalbeVio.Ads.Multipurpose.AmazonAds
{
    public class AmazonAdsSettings
    {
        public bool Testing { get; set; }
        public bool Logging { get; set; }

        protected string AppKeyGooglePlay;
        protected string AppKeyAmazon;
        protected string AppKeyIOS;

        public AmazonAdsSettings(
            string appKeyGooglePlay,
            string appKeyAmazon,
            string appKeyIOS)
		{
            AppKeyGooglePlay = appKeyGooglePlay;
            AppKeyAmazon = appKeyAmazon;
            AppKeyIOS = appKeyIOS;
        }

        /// <summary>
        /// Google Play is checked before Amazon and iOS; other targets get an empty string.
        /// </summary>
        public string GetAppKey()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return AppKeyGooglePlay;
            }
            if (BuildTarget.IsAndroidAmazon())
            {
                return AppKeyAmazon;
            }
            if (BuildTarget.IsIOS())
            {
                return AppKeyIOS;
            }
            return string.Empty;
        }
    }
}
