namespace CalbeVio.Social.Facebook
{
    using CalbeVio.Logging;

    /// <summary>
    /// Settings class for the FB service.
    /// </summary>
    public class FacebookSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FacebookSettings"/> class.
        /// </summary>
        /// <param name="autoSignInLoudly">If set to <c>true</c> auto log in loudly (prompt OS/platform login UI if required).</param>
        /// <param name="callbackAutoSignIn">Callback function for the auto sign in process.</param>
        /// <param name="postMessageLink">URL for posting a message.</param>
        /// <param name="postMessagePicture">Picture URL for posting a message.</param>
        public FacebookSettings(
            bool autoSignInLoudly = true, 
            System.Action<bool, string> callbackAutoSignIn = null,
            string postMessageLink = null,
            string postMessagePicture = null
            )
        {
            // AutoSignInLoudly defaults to true.
            this.AutoSignInLoudly = autoSignInLoudly;
            this.CallbackAutoSignIn = callbackAutoSignIn;
            // Null link and picture become empty strings, so PostMessageLink and
            // PostMessagePicture never return null.
            this.PostMessageLink = postMessageLink ?? string.Empty;
            this.PostMessagePicture = postMessagePicture ?? string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FacebookSettings"/> auto sign in (silently / not loudly).
        /// </summary>
        /// <value><c>true</c> if auto sign in; otherwise, <c>false</c>.</value>
        public bool AutoSignInLoudly { get; protected set; }

        /// <summary>
        /// Gets the post message link.
        /// </summary>
        /// <value>The post message link.</value>
        public string PostMessageLink { get; protected set; }

        /// <summary>
        /// Gets the post message picture.
        /// </summary>
        /// <value>The post message picture.</value>
        public string PostMessagePicture { get; protected set; }

        /// <summary>
        /// Gets the callback for auto signIn.
        /// </summary>
        /// <value>The callback.</value>
        protected System.Action<bool, string> CallbackAutoSignIn { get; set; }

        /// <summary>
        /// Invokes the callback auto sign in.
        /// </summary>
        /// <param name="result">Result.</param>
        /// <param name="errorMessage">Error message.</param>
        public void InvokeCallbackAutoSignIn(bool result, string errorMessage)
        {
            // The callback itself is protected, so outside code can fire it only through here. A
            // null callback is skipped.
            if (this.CallbackAutoSignIn != null)
            {
                this.CallbackAutoSignIn(result, errorMessage);
            }
        }
    }
}
