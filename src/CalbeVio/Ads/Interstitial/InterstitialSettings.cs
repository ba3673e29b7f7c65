/*
 * Holds the per-network configuration and the priority orders in which ad networks are tried, and
 * passes opened and closed events to the app. Fullscreen priorities come from a delegate that is
 * called at construction and again on resume once more than an hour has passed; more-games
 * priorities are fixed. GetFullscreen and GetMoreGames first run Init once, which registers these
 * settings with each listed network's singleton. GetNextAvailable methods then return the first
 * network in priority order that reports an ad ready.
 */
using UnityEngine;
using System.Collections.Generic;
using CalbeVio.Ads.Interstitial.Chartboost;
using CalbeVio.Logging;
using CalbeVio.Ads.Multipurpose.AdMob;
using CalbeVio.Ads.Multipurpose.AmazonAds;
using CalbeVio.Ads.Multipurpose.Chartboost;
using CalbeVio.Ads.Multipurpose.IAd;
using CalbeVio.Singleton;
using CalbeVio.Threading;
using System;

namespace CalbeVio.Ads.Interstitial
{
	public class InterstitialSettings
	{
	    /// <summary>
	    /// Minimum age in minutes of the last fullscreen priority computation before a resume
	    /// recomputes it; the comparison is strictly greater-than.
	    /// </summary>
	    const int MINUTES_RECOMPUTE = 60;

		/// <summary>
		/// Set once by Init and never cleared, so registration runs a single time per instance.
		/// </summary>
		protected bool Initialized = false;
	
		private OnInterstitialOpenedDelegate OnInterstitialOpened;
		private OnInterstitialClosedDelegate OnInterstitialClosed;

        public IAdSettings IAdSettings
        {
            get;
            protected set;
        }

        public ChartboostSettings ChartboostSettings
        {
            get;
            protected set;
        }

        public AdMobSettings AdMobSettings
        {
            get;
            protected set;
        }

        public AmazonAdsSettings AmazonAdsSettings
        {
            get;
            protected set;
        }

        /// <summary>
        /// UTC time of the last priority computation, set in the constructor and on each recompute
        /// that passes the hour check.
        /// </summary>
        DateTime LastRecompute;
        private IList<InterstitialTypes> PrioritiesFullscreen
        {
            get;
            set;
        }

        public IList<InterstitialTypes> PrioritiesMoreGames
        {
            get;
            protected set;
        }

        /// <summary>
        /// Called at construction and by RecomputePrioritiesFullscreen; its result replaces
        /// PrioritiesFullscreen as a whole.
        /// </summary>
        public Func<IList<InterstitialTypes>> ComputePrioritiesFullscreen
        {
            get;
            protected set;
        }

        /// <summary>
        /// Only networks that are new in the result get RegisterSettings; networks that stay or
        /// drop out are left as they are. Example: old [Chartboost, AdMob] and new [AdMob, IAd]
        /// leave [IAd] after the removals, so only IAd is registered and the stored order becomes
        /// [AdMob, IAd]. Remove drops one match per old entry, so a duplicate in the new list
        /// survives one removal.
        /// </summary>
        public void RecomputePrioritiesFullscreen()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "RecomputePrioritiesFullscreen");
            }
            // If the last computation was 45 minutes ago, a resume does nothing. At 61 minutes it
            // recomputes and restarts the clock.
            if (DateTime.Now.ToUniversalTime().Subtract(LastRecompute).TotalMinutes > MINUTES_RECOMPUTE)
            {
                LastRecompute = DateTime.Now.ToUniversalTime();
                // This delegate may return null. An empty list is then stored as PrioritiesFullscreen,
                // so Init and GetNextAvailableFullscreen can still iterate it.
                var newPriorities = ComputePrioritiesFullscreen();
                // Copies are made so the removals below change neither the delegate's list nor the
                // stored one.
                var prioritiesNew = newPriorities != null ? new List<InterstitialTypes>(newPriorities) : new List<InterstitialTypes>(0);
                var prioritiesOld = PrioritiesFullscreen != null ? new List<InterstitialTypes>(PrioritiesFullscreen) : new List<InterstitialTypes>(0);
                foreach (var prioOld in prioritiesOld)
                {
                    prioritiesNew.Remove(prioOld);
                }
                foreach (var prioNew in prioritiesNew)
                {
                    // GetFullscreen runs Init first, so on the first lookup ever made, the old
                    // priorities are registered too.
                    var fullscreen = GetFullscreen(prioNew);
                    if (fullscreen != null)
                    {
                        fullscreen.RegisterSettings(this);
                    }
                }
                PrioritiesFullscreen = newPriorities ?? new List<InterstitialTypes>(0);
            }
        }

        #region Constructor
        /// <summary>
        /// Only the priority delegate and the more-games list are needed; each network settings
        /// object is optional and left null when omitted. The delegate runs once here to seed
        /// PrioritiesFullscreen, and the recompute clock starts at the same time.
        /// </summary>
        public InterstitialSettings(
            Func<IList<InterstitialTypes>> computePrioritiesFullscreen,
            IList<InterstitialTypes> prioritiesMoreGames,
            ChartboostSettings chartboostSettings = null, 
            AdMobSettings admobSettings = null, 
            AmazonAdsSettings amazonAdsSettings = null,
            IAdSettings iAdSettings = null,
			OnInterstitialOpenedDelegate callbackOpened = null,
			OnInterstitialClosedDelegate callbackClosed = null)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "ctor");
			}
            if (callbackOpened != null)
            {
				OnInterstitialOpened += callbackOpened;
            }
            if (callbackClosed != null)
            {
				OnInterstitialClosed += callbackClosed;
            }
            ChartboostSettings = chartboostSettings;
            AdMobSettings = admobSettings;
            AmazonAdsSettings = amazonAdsSettings;
            IAdSettings = iAdSettings;
            ComputePrioritiesFullscreen = computePrioritiesFullscreen;
            PrioritiesMoreGames = prioritiesMoreGames;
            PrioritiesFullscreen = ComputePrioritiesFullscreen();
            LastRecompute = DateTime.Now.ToUniversalTime();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Does nothing when no opened callback was given. Otherwise the call goes onto
		/// ThreadingHandler's main-thread queue instead of running inline, and the delegate is
		/// checked again when the queued action runs.
		/// </summary>
		public void InvokeInterstitialOpened()
		{
			if (OnInterstitialOpened != null)
			{
                ThreadingHandler.Instance.QueueOnMainThread(() =>
                    {
                        if (OnInterstitialOpened != null)
                        {
                            OnInterstitialOpened(); 
                        }
                    });
			}
		}

		/// <summary>
		/// Same queueing as InvokeInterstitialOpened, applied to the closed callback.
		/// </summary>
		public void InvokeInterstitialClosed()
		{
			if (OnInterstitialClosed != null)
			{
				ThreadingHandler.Instance.QueueOnMainThread(() =>
                    {
				        if (OnInterstitialClosed != null)
				        {
				            OnInterstitialClosed();
				        }
				    });
			}
        }

        public void Init()
        {
            if (!Initialized)
            {
				// The flag is set before the loops because GetFullscreen and GetMoreGames call
				// Init themselves. Setting it afterwards would make Init call itself again from
				// inside its own loop.
				Initialized = true;

                foreach (var prioFullscreen in PrioritiesFullscreen)
                {
                    var fullscreen = GetFullscreen(prioFullscreen);
                    if (fullscreen != null)
                    {
                        fullscreen.RegisterSettings(this);
                    }
                }
                foreach (var prioMoreGames in PrioritiesMoreGames)
                {
                    var moreGames = GetMoreGames(prioMoreGames);
                    if (moreGames != null)
                    {
                        moreGames.RegisterSettings(this);
                    }
                }
            }
        }

        /// <summary>
        /// Walks PrioritiesFullscreen in order and returns the first network whose HasFullscreen is
        /// true, or null if none is ready or the list is empty. With [Chartboost, AdMob] and only
        /// AdMob ready, AdMob is returned.
        /// </summary>
        public IFullscreenInterstitialSingleton GetNextAvailableFullscreen()
        {
            foreach (var prio in PrioritiesFullscreen)
            {
                var fullscreen = GetFullscreen(prio);
                if (fullscreen != null && fullscreen.HasFullscreen())
                {
                    return fullscreen;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Same walk over the fixed PrioritiesMoreGames, using HasMoreGames.
        /// </summary>
        public IMoreGamesSingleton GetNextAvailableMoreGames()
        {
            foreach (var prio in PrioritiesMoreGames)
            {
                var moreGames = GetMoreGames(prio);
                if (moreGames != null && moreGames.HasMoreGames())
                {
                    return moreGames;
                }
            }
            return null;
        }

        /// <summary>
        /// Both lookups return the same singleton for a given type; the two methods differ only in
        /// the interface the caller sees.
        /// </summary>
        public IFullscreenInterstitialSingleton GetFullscreen(InterstitialTypes interstitialType)
        {
            Init();
            return interstitialType.GetInterstitial();
        }

        public IMoreGamesSingleton GetMoreGames(InterstitialTypes interstitialType)
        {
            Init();
            return interstitialType.GetInterstitial();
        }
        #endregion
    }
}
