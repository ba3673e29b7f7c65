namespace CalbeVio.Social.EditorDummy
{
    using System.Collections.Generic;
    using CalbeVio.Logging;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// Achievement description class for achievements used inside the dummy service.
    /// </summary>
    internal class DummyAchievementDescription : IAchievementDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyAchievementDescription"/> class.
        /// </summary>
        public DummyAchievementDescription()
        {
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string id { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string title { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public Texture2D image { get; set; }

        /// <summary>
        /// Gets or sets the achieved description.
        /// </summary>
        /// <value>The achieved description.</value>
        public string achievedDescription { get; set; }

        /// <summary>
        /// Gets or sets the unachieved description.
        /// </summary>
        /// <value>The unachieved description.</value>
        public string unachievedDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DummyAchievementDescription"/> is hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool hidden { get; set; }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
        public int points { get; set; }
    }

    /// <summary>
    /// Achievement class for achievements used inside the dummy service.
    /// </summary>
    internal class DummyAchievement : IAchievement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyAchievement"/> class.
        /// </summary>
        public DummyAchievement()
        {
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string id { get; set; }

        /// <summary>
        /// Gets or sets the percent completed.
        /// </summary>
        /// <value>The percent completed.</value>
        public double percentCompleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DummyAchievement"/> is completed.
        /// </summary>
        /// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
        public bool completed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DummyAchievement"/> is hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool hidden { get; set; }

        /// <summary>
        /// Gets or sets the last reported date.
        /// </summary>
        /// <value>The last reported date.</value>
        public System.DateTime lastReportedDate { get; set; }

        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void ReportProgress(System.Action<bool> callback)
        {
            // Reports success at once, in the same call, without keeping any progress. A null
            // callback is skipped.
            if (callback != null)
            {
                callback(true);
            }
        }
    }

    /// <summary>
    /// Singleton for the dummy service in the editor.
    /// </summary>
    public class EditorSocialSingleton : SocialSingletonBase<EditorSocialSingleton>
    {
        /// <summary>
        /// The attempted auto login flag.
        /// </summary>
        private bool AttemptedAutoLogin;

        /// <summary>
        /// The features.
        /// </summary>
        private List<SocialFeatures> Features = new List<SocialFeatures>(0);

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorSocialSingleton"/> class.
        /// </summary>
        public EditorSocialSingleton()
        {
        }

        /// <summary>
        /// Initialization on start.
        /// </summary>
        protected override void InitOnStart()
        {
            if (Logging.IsDebugging)
            {
                Logging.Info(this, "InitOnStart");
            }
        }

        /// <summary>
        /// If needed, attempt auto-login. This is done only once.
        /// </summary>
        private void AttemptAutoLogInIfRequired()
        {
            // Only sets the flag, so no sign-in happens. The guard keeps later RegisterSettings
            // calls from repeating this step.
            if (!this.AttemptedAutoLogin)
            {
                this.AttemptedAutoLogin = true;
            }
        }

        /// <summary>
        /// Call this to register the settings to be used by this singleton, before the first uses.
        /// </summary>
        /// <param name="settings">The settings to be used by this service.</param>
        public override void RegisterSettings(SocialSettings settings)
        {
            // Base registration runs first, so the settings are stored before the auto-login step.
            base.RegisterSettings(settings);

            this.AttemptAutoLogInIfRequired();
        }

        /// <summary>
        /// Returns true if the user is authenticated with this service.
        /// </summary>
        /// <returns>True if authenticated, false if not.</returns>
        public override bool IsLoggedIn()
        {
            // Always false, so any caller that checks login skips its signed-in path here.
            return false;
        }

        /// <summary>
        /// Perform a silent login, checking for an existing session.
        /// </summary>
        /// <param name="callback">The callback to get called when the login process is done, with bool flag for sucess/error and error message.</param>
        /// <returns>True if performed, false if aborted because previous call is still in progress.</returns>
        public override bool LogIn(System.Action<bool, string> callback)
        {
            // Returns false without ever calling the callback, so callers must not wait for it.
            return false;
        }

        /// <summary>
        /// Performs a logout of the local player.
        /// </summary>
        /// <returns>True if performed, false if user not signed in.</returns>
        public override bool LogOut()
        {
            return false;
        }

        /// <summary>
        /// Loads the achievement descriptions.
        /// </summary>
        /// <param name="callback">Callback for loading the descriptions.</param>
        /// <returns>True if the loading was peformed, false if there was an error.</returns>
        public override bool LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
        {
            // The callback here and in the following achievement and leaderboard calls is never
            // invoked. The false return is the only answer.
            return false;
        }

        /// <summary>
        /// Loads the achievements along with their current progress.
        /// </summary>
        /// <param name="callback">Callback for loading the achievements and progress.</param>
        /// <returns>True if the loading was peformed, false if there was an error.</returns>
        public override bool LoadAchievementsWithProgress(System.Action<IAchievement []> callback)
        {
            return false;
        }

        /// <summary>
        /// Reports that an achievement was obtained.
        /// </summary>
        /// <param name="achievementId">Id of the achievement to report as being obtained.</param>
        /// <param name="callback">Callback for the achievement obtained report call.</param>
        /// <returns>True if report was peformed, false if the user is not signed in.</returns>
        public override bool ReportAchievementObtained(string achievementId, System.Action<bool, string> callback)
        {
            return false;
        }

        /// <summary>
        /// Shows the achievements UI.
        /// </summary>
        /// <returns>True if UI was able to be shown, false if not or there was an error.</returns>
        public override bool ShowAchievementsUI()
        {
            // False means nothing was shown.
            return false;
        }

        /// <summary>
        /// Reports the leaderboard score to this social service.
        /// </summary>
        /// <param name="leaderboardId">Id of the leaderboard to report the score to.</param>
        /// <param name="score">Score.</param>
        /// <param name="callback">Callback for the score report call.</param>
        /// <returns>True if report was peformed, false if the user is not signed in.</returns>
        public override bool ReportLeaderboardScore(string leaderboardId, long score, System.Action<bool, string> callback)
        {
            return false;
        }

        /// <summary>
        /// Shows the leaderboards UI.
        /// </summary>
        /// <returns>True if UI was able to be shown, false if not or there was an error.</returns>
        public override bool ShowLeaderboardsUI()
        {
            return false;
        }

        /// <summary>
        /// Shows the leaderboards UI for a specific leaderboard.
        /// </summary>
        /// <param name="leaderboardId">The leaderboard Id that we want to see the leaderboard UI for.</param>
        /// <returns>True if UI was able to be shown, false if not or there was an error.</returns>
        public override bool ShowLeaderboardsUI(string leaderboardId)
        {
            return false;
        }

        /// <summary>
        /// Gets the user that is logged in or null if not logged in.
        /// </summary>
        /// <returns>The user.</returns>
        public override ISocialUser GetUser()
        {
            // Null matches the logged-out state that IsLoggedIn always reports.
            return null;
        }

        /// <summary>
        /// Gets the user identifier prefix.
        /// </summary>
        /// <returns>The user identifier prefix.</returns>
        public override string GetUserIdPrefix()
        {
            // A fixed prefix for this service, different from the Facebook one.
            return "EdDu";
        }

        /// <summary>
        /// Gets the friends.
        /// </summary>
        /// <returns>True if operation was successful; otherwise, false.</returns>
        /// <param name="callback">Callback with the list of friends.</param>
        public override bool GetFriends(System.Action<ISocialUser[]> callback)
        {
            return false;
        }

        /// <summary>
        /// Posts the screenshot.
        /// </summary>
        /// <returns>True if performed, False if not.</returns>
        /// <param name="message">Message.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="pngImageData">PNG image data.</param>
        public override bool PostScreenshot(string message = null, System.Action<bool, string> callback = null, byte[] pngImageData = null)
        {
            // Nothing is posted and the callback is not called, whatever message or image data is
            // passed.
            return false;
        }

        /// <summary>
        /// Posts the message.
        /// </summary>
        /// <returns>True if performed, False if not.</returns>
        /// <param name="message">Message.</param>
        /// <param name="callback">Callback.</param>
        public override bool PostMessage(string message = null, System.Action<bool, string> callback = null)
        {
            return false;
        }

        /// <summary>
        /// Gets the supported features.
        /// </summary>
        /// <returns>The supported features.</returns>
        public override List<SocialFeatures> GetSupportedFeatures()
        {
            // Returns the same empty list on every call, not a copy. Adding to it changes what
            // later callers see.
            return this.Features;
        }
    }
}
