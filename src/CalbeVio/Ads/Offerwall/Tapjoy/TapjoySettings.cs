/*
 * Stores Tapjoy app ids and secrets for Google Play, Amazon and iOS, and returns the pair for the
 * current build target, with string.Empty for any other target.
 */
using CalbeVio.Target;

namespace CalbeVio.Ads.Offerwall.Tapjoy
{
	public class TapjoySettings
	{
		protected string AppIdAndroidGooglePlay;
		protected string SecretAndroidGooglePlay;

		protected string AppIdAndroidAmazon;
		protected string SecretAndroidAmazon;

		protected string AppIdIOS;
		protected string SecretIOS;

		public TapjoySettings ( string appIdAndroidGooglePlay , string secretAndroidGooglePlay , string appIdAndroidAmazon , string secretAndroidAmazon , string appIdIOS , string secretIOS )
		{
			this.AppIdIOS = appIdIOS;
			this.AppIdAndroidGooglePlay = appIdAndroidGooglePlay;
			this.AppIdAndroidAmazon = appIdAndroidAmazon;

			this.SecretIOS = secretIOS;
			this.SecretAndroidGooglePlay = secretAndroidGooglePlay;
			this.SecretAndroidAmazon = secretAndroidAmazon;
		}

		/// <summary>
		/// Targets are tested in the order Google Play, Amazon, iOS; a null stored by the
		/// constructor is returned as null, not empty.
		/// </summary>
		public string GetAppId ()
		{
			if ( BuildTarget.IsAndroidGooglePlay() )
				return AppIdAndroidGooglePlay;
			if ( BuildTarget.IsAndroidAmazon() )
				return AppIdAndroidAmazon;
			if ( BuildTarget.IsIOS() )
				return AppIdIOS;
			return string.Empty;
		}

		public string GetSecret ()
		{
			if ( BuildTarget.IsAndroidGooglePlay() )
				return SecretAndroidGooglePlay;
			if ( BuildTarget.IsAndroidAmazon() )
				return SecretAndroidAmazon;
			if ( BuildTarget.IsIOS() )
				return SecretIOS;
			return string.Empty;
		}
	}
}
