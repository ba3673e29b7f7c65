namespace CalbeVio.Social.GameCenter
{
    using System.Collections.Generic;
    using CalbeVio.Logging;

    /// <summary>
    /// Settings for the GameCenter.
    /// </summary>
    public class GameCenterSettings : MapableSocialSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GameCenterSettings"/> class.
        /// </summary>
        /// <param name="mappingAchievements">Mapping from achievement reference to real id of the service.</param>
        /// <param name="mappingLeaderboards">Mapping from leaderboard reference to real id of the service.</param>
        /// <param name="autoSignIn">If set to <c>true</c> auto log in on the next app start.</param>
        /// <param name="callbackAutoSignIn">Callback function for the auto sign in process.</param>
        public GameCenterSettings(
            IDictionary<string, string> mappingAchievements, 
            IDictionary<string, string> mappingLeaderboards, 
            bool autoSignIn = true,
            System.Action<bool, string> callbackAutoSignIn = null
            ) : base(mappingAchievements, mappingLeaderboards)
        {
            // Only stored here, while the mappings go to the base class. AutoSignIn defaults to
            // true, and the callback may stay null, so readers must check it before calling.
            this.AutoSignIn = autoSignIn;
            this.CallbackAutoSignIn = callbackAutoSignIn;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GameCenterSettings"/> auto sign in.
        /// </summary>
        /// <value><c>true</c> if auto sign in; otherwise, <c>false</c>.</value>
        public bool AutoSignIn { get; protected set; }

        /// <summary>
        /// Gets the callback for auto signIn.
        /// </summary>
        /// <value>The callback.</value>
        public System.Action<bool, string> CallbackAutoSignIn { get; protected set; }
    }
}
