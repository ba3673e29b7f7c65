namespace CalbeVio.Rating
{
    using CalbeVio.Logging;
    using CalbeVio.Target;

    /// <summary>
    /// Settings for the rating service.
    /// </summary>
    public class RatingSettings
    {
        /// <summary>
        /// The URL_ios.
        /// </summary>
        private string URL_IOS = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";

        /// <summary>
        /// The URL_googleplay.
        /// </summary>
        private string URL_GOOGLEPLAY = "market://details?id=";

        /// <summary>
        /// The URL_amazon.
        /// </summary>
        private string URL_AMAZON = "amzn://apps/android?p=";

        /// <summary>
        /// The initialized flag.
        /// </summary>
        protected bool Initialized;

        /// <summary>
        /// The app id google play.
        /// </summary>
        protected string AppIdGooglePlay;

        /// <summary>
        /// The app id amazon.
        /// </summary>
        protected string AppIdAmazon;

        /// <summary>
        /// The app id iOS.
        /// </summary>
        protected string AppIdIOS;

        /// <summary>
        /// Initializes a new instance of the <see cref="RatingSettings"/> class.
        /// </summary>
        /// <param name="appIdGooglePlay">App id google play.</param>
        /// <param name="appIdAmazon">App id amazon.</param>
        /// <param name="appIdIOS">App id I os.</param>
        /// <param name="delayCallbackRatingInSeconds">Delay callback rating in seconds.</param>
        public RatingSettings(
            string appIdGooglePlay,
            string appIdAmazon,
            string appIdIOS,
            int delayCallbackRatingInSeconds = 10
        )
        {
            if (Logging.IsDebugging)
            {
                Logging.Info(this, "ctor");
            }

            this.AppIdIOS = appIdIOS;
            this.AppIdGooglePlay = appIdGooglePlay;
            this.AppIdAmazon = appIdAmazon;
            // The callback delay is in whole seconds, 10 by default.
            this.CallbackRatingDelayInSeconds = delayCallbackRatingInSeconds;
        }

        /// <summary>
        /// Gets the callback rating delay in seconds.
        /// </summary>
        /// <value>The callback rating delay in seconds.</value>
        public int CallbackRatingDelayInSeconds { get; protected set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Init()
        {
            // Registers once. Further Init calls on this instance do nothing, even if another
            // RatingSettings has registered since.
            if (!this.Initialized)
            {
                this.Initialized = true;

                this.GetRating().RegisterSettings(this);
            }
        }

        /// <summary>
        /// Gets the rating.
        /// </summary>
        /// <returns>The rating.</returns>
        public RatingHandler GetRating()
        {
            return RatingHandler.Instance;
        }

        /// <summary>
        /// Gets the rating URL.
        /// </summary>
        /// <returns>The rating URL.</returns>
        public string GetRatingUrl()
        {
            // The order decides the store: Google Play is checked before Amazon, then iOS, and the
            // first match wins. The app id is appended unescaped, so it must already be valid in a
            // URL.
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return this.URL_GOOGLEPLAY + this.AppIdGooglePlay;
            }

            if (BuildTarget.IsAndroidAmazon())
            {
                return this.URL_AMAZON + this.AppIdAmazon;
            }

            if (BuildTarget.IsIOS())
            {
                return this.URL_IOS + this.AppIdIOS;
            }

            // No matching target gives an empty string rather than null.
            return string.Empty;
        }
    }
}
