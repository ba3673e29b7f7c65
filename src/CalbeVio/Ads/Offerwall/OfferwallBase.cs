/*
 * Abstract MonoBehaviour for one offerwall provider. Unity's Awake and Start forward to the
 * subclass init hooks. Pause events go to the subclass and, when resuming on a supported platform,
 * also start reward polling. ShowOfferwall and RegisterSettings do nothing unless
 * IsSupportedPlatform holds.
 */
using CalbeVio.Logging;
using UnityEngine;

namespace CalbeVio.Ads.Offerwall
{
	public abstract class OfferwallBase : MonoBehaviour
	{
		/// <summary>
		/// Stays null until RegisterSettings runs on a supported platform; subclasses read the
		/// callbacks and provider settings from it.
		/// </summary>
		protected OfferwallSettings Settings;

		protected abstract bool IsSupportedPlatform ();

		protected abstract void OnApplicationPauseInternal ( bool pauseStatus );

		protected abstract void InitOnStart ();
		protected abstract void InitOnAwake ();

		protected abstract bool ShowOfferwallInternal ();

		protected abstract void QueryForRewardsInternal ();

		private void Start ()
		{
			InitOnStart();
		}

		private void Awake ()
		{
			InitOnAwake();
		}

		protected void QueryForRewards ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "QueryForRewards" );
			// Cancelling first keeps repeated calls from stacking timers; the query then runs now
			// and again 10 and 30 seconds later.
			CancelInvoke( "QueryForRewardsInternal" );
			QueryForRewardsInternal();
			Invoke( "QueryForRewardsInternal" , 10.0f );
			Invoke( "QueryForRewardsInternal" , 30.0f );
		}

		private void OnApplicationPause ( bool pauseStatus )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "OnApplicationPause: " + pauseStatus );
			OnApplicationPauseInternal( pauseStatus );
			if ( IsSupportedPlatform() && !pauseStatus )
			{
				QueryForRewards();
			}
		}

		public bool ShowOfferwall ()
		{
			if ( IsSupportedPlatform() )
			{
				return ShowOfferwallInternal();
			}
			return false;
		}

		public void RegisterSettings ( OfferwallSettings settings )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "registerSettings" );
			if ( IsSupportedPlatform() )
			{
				this.Settings = settings;
			}
		}

	}
}
