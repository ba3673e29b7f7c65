/*
 * Holds Pollfish developer keys per store and the reward rule: a survey's revenue in cents times a
 * multiplier, rounded up and capped at MaxReward.
 */
using System;
using CalbeVio.Target;

namespace CalbeVio.Ads.Survey.Pollfish
{
	public class PollfishSettings
	{
		protected string DeveloperKeyAndroidGooglePlay;
		protected string DeveloperKeyAndroidAmazon;
		protected string DeveloperKeyIOS;

		protected float MultiplierPerCent;
		protected int MaxReward;

		public PollfishSettings ( string developerKeyAndroidGooglePlay , string developerKeyAndroidAmazon , string developerKeyIOS ,
			float multiplierPerCent , int maxReward )
		{
			this.DeveloperKeyAndroidGooglePlay = developerKeyAndroidGooglePlay;
			this.DeveloperKeyAndroidAmazon = developerKeyAndroidAmazon;
			this.DeveloperKeyIOS = developerKeyIOS;

			this.MultiplierPerCent = multiplierPerCent;
			this.MaxReward = maxReward;
		}

		public string GetDeveloperKey ()
		{
			if ( BuildTarget.IsAndroidGooglePlay() )
				return DeveloperKeyAndroidGooglePlay;
			if ( BuildTarget.IsAndroidAmazon() )
				return DeveloperKeyAndroidAmazon;
			if ( BuildTarget.IsIOS() )
				return DeveloperKeyIOS;
			return string.Empty;
		}

		public int GetReward ( int revenueInCent )
		{
			// With multiplier 0.3 and 7 cents the result is ceil(2.1) = 3, and with MaxReward 2 it
			// becomes 2. Math.Min only caps from above.
			var unlimitedReward = ( int ) Math.Ceiling( MultiplierPerCent * revenueInCent );
			var limitedReward = Math.Min( MaxReward , unlimitedReward );
			return limitedReward;
		}
	}
}
