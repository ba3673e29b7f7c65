/*
 * Drives the Chartboost SDK for two kinds of ad, fullscreen interstitials and a more-games page,
 * and keeps the base class's availability and open flags in step with SDK callbacks. On start it
 * configures and attaches the plugin, subscribes handlers to the SDK's static events, and
 * schedules a first cache for each kind after a short delay. A show needs both the local flag and
 * the SDK's own has-check. A display event marks the ad open, and a close or dismiss reports the
 * close through Settings and asks for the next cache. Network-related load failures are remembered
 * and retried when the app resumes from pause.
 */
using UnityEngine;
using ChartboostSDK;
using CalbeVio.Logging;
using CalbeVio.Target;

namespace CalbeVio.Ads.Interstitial.Chartboost
{
    public class Chartboost : InterstitialBase
    {
        /// <summary>
        /// Set by a network-related more-games load failure and consumed by OnApplicationPause on
        /// resume, which then schedules one delayed retry.
        /// </summary>
        private bool RetryMoreGamesLoad = false;
        private bool RetryInterstitialLoad = false;
        /// <summary>
        /// Every SDK call in this class uses this one location, so both kinds of ad are cached,
        /// checked and shown at the default location.
        /// </summary>
        private ChartboostSDK.CBLocation Location = ChartboostSDK.CBLocation.Default;

        /// <summary>
        /// Seconds waited by both delayed cache coroutines, at start and on each retry after
        /// resume.
        /// </summary>
        private const int DELAY_FOR_CACHE_IN_SECONDS = 2;

        protected override void InitOnStart()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnStart");
            }

            // On an unsupported platform nothing is attached or subscribed, and no cache is
            // requested.
            if (IsSupportedPlatform())
            {
                // Skips adding a second plugin component if one already exists in the scene; the
                // event handlers below are attached in either case.
                if (FindObjectOfType(typeof(ChartboostSDK.Chartboost)) == null)
                {
                    if (Logging.Logging.IsDebugging)
                    {
                        Logging.Logging.Info(this, "InitOnStart -- instantiate plugin");
                    }
                    // The same per-build app id and secret go into both the iOS and Android slots,
                    // and ChartboostSettings picks the value for the current build target.
                    CBSettings.Instance.SetIOSAppId(Settings.ChartboostSettings.GetAppId());
                    CBSettings.Instance.SetAndroidAppId(Settings.ChartboostSettings.GetAppId());
                    CBSettings.Instance.SetIOSAppSecret(Settings.ChartboostSettings.GetSecret());
                    CBSettings.Instance.SetAndroidAppSecret(Settings.ChartboostSettings.GetSecret());
                    CBSettings.Instance.SetAndroidPlatformIndex(0);

                    gameObject.AddComponent<ChartboostSDK.Chartboost>();
                }
                else if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Info(this, "InitOnStart -- do not instantiate plugin, as it is already attached");
                }

                // These are static SDK events; the handlers use the location argument only for
                // logging.
                ChartboostSDK.Chartboost.didCloseMoreApps += DidCloseMoreGames;
                ChartboostSDK.Chartboost.didCloseInterstitial += DidCloseInterstitial;
                ChartboostSDK.Chartboost.didCacheInterstitial += DidCacheInterstitial;
                ChartboostSDK.Chartboost.didCacheMoreApps += DidCacheMoreGames;
                ChartboostSDK.Chartboost.didDisplayInterstitial += DidDisplayInterstitial;
                ChartboostSDK.Chartboost.didDisplayMoreApps += DidDisplayMoreGames;
                ChartboostSDK.Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
                ChartboostSDK.Chartboost.didFailToLoadMoreApps += DidFailToLoadMoreGames;
                ChartboostSDK.Chartboost.didDismissInterstitial += DidDismissInterstitial;
                ChartboostSDK.Chartboost.didDismissMoreApps += DidDismissMoreGames;

                // Both caches start after DELAY_FOR_CACHE_IN_SECONDS rather than at once, and they
                // run independently of each other.
                StartCoroutine(CacheInterstitialDelayed());
                StartCoroutine(CacheMoreGamesDelayed());
            }
        }

        protected override void InitOnAwake()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnAwake");
            }
        }

        protected override bool ShowFullscreenInternal()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "ShowInterstitialInternal: " + (FullscreenAvailable + "/" + ChartboostSDK.Chartboost.hasInterstitial(Location)));
            }
            // The local flag and the SDK's hasInterstitial must both be true. If the flag is still
            // true after the SDK has dropped its ad, this returns false.
            if (IsSupportedPlatform() && FullscreenAvailable && ChartboostSDK.Chartboost.hasInterstitial(Location))
            {
                // With the flag cleared before showing, the later dismiss or close handler finds
                // it false, so CacheInterstitial asks the SDK again instead of returning early.
                FullscreenAvailable = false;
                ChartboostSDK.Chartboost.showInterstitial(Location);
                return true;
            }
            return false;
        }

        protected override bool ShowMoreGamesInternal()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "ShowMoreGamesInternal: " + (MoreGamesAvailable + "/" + ChartboostSDK.Chartboost.hasMoreApps(Location)));
            }
            // Like the fullscreen path, MoreGamesAvailable is cleared before showing, so the next
            // dismiss or close requests a new cache.
            if (IsSupportedPlatform() && MoreGamesAvailable && ChartboostSDK.Chartboost.hasMoreApps(Location))
            {
                MoreGamesAvailable = false;
                ChartboostSDK.Chartboost.showMoreApps(Location);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Delegates to the singleton's platform check, so this component and ChartboostSingleton
        /// agree on where ads run (Android or iOS by default).
        /// </summary>
        protected override bool IsSupportedPlatform()
        {
            return ChartboostSingleton.Instance.IsSupportedPlatformOrEditor();
        }

        /// <summary>
        /// Waits the fixed delay, then runs one cache check; used at start and for network retries
        /// after resume.
        /// </summary>
        private System.Collections.IEnumerator CacheInterstitialDelayed()
        {
            yield return new WaitForSeconds(DELAY_FOR_CACHE_IN_SECONDS);
            CacheInterstitial();
        }

        /// <summary>
        /// There are three outcomes. If the flag is already true, nothing happens. If the flag is
        /// false but the SDK already holds an interstitial, the flag becomes true and no request is
        /// sent. Otherwise cacheInterstitial is called and the flag stays false until
        /// DidCacheInterstitial sets it. After a show has cleared the flag, the SDK is always asked
        /// again.
        /// </summary>
        private void CacheInterstitial()
        {
            if (FullscreenAvailable)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "CacheInterstitial -- not as available");
                }
                return;
            }
            FullscreenAvailable = ChartboostSDK.Chartboost.hasInterstitial(Location);
            if (FullscreenAvailable)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "CacheInterstitial -- not as has and now available");
                }
                return;
            }
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "CacheInterstitial -- as not available");
            }
            ChartboostSDK.Chartboost.cacheInterstitial(Location);
        }

        private System.Collections.IEnumerator CacheMoreGamesDelayed()
        {
            yield return new WaitForSeconds(DELAY_FOR_CACHE_IN_SECONDS);
            CacheMoreGames();
        }

        /// <summary>
        /// Same three-way check as CacheInterstitial, applied to the more-games flag with
        /// hasMoreApps and cacheMoreApps.
        /// </summary>
        private void CacheMoreGames()
        {
            if (MoreGamesAvailable)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "CacheMoreGames -- not as available");
                }
                return;
            }
            MoreGamesAvailable = ChartboostSDK.Chartboost.hasMoreApps(Location);
            if (MoreGamesAvailable)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "CacheMoreGames -- not as has and now available");
                }
                return;
            }
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "CacheMoreGames -- as not available");
            }
            ChartboostSDK.Chartboost.cacheMoreApps(Location);
        }

        /// <summary>
        /// The closed callback fires only if DidDisplayInterstitial marked the ad open. The recache
        /// runs either way, and the open flag is cleared last.
        /// </summary>
        private void DidDismissInterstitial(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidDismissInterstitial: " + location);
            }
            if (FullscreenOpen)
            {
                Settings.InvokeInterstitialClosed();
            }
            CacheInterstitial();
            FullscreenOpen = false;
        }

        /// <summary>
        /// Same steps as DidDismissInterstitial. If both close and dismiss arrive, only the first
        /// reports a close, because it clears FullscreenOpen before the second runs.
        /// </summary>
        private void DidCloseInterstitial(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidCloseInterstitial: " + location);
            }
            if (FullscreenOpen)
            {
                Settings.InvokeInterstitialClosed();
            }
            CacheInterstitial();
            FullscreenOpen = false;
        }

        /// <summary>
        /// Marks a fullscreen ad as ready; ShowFullscreenInternal still repeats the SDK's
        /// has-check.
        /// </summary>
        private void DidCacheInterstitial(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidCacheInterstitial: " + location);
            }
            FullscreenAvailable = true;
        }

        /// <summary>
        /// The opened callback goes out through Settings before FullscreenOpen is set. The close
        /// handlers use this flag to decide whether to report a close.
        /// </summary>
        private void DidDisplayInterstitial(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidDisplayInterstitial: " + location);
            }
            Settings.InvokeInterstitialOpened();
            FullscreenOpen = true;
        }

        /// <summary>
        /// Any failure clears availability. Only InternetUnavailable and NetworkFailure arm a
        /// retry, which waits for the next resume; other errors schedule nothing here.
        /// </summary>
        private void DidFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidFailToLoadInterstitial: " + location + "/" + error);
            }
            FullscreenAvailable = false;
            if (error == ChartboostSDK.CBImpressionError.InternetUnavailable ||
                error == ChartboostSDK.CBImpressionError.NetworkFailure)
            {
                RetryInterstitialLoad = true;
            }
        }

        /// <summary>
        /// Mirrors DidDismissInterstitial for the more-games page, reporting through the same
        /// InvokeInterstitialClosed callback that fullscreen ads use.
        /// </summary>
        private void DidDismissMoreGames(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidDismissMoreGames: " + location);
            }
            if (MoreGamesOpen)
            {
                Settings.InvokeInterstitialClosed();
            }
            CacheMoreGames();
            MoreGamesOpen = false;
        }

        /// <summary>
        /// Same steps as DidDismissMoreGames, guarded by MoreGamesOpen in the same way.
        /// </summary>
        private void DidCloseMoreGames(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidCloseMoreGames: " + location);
            }
            if (MoreGamesOpen)
            {
                Settings.InvokeInterstitialClosed();
            }
            CacheMoreGames();
            MoreGamesOpen = false;
        }

        private void DidCacheMoreGames(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidCacheMoreGames: " + location);
            }
            MoreGamesAvailable = true;
        }

        /// <summary>
        /// Reports the opening through the same opened callback as fullscreen ads, then marks the
        /// page open.
        /// </summary>
        private void DidDisplayMoreGames(ChartboostSDK.CBLocation location)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidDisplayMoreGames: " + location);
            }
            Settings.InvokeInterstitialOpened();
            MoreGamesOpen = true;
        }

        /// <summary>
        /// Same retry rule as DidFailToLoadInterstitial, arming RetryMoreGamesLoad instead.
        /// </summary>
        private void DidFailToLoadMoreGames(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "DidFailToLoadMoreGames: " + location + "/" + error);
            }
            MoreGamesAvailable = false;
            if (error == ChartboostSDK.CBImpressionError.InternetUnavailable ||
                error == ChartboostSDK.CBImpressionError.NetworkFailure)
            {
                RetryMoreGamesLoad = true;
            }
        }

        /// <summary>
        /// Only a resume (pauseStatus false) acts. Each armed retry flag is cleared before its
        /// coroutine starts, so a second resume does not schedule a duplicate. A failure during the
        /// retry arms the flag again for the next resume.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);
            }
            if (IsSupportedPlatform())
            {
                if (!pauseStatus && RetryInterstitialLoad)
                {
                    RetryInterstitialLoad = false;
                    StartCoroutine(CacheInterstitialDelayed());
                }
                if (!pauseStatus && RetryMoreGamesLoad)
                {
                    RetryMoreGamesLoad = false;
                    StartCoroutine(CacheMoreGamesDelayed());
                }
            }
        }
    }
}
