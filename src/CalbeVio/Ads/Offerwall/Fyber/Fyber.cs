/*
 * Fyber offerwall component built on OfferwallBase. Its lifecycle hooks only log, and
 * IsSupportedPlatform reports false, so the base class's guarded paths are skipped.
 * OnSPDeltaOfCoinsReceived turns a coin delta into a whole-number reward and passes it to the
 * settings' reward callback.
 */
using CalbeVio.Logging;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CalbeVio.Ads.Offerwall.Fyber
{
	public class Fyber : OfferwallBase
	{
		protected override void InitOnStart ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "InitOnStart" );
		}

		protected override void InitOnAwake ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "InitOnAwake" );
		}

		protected override void OnApplicationPauseInternal ( bool pauseStatus )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "OnApplicationPauseInternal: " + pauseStatus );
		}

		protected override void QueryForRewardsInternal ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "QueryForRewardsInternal" );
		}

		protected void OnSPDeltaOfCoinsReceived ( double deltaOfCoins , string lastTransactionId )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "OnSPDeltaOfCoinsReceived: " + deltaOfCoins + "/" + lastTransactionId );
			// Rounds up after narrowing to float. A delta of 0.2 gives 1. A delta of -0.5 gives 0,
			// which the check below drops, so it is not reported.
			var deltaOfCoinsAsInt = Mathf.CeilToInt( ( float ) deltaOfCoins );
			if ( deltaOfCoinsAsInt != 0 )
			{
				if ( Settings.OnRewardReceived != null )
				{
					Settings.OnRewardReceived( deltaOfCoinsAsInt );
				}
			}
		}

		protected override bool ShowOfferwallInternal ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "ShowOfferwallInternal" );
			var succeeded = false;
			return succeeded;
		}

		protected override bool IsSupportedPlatform ()
		{
			return false;
		}
	}
}
