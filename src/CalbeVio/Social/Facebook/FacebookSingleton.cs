namespace CalbeVio.Social.Facebook
{
    using System.Collections.Generic;
    using CalbeVio.Logging;
    using CalbeVio.Util;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// Singleton for the Facebook service.
    /// </summary>
    public class FacebookSingleton : SocialSingletonBase<FacebookSingleton>
    {
        /// <summary>
        /// The max profile read attempts before failing.
        /// </summary>
        private const int MAX_PROFILE_READ_ATTEMPTS = 5;

        /// <summary>
        /// The max picture read attempts before failing.
        /// </summary>
        private const int MAX_PICTURE_READ_ATTEMPTS = 5;

        /// <summary>
        /// The max permission read attempts.
        /// </summary>
        private const int MAX_PERMISSION_READ_ATTEMPTS = 5;

        /// <summary>
        /// The max friends read attempts.
        /// </summary>
        private const int MAX_FRIENDS_READ_ATTEMPTS = 5;

        /// <summary>
        /// Value pending callback for get friends.
        /// </summary>
        private System.Action<ISocialUser[]> PendingCallbackGetFriends;

        /// <summary>
        /// The attempted auto login flag.
        /// </summary>
        private bool AttemptedAutoLogin;

        /// <summary>
        /// The list of friends.
        /// </summary>
        private List<ISocialUser> MyFriends = new List<ISocialUser>();

        /// <summary>
        /// The facebook user.
        /// </summary>
        private SocialUser MySelf = new SocialUser(null, null, null);

        /// <summary>
        /// The permissions.
        /// </summary>
        private HashSet<string> Permissions = new HashSet<string>();

        /// <summary>
        /// The features.
        /// </summary>
        private List<SocialFeatures> Features = new List<SocialFeatures>(0);

        /// <summary>
        /// Initializes a new instance of the <see cref="FacebookSingleton"/> class.
        /// </summary>
        public FacebookSingleton()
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
        /// Clears my self.
        /// </summary>
        private void ClearMySelf()
        {
            // Resets everything held about the current user: friends, own profile and permissions.
            this.MyFriends.Clear();
            this.MySelf.Clear();
            this.Permissions.Clear();
        }

        /// <summary>
        /// If needed, attempt auto-login. This is done only once.
        /// </summary>
        private void AttemptAutoLogInIfRequired()
        {
            // Runs once per instance. The first registration clears user state, and later ones do
            // nothing here.
            if (!this.AttemptedAutoLogin)
            {
                this.AttemptedAutoLogin = true;
                this.ClearMySelf();
            }
        }

        /// <summary>
        /// Reads my picture.
        /// </summary>
        private void ReadMyPicture()
        {
        }

        /// <summary>
        /// Call this to register the settings to be used by this singleton, before the first uses.
        /// </summary>
        /// <param name="settings">The settings to be used by this service.</param>
        public override void RegisterSettings(SocialSettings settings)
        {
            // Base registration runs first, so the settings are stored before user state is
            // cleared.
            base.RegisterSettings(settings);

            this.AttemptAutoLogInIfRequired();
        }

        /// <summary>
        /// Returns true if the user is authenticated with this service.
        /// </summary>
        /// <returns>True if authenticated, false if not.</returns>
        public override bool IsLoggedIn()
        {
            // Always false. Nothing in this class ever marks a user as signed in.
            return false;
        }

        /// <summary>
        /// Perform a login, ask to show UI if required.
        /// </summary>
        /// <param name="callback">The callback to get called when the login process is done, with bool flag for sucess/error and error message.</param>
        /// <returns>True if performed, false if aborted because previous call is still in progress.</returns>
        public override bool LogIn(System.Action<bool, string> callback)
        {
            // Returns false and never calls the callback, so callers must not wait for it.
            return false;
        }

        /// <summary>
        /// Logs in with the given scope.
        /// </summary>
        /// <returns>True if performed, false if aborted because previous call is still in progress.</returns>
        /// <param name="callback">Callback.</param>
        /// <param name="scope">Scope.</param>
        /// <param name="relogin">If set to <c>true</c> relogin.</param>
        private bool LogIn(System.Action<bool, string> callback, string scope, bool relogin)
        {
            this.ClearMySelf();

            return false;
        }

        /// <summary>
        /// Performs a logout of the local player.
        /// </summary>
        /// <returns>True if performed, false if user not signed in.</returns>
        public override bool LogOut()
        {
            // Local user state is cleared even though the call reports false.
            this.ClearMySelf();

            return false;
        }

        /// <summary>
        /// Loads the achievement descriptions.
        /// </summary>
        /// <param name="callback">Callback for loading the descriptions.</param>
        /// <returns>True if the loading was peformed, false if there was an error.</returns>
        public override bool LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
        {
            // This and the other achievement and leaderboard calls return false without invoking
            // their callbacks.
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
            // Null, matching IsLoggedIn always being false. MySelf is never handed out.
            return null;
        }

        /// <summary>
        /// Gets the user identifier prefix.
        /// </summary>
        /// <returns>The user identifier prefix.</returns>
        public override string GetUserIdPrefix()
        {
            // A fixed prefix for this service, different from the editor one.
            return "FB";
        }

        /// <summary>
        /// Gets the friends.
        /// </summary>
        /// <returns>True if operation was successful; otherwise, false.</returns>
        /// <param name="callback">Callback with the list of friends.</param>
        public override bool GetFriends(System.Action<ISocialUser[]> callback)
        {
            // The callback is never invoked and no friends are read.
            return false;
        }

        /// <summary>
        /// Gets the supported features.
        /// </summary>
        /// <returns>The supported features.</returns>
        public override List<SocialFeatures> GetSupportedFeatures()
        {
            // The same empty list instance on every call. Adding to it changes what later calls
            // return.
            return this.Features;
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
            // Nothing is posted and the callback is never invoked.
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
            // Nothing is posted and the callback is never invoked, whatever message is passed.
            return false;
        }
    }
}
