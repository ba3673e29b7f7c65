/*
 * Holds a Chartboost app id and secret for each store and platform and returns the pair that
 * matches the current build target; Chartboost.InitOnStart reads both when it configures the
 * plugin.
 */
using CalbeVio.Target;

namespace CalbeVio.Ads.Multipurpose.Chartboost
{
    public class ChartboostSettings
    {
        public bool Logging { get; set; }

        protected string AppIdAndroidGooglePlay;
        protected string SecretAndroidGooglePlay;

        protected string AppIdAndroidAmazon;
        protected string SecretAndroidAmazon;

        protected string AppIdIOS;
        protected string SecretIOS;

		/// <summary>
		/// Parameters run id then secret for each target, in the order Google Play, Amazon, iOS.
		/// All are strings, so the compiler does not catch a swapped id and secret.
		/// </summary>
		public ChartboostSettings(
            string appIdAndroidGooglePlay,
            string secretAndroidGooglePlay,
            string appIdAndroidAmazon,
            string secretAndroidAmazon,
            string appIdIOS,
            string secretIOS)
		{
            AppIdIOS = appIdIOS;
            AppIdAndroidGooglePlay = appIdAndroidGooglePlay;
            AppIdAndroidAmazon = appIdAndroidAmazon;
            SecretIOS = secretIOS;
            SecretAndroidGooglePlay = secretAndroidGooglePlay;
            SecretAndroidAmazon = secretAndroidAmazon;
		}

        /// <summary>
        /// Returns the id for the first matching target in the order Google Play, Amazon, iOS, or
        /// an empty string otherwise.
        /// </summary>
        public string GetAppId()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return AppIdAndroidGooglePlay;
            }
            if (BuildTarget.IsAndroidAmazon())
            {
                return AppIdAndroidAmazon;
            }
            if (BuildTarget.IsIOS())
            {
                return AppIdIOS;
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same target checks in the same order as GetAppId, so the id and secret are
        /// chosen by identical conditions.
        /// </summary>
        public string GetSecret()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return SecretAndroidGooglePlay;
            }
            if (BuildTarget.IsAndroidAmazon())
            {
                return SecretAndroidAmazon;
            }
            if (BuildTarget.IsIOS())
            {
                return SecretIOS;
            }
            return string.Empty;
        }
    }
}
