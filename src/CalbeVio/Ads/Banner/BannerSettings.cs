/*
 * Holds per-network ad settings and an ordered banner priority list produced by a caller-supplied
 * function, and resolves banner types to singletons through GetBanner. The first call to
 * GetBanner, Init or GetNextAvailableBanner registers these settings with every banner in the
 * initial list. Later, RecomputePrioritiesBanner refreshes the list at most once per interval and
 * registers settings only with types that newly appear. GetNextAvailableBanner walks the list in
 * order and returns the first banner that reports one ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Ads.Multipurpose.AdMob;
using CalbeVio.Ads.Multipurpose.AmazonAds;
using CalbeVio.Ads.Multipurpose.IAd;

namespace CalbeVio.Ads.Banner {
    using Logging = CalbeVio.Logging.Logging;

    public class BannerSettings {
        private const int MINUTES_RECOMPUTE = 60; // recompute every X minutes

        protected bool Initialized;
        private DateTime LastRecompute;

        public BannerSettings(Func<IList<BannerTypes>> computePrioritiesBanner, AdMobSettings admobSettings = null,
            AmazonAdsSettings amazonAdsSettings = null, IAdSettings iAdSettings = null) {
            if (Logging.IsDebugging) {
                Logging.Info(this, "ctor");
            }
            AdMobSettings = admobSettings;
            AmazonAdsSettings = amazonAdsSettings;
            IAdSettings = iAdSettings;

            ComputePrioritiesBanner = computePrioritiesBanner;
            // The priority function runs once here, and the recompute clock starts now, so the
            // first recompute can take effect only after MINUTES_RECOMPUTE minutes.
            PrioritiesBanner = ComputePrioritiesBanner.Invoke();
            LastRecompute = DateTime.Now.ToUniversalTime(); // init
        }

        public AmazonAdsSettings AmazonAdsSettings { get; protected set; }

        public IAdSettings IAdSettings { get; protected set; }

        public AdMobSettings AdMobSettings { get; protected set; }

        private IList<BannerTypes> PrioritiesBanner { get; set; }

        public Func<IList<BannerTypes>> ComputePrioritiesBanner { get; protected set; }

        public void RecomputePrioritiesBanner() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "RecomputePrioritiesBanner");
            }

            // Throttle: with 60 minutes configured, a call 59 or exactly 60 minutes after the last
            // recompute returns early, while one at 61 minutes proceeds.
            if (DateTime.Now.ToUniversalTime().Subtract(LastRecompute).TotalMinutes <= MINUTES_RECOMPUTE) {
                // only recompute every X minutes!
                return;
            }

            LastRecompute = DateTime.Now.ToUniversalTime();

            // Copies are made so that removing entries never touches the function's result or the
            // stored list, and a null result is treated as empty.
            var newPriorities = ComputePrioritiesBanner.Invoke();
            var oldPriorities = (newPriorities != null)
                ? new List<BannerTypes>(newPriorities)
                : new List<BannerTypes>(0);
            var currentPriorities = (PrioritiesBanner != null)
                ? new List<BannerTypes>(PrioritiesBanner)
                : new List<BannerTypes>(0);
            // Remove all current ones from old priorities,
            //    as they are currently not dirty (used, and will not change)
            foreach (var current in currentPriorities) {
                // Each current type removes one matching entry, leaving only newly added types;
                // e.g. current [AdMob] and new [AdMob, B] leaves [B], so only B gets these
                // settings registered.
                oldPriorities.Remove(current);
            }
            // register settings for all those that became dirty
            //    (for instance when switching ad networks)
            foreach (var dirty in oldPriorities) {
                var ad = GetBanner(dirty);
                if (ad != null) {
                    ad.RegisterSettings(this);
                }
            }
            // store new priorities
            PrioritiesBanner = newPriorities ?? new List<BannerTypes>(0);
        }

        public void Init() {
            if (!Initialized) {
                // Set before the loop because each GetBanner call re-enters Init, and the flag
                // stops that from recursing.
                Initialized = true;

                foreach (var prio in PrioritiesBanner) {
                    var ad = GetBanner(prio);
                    if (ad != null) {
                        ad.RegisterSettings(this);
                    }
                }
            }
        }

        public IBannerSingleton GetNextAvailableBanner() {
            foreach (var prio in PrioritiesBanner) {
                var ad = GetBanner(prio);
                if (ad != null && ad.HasBanner()) {
                    // use the first one available
                    return ad;
                }
            }
            // Null when no type in the list resolves to a banner that has one ready.
            return null;
        }

        public IBannerSingleton GetBanner(BannerTypes bannerType) {
            Init();
            return bannerType.GetBanner();
        }
    }
}
