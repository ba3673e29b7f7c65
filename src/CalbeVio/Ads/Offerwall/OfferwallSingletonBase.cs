/*
 * Generic singleton base for each offerwall provider. It keeps the settings given to
 * RegisterSettings and forwards them to its Offerwall component when one exists on Android or iOS.
 * It re-forwards them from Start, and on resume it asks the settings to recompute provider
 * priorities.
 */
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Offerwall
{
	public abstract class OfferwallSingletonBase< T > : Singleton<T> , IOfferwallSingleton where T : MonoBehaviour
	{
		protected OfferwallBase Offerwall;
		protected OfferwallSettings Settings;

		protected abstract void InitOnStart ();

		private void Start ()
		{
			InitOnStart();
			if ( this.Settings != null )
			{
				// Replays settings registered before Start, so a component created in InitOnStart
				// also receives them.
				RegisterSettings( this.Settings );
			}
		}

		public bool ShowOfferwall ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "ShowOfferwall" );
			return this.Offerwall != null ? this.Offerwall.ShowOfferwall() : false;
		}

		public bool IsSupportedPlatformOrEditor ()
		{
			return BuildTarget.IsAnyAndroid() || BuildTarget.IsIOS();
		}

		public void RegisterSettings ( OfferwallSettings settings )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "RegisterSettings" );
			this.Settings = settings;
			if ( IsSupportedPlatformOrEditor() && Offerwall != null )
			{
				Offerwall.RegisterSettings( settings );
			}
		}

		private void OnApplicationPause ( bool pauseStatus )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "OnApplicationPause: " + pauseStatus );
			if ( !pauseStatus )
			{
				// Needs Settings to have been registered; RecomputePriorities itself skips work if
				// it ran within the last 60 minutes.
				Settings.RecomputePriorities();
			}
		}
	}
}
