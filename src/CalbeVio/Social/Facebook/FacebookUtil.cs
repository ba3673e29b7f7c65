namespace CalbeVio.Social.Facebook
{
    using CalbeVio.Util;
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// Utilities for working with Facebook service.
    /// </summary>
    public class FacebookUtil
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FacebookUtil"/> class.
        /// </summary>
        public FacebookUtil()
        {
        }
    }
}
