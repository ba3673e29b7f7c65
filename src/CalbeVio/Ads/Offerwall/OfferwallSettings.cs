/*
 * Shared offerwall configuration. It keeps the reward, opened and closed callbacks, per-provider
 * settings, and a caller-supplied priority function whose first entry picks the active
 * OfferwallType. Init registers these settings with the active provider's singleton, or with every
 * enum value when asked. RecomputePriorities re-runs the priority function at most hourly and
 * registers with newly listed providers.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Ads.Offerwall.Fyber;
using CalbeVio.Ads.Offerwall.Tapjoy;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Threading;

namespace CalbeVio.Ads.Offerwall
{
	public class OfferwallSettings
	{
		private const int MINUTES_RECOMPUTE = 60;

		public OnRewardReceivedDelegate OnRewardReceived;
		private OnOfferwallOpenedDelegate OnOfferwallOpened;
		private OnOfferwallClosedDelegate OnOfferwallClosed;

		protected bool Initialized;

		/// <summary>
		/// Starts at DateTime's default value, so the first RecomputePriorities call always finds
		/// far more than 60 minutes elapsed.
		/// </summary>
		private DateTime LastRecompute;

		public OfferwallSettings ( Func<IList<OfferwallTypes>> computePriorities , OnRewardReceivedDelegate callbackRewarded , OnOfferwallOpenedDelegate callbackOpened , OnOfferwallClosedDelegate callbackClosed ,
			TapjoySettings tapjoySettings = null , FyberSettings fyberSettings = null )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "ctor" );
			if ( callbackRewarded != null )
			{
				this.OnRewardReceived += callbackRewarded;
			}

			if ( callbackOpened != null )
			{
				this.OnOfferwallOpened += callbackOpened;
			}

			if ( callbackClosed != null )
			{
				this.OnOfferwallClosed += callbackClosed;
			}

			this.ComputePriorities = computePriorities;
			// The priority function is called once here and must not be null; a null or empty
			// result leaves OfferwallType null.
			var computedPriorities = computePriorities();
			this.OfferwallType = null;
			if ( computedPriorities != null && computedPriorities.Count > 0 )
				this.OfferwallType = computedPriorities[0];
			this.TapjoySettings = tapjoySettings;
			this.FyberSettings = fyberSettings;
		}

		public OfferwallTypes? OfferwallType { get; protected set; }

		public TapjoySettings TapjoySettings { get; set; }

		public FyberSettings FyberSettings { get; set; }

		public Func<IList<OfferwallTypes>> ComputePriorities { get; protected set; }

		public void InvokeOfferwallOpened ()
		{
			if ( OnOfferwallOpened != null )
			{
				ThreadingHandler.Instance.QueueOnMainThread( () =>
				{
					if ( OnOfferwallOpened != null )
					{
						OnOfferwallOpened();
					}
				} );
			}
		}

		public void InvokeOfferwallClosed ()
		{
			if ( OnOfferwallClosed != null )
			{
				ThreadingHandler.Instance.QueueOnMainThread( () =>
				{
					if ( OnOfferwallClosed != null )
					{
						OnOfferwallClosed();
					}
				} );
			}
		}

		public void RecomputePriorities ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "RecomputePriorities" );
			var now = DateTime.Now.ToUniversalTime();
			var minutesSinceLastRecomputation = now.Subtract( LastRecompute ).TotalMinutes;
			// Returns early within 60 minutes of the last run; for example, a call 45 minutes
			// after the previous one changes nothing.
			if ( minutesSinceLastRecomputation <= MINUTES_RECOMPUTE )
				return;
			LastRecompute = DateTime.Now.ToUniversalTime();
			var newPriorities = ComputePriorities();
			// Copies the new list and removes the active type, so only providers that were not
			// active get RegisterSettings. For example, with Tapjoy active and new priorities
			// [Fyber, Tapjoy], only Fyber is registered.
			var newPrioritiesWithoutActive = newPriorities != null ? new List<OfferwallTypes>( newPriorities ) : new List<OfferwallTypes>( 0 );
			var currentOfferwallTypes = OfferwallType != null ? new List<OfferwallTypes>{OfferwallType.Value} : new List<OfferwallTypes>( 0 );
			foreach ( var newPriorityWithoutActiveType in currentOfferwallTypes )
				newPrioritiesWithoutActive.Remove( newPriorityWithoutActiveType );
			foreach ( var leftOverType in newPrioritiesWithoutActive )
			{
				var offerwall = GetOfferwall( leftOverType );
				if ( offerwall != null )
					offerwall.RegisterSettings( this );
			}
			OfferwallType = null;
			if ( newPriorities != null && newPriorities.Count > 0 )
				OfferwallType = newPriorities[0];
		}

		public void Init ( bool initAllTypes = false )
		{
			// Initialized is set before the registration calls, so the nested Init inside
			// GetOfferwall returns at once and registration happens only once per instance.
			if ( Initialized )
				return;
			Initialized = true;
			if ( initAllTypes )
			{
				foreach ( OfferwallTypes offerwallType in Enum.GetValues( typeof ( OfferwallTypes ) ) )
				{
					var offerwall = GetOfferwall( offerwallType );
					if ( offerwall != null )
						offerwall.RegisterSettings( this );
				}
			}
			else
			{
				var offerwall = GetOfferwall();
				if ( offerwall != null )
					offerwall.RegisterSettings( this );
			}
		}

		public IOfferwallSingleton GetOfferwall ()
		{
			Init();
			return GetOfferwall( OfferwallType );
		}

		public IOfferwallSingleton GetOfferwall ( OfferwallTypes? offerwallType )
		{
			Init();
			if ( OfferwallType == null )
			{
				// With no active type this tries a recompute, which still respects the 60-minute
				// gap; the result uses the argument passed in, not the recomputed type.
				RecomputePriorities();
			}
			return offerwallType.HasValue ? offerwallType.GetOfferwall() : null;
		}
	}
}
