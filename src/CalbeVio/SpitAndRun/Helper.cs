/*
 * Builds and caches the settings objects that configure this game's networking, analytics,
 * persistence, billing, ads, social, expansion-file, localisation and rating modules, one static
 * field per object. Each getter constructs its object on the first call and returns that same
 * instance on every later call, ignoring any new arguments. Module getters call Init on the new
 * object, or queue it to the main thread for billing and social, while per-provider getters only
 * construct. Getters reuse each other, and ad getters read their provider order from the passed
 * network's external settings handler. The two round-robin helpers at the end cycle through
 * interstitial and video providers, keeping their start position in static fields.
 */
using CalbeVio.Network;
using CalbeVio.Singleton;
using UnityEngine;
using System;
using System.Collections.Generic;
using CalbeVio.Infrastructure;
using CalbeVio.Threading;
using CalbeVio.Ads.Banner;
using CalbeVio.Ads.Multipurpose.Chartboost;
using CalbeVio.Ads.Multipurpose.AdMob;
using CalbeVio.Ads.Multipurpose.AmazonAds;
using CalbeVio.Ads.Multipurpose.IAd;
using CalbeVio.Ads.Video.AdColony;
using CalbeVio.Ads.Video.UnityAds;
using CalbeVio.Ads.Offerwall.Tapjoy;
using CalbeVio.Ads.Offerwall.Fyber;
using CalbeVio.Analytics;
using CalbeVio.Persistence;
using CalbeVio.Localisation;
using CalbeVio.Rating;
using CalbeVio.Social;
using CalbeVio.Logging;
using CalbeVio.ExpansionFiles;
using CalbeVio.Ads.Interstitial;
using CalbeVio.Ads.Survey;
using CalbeVio.Ads.Survey.Pollfish;
using CalbeVio.Ads.Video;
using CalbeVio.Ads.Offerwall;
using CalbeVio.Social.GameCenter;
using CalbeVio.Social.GameCircle;
using CalbeVio.Social.GooglePlayGames;
using CalbeVio.Social.Facebook;
using CalbeVio.Social.EditorDummy;
using CalbeVio.Billing;

namespace CalbeVio.SpitAndRun {
	public class Helper {
		#region Constants

		/// <summary>
		/// Shared by the Google Play billing settings and the expansion files settings, so both
		/// receive the same value.
		/// </summary>
		private const string GOOGLEPLAY_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		/// <summary>
		/// Seconds in a day (24 × 60 × 60 = 86400), passed as the third argument when the external
		/// settings configuration is built.
		/// </summary>
		private const int ONE_DAY = 86400;
		/// <summary>
		/// Kept as a string because the external-settings defaults dictionary holds string values;
		/// 30 × 60 = 1800 is the default for the delivery attempts interval.
		/// </summary>
		private const string THIRTY_MINUTES_STRING = "1800";

		/// <summary>
		/// Passed to RatingSettings together with the Google and Amazon package names; the iOS
		/// package name also goes to IOSBillingSettings.
		/// </summary>
		private const string ID_IOS = "YOUR_APP_STORE_ID";

		private const string PACKAGE_IOS = "com.calbevio.spitNRun";
		private const string PACKAGE_GOOGLE = "com.calbevio.spitandrun.android.googleplay";
		private const string PACKAGE_AMAZON = "com.calbevio.spitandrun.android.amazon";
		#endregion

		#region Variables
		//google play
		private const string IAPMaxDeliveryAttempts = "IAPV1MaxDeliveryAttempts";
		/// <summary>
		/// These two keys, like the other remote keys, are read through the network's
		/// ExternalSettingsHandler, and their fallback values are set in
		/// GetExternalSettingsConfiguration.
		/// </summary>
		private const string IAPDeliveryAttemptsInterval = "IAPV1DeliveryAttemptsInterval";
		// iOS
		private const string IAPVerifyIOS = "IAPV1VerifyIOS";
		private const string AdV1ISIOSChartboostOrderNum = "AdV1ISIOSChartboostOrderNum";
		private const string AdV1ISIOSAdMobOrderNum = "AdV1ISIOSAdMobOrderNum";
		private const string AdV1ISIOSAmazonOrderNum = "AdV1ISIOSAmazonOrderNum";
		private const string AdV1ISIOSIAdOrderNum = "AdV1ISIOSIAdOrderNum";
		private const string AdV1VidIOSChartboostOrderNum = "AdV1VidIOSChartboostOrderNum";
		private const string AdV1VidIOSUnityOrderNum = "AdV1VidIOSUnityOrderNum";
		private const string AdV1VidIOSAdColonyOrderNum = "AdV1VidIOSAdColonyOrderNum";
		private const string AdV1SVIOSPollfishOrderNum = "AdV1SVIOSPollfishOrderNum";
		private const string AdV1OWIOSTapjoyOrderNum = "AdV1OWIOSTapjoyOrderNum";
		// Amazon
		private const string IAPVerifyAmazon = "IAPV1VerifyAmazon";
		private const string AdV1ISAmazonChartboostOrderNum = "AdV1ISAmazonChartboostOrderNum";
		private const string AdV1ISAmazonAmazonOrderNum = "AdV1ISAmazonAmazonOrderNum";
		private const string AdV1VidAmazonChartboostOrderNum = "AdV1VidAmazonChartboostOrderNum";
		private const string AdV1VidAmazonUnityOrderNum = "AdV1VidAmazonUnityOrderNum";
		private const string AdV1VidAmazonAdColonyOrderNum = "AdV1VidAmazonAdColonyOrderNum";
		private const string AdV1SVAmazonPollfishOrderNum = "AdV1SVAmazonPollfishOrderNum";
		private const string AdV1OWAmazonTapjoyOrderNum = "AdV1OWAmazonTapjoyOrderNum";
		// Google Play
		private const string IAPVerifyGP = "IAPV1VerifyGP";
		/// <summary>
		/// Each Google Play key here has a default in GetExternalSettingsConfiguration and is read
		/// by a priority function or by GetIAPVerify, so renaming one also needs its default entry
		/// changed.
		/// </summary>
		private const string AdV1ISGPChartboostOrderNum = "AdV1ISGPChartboostOrderNum";
		private const string AdV1ISGPAdMobOrderNum = "AdV1ISGPAdMobOrderNum";
		private const string AdV1ISGPAmazonOrderNum = "AdV1ISGPAmazonOrderNum";
		private const string AdV1VidGPChartboostOrderNum = "AdV1VidGPChartboostOrderNum";
		private const string AdV1VidGPUnityOrderNum = "AdV1VidGPUnityOrderNum";
		private const string AdV1VidGPAdColonyOrderNum = "AdV1VidGPAdColonyOrderNum";
		private const string AdV1SVGPPollfishOrderNum = "AdV1SVGPPollfishOrderNum";
		private const string AdV1OWGPTapjoyOrderNum = "AdV1OWGPTapjoyOrderNum";

		/// <summary>
		/// Cache fields: null means "not built yet". Nothing in this class resets them, so each
		/// object keeps the arguments it got on its first call for as long as the process runs.
		/// </summary>
		private static ExternalSettingsConfiguration ExternalSettingsConfiguration;
		private static ApplicationConfiguration ApplicationConfiguration;
		private static AnalyticsSettings AnalyticsSettings;
		private static NetworkSettings NetworkSettings;
		private static PersistenceSettings PersistenceSettings;
		private static ChartboostSettings ChartboostSettings;
		private static AdMobSettings AdMobSettings;
		private static AmazonAdsSettings AmazonAdsSettings;
		private static IAdSettings IAdSettings;
		private static InterstitialSettings InterstitialSettings;
		private static BannerSettings BannerSettings;
		private static BillingSettings BillingSettings;
		private static PollfishSettings PollfishSettings;
		private static SurveySettings SurveySettings;
		private static AdColonySettings AdColonySettings;
		private static UnityAdsSettings UnityAdsSettings;
		private static VideoSettings VideoSettings;
		private static TapjoySettings TapjoySettings;
		private static FyberSettings FyberSettings;
		private static OfferwallSettings OfferwallSettings;
		private static GameCenterSettings GameCenterSettings;
		private static GameCircleSettings GameCircleSettings;
		private static GooglePlayGamesSettings GooglePlayGamesSettings;
		private static FacebookSettings FacebookSettings;
		private static EditorSocialSettings EditorSocialSettings;
		private static SocialSettings SocialSettings;
		private static ExpansionFilesSettings ExpansionFilesSettings;
		private static LocalisationSettings LocalisationSettings;
		private static RatingSettings RatingSettings;

		/// <summary>
		/// Start points for the round-robin helpers. Interstitials begin at AdMob, and the video
		/// cursor begins at the enum's default value because it has no initialiser.
		/// </summary>
		private static InterstitialTypes NextRandomInterstitialType = InterstitialTypes.AdMob;
		private static VideoTypes NextRandomVideoType;
		#endregion

		#region IAP
		/// <summary>
		/// Reads the Google Play verification flag. The default entry is "1", so verification is on
		/// until the remote settings say otherwise.
		/// </summary>
		public static bool GetIAPVerify(ExternalSettingsHandler externalSettings) {
			return externalSettings.GetBool(IAPVerifyGP);
		}

		/// <summary>
		/// Falls back to the default of 100 when the remote settings hold no value.
		/// </summary>
		public static int GetIAPMaxDeliveryAttempts(ExternalSettingsHandler externalSettings) {
			return externalSettings.GetInt(IAPMaxDeliveryAttempts);
		}

		/// <summary>
		/// Falls back to the 1800 default set in GetExternalSettingsConfiguration.
		/// </summary>
		public static int GetIAPDeliveryAttemptsInterval(ExternalSettingsHandler externalSettings) {
			return externalSettings.GetInt(IAPDeliveryAttemptsInterval);
		}
		#endregion

		#region Network
		/// <summary>
		/// Built only through GetNetworkSettings. The onPersist callback from that first call is
		/// kept, and any callback passed later is dropped because the cached configuration is
		/// returned instead.
		/// </summary>
		private static ExternalSettingsConfiguration GetExternalSettingsConfiguration(Action<List<List<string>>> onPersist) {
			if (ExternalSettingsConfiguration == null) {
				// These defaults fill every key the getters read. With them, AdMob is 1,
				// Chartboost 2 and AmazonAds 3 for interstitials; Chartboost 1, UnityAds 2 and
				// AdColony 3 for video; and Pollfish and Tapjoy 1 each.
				var defaultValuesForExternalSettings = new Dictionary<string, string>();
				defaultValuesForExternalSettings.Add(IAPMaxDeliveryAttempts, "100");
				defaultValuesForExternalSettings.Add(IAPDeliveryAttemptsInterval, THIRTY_MINUTES_STRING);
				defaultValuesForExternalSettings.Add(IAPVerifyGP, "1");
				defaultValuesForExternalSettings.Add(AdV1ISGPChartboostOrderNum, "2");
				defaultValuesForExternalSettings.Add(AdV1ISGPAdMobOrderNum, "1");
				defaultValuesForExternalSettings.Add(AdV1ISGPAmazonOrderNum, "3");
				defaultValuesForExternalSettings.Add(AdV1VidGPChartboostOrderNum, "1");
				defaultValuesForExternalSettings.Add(AdV1VidGPUnityOrderNum, "2");
				defaultValuesForExternalSettings.Add(AdV1VidGPAdColonyOrderNum, "3");
				defaultValuesForExternalSettings.Add(AdV1SVGPPollfishOrderNum, "1");
				defaultValuesForExternalSettings.Add(AdV1OWGPTapjoyOrderNum, "1");
				ExternalSettingsConfiguration = new ExternalSettingsConfiguration(defaultValuesForExternalSettings, onPersist, Helper.ONE_DAY);
			}
			return ExternalSettingsConfiguration;
		}

		/// <summary>
		/// No Init call is made here; the configuration is handed to NetworkSettings, which is
		/// initialised in GetNetworkSettings.
		/// </summary>
		public static ApplicationConfiguration GetApplicationConfiguration() {
			if (ApplicationConfiguration == null) {
				ApplicationConfiguration = new ApplicationConfiguration("spitrun", "YOUR_APPLICATION_KEY", "YOUR_APPLICATION_SECRET");
			}
			return ApplicationConfiguration;
		}
		#endregion

		#region Analytics
		/// <summary>
		/// Persistence, billing and expansion files all obtain their analytics instance through
		/// this getter, so whichever of them is requested first also creates and initialises
		/// analytics.
		/// </summary>
		public static AnalyticsSettings GetAnalyticsSettings() {
			if (AnalyticsSettings == null) {
				AnalyticsSettings = new AnalyticsSettings("YOUR_ANALYTICS_TRACKING_ID", true, 15, 5, 100, false, false, 1800);
				AnalyticsSettings.Init();
			}
			return AnalyticsSettings;
		}
		#endregion

		#region Networking
		/// <summary>
		/// Calling this first also creates the application and external settings configurations.
		/// Every ad, billing and social getter takes the returned NetworkSettings and reaches the
		/// external settings handler through GetNetwork().
		/// </summary>
		public static NetworkSettings GetNetworkSettings(Action<List<List<string>>> onPersistExternalSettings = null) {
			if (NetworkSettings == null) {
				// The choice is made once, from the system language at first call. Chinese selects
				// the Google servers over plain Http, and any other language selects the own
				// servers over Https.
				bool asia = Application.systemLanguage == SystemLanguage.Chinese;
				var servers = asia ? Servers.Google : Servers.Own;
				var protocol = asia ? Protocols.Http : Protocols.Https;
				NetworkSettings = new NetworkSettings(GetApplicationConfiguration(), GetExternalSettingsConfiguration(onPersistExternalSettings), servers, protocol);
				NetworkSettings.Init();
			}
			return NetworkSettings;
		}
		#endregion

		#region Persistence
		/// <summary>
		/// The file-system password is used only on the first call; later calls return the existing
		/// settings whatever password they pass.
		/// </summary>
		public static PersistenceSettings GetPersistenceSettings(string passwordFileSystem) {
			if (PersistenceSettings == null) {
				PersistenceSettings = new PersistenceSettings(GetAnalyticsSettings().GetAnalytics(), passwordFileSystem);
				PersistenceSettings.Init();
			}
			return PersistenceSettings;
		}
		#endregion

		#region Chartboost
		private static ChartboostSettings GetChartboostSettings() {
			if (ChartboostSettings == null) {
				ChartboostSettings = new ChartboostSettings("YOUR_CHARTBOOST_APP_ID_1", "YOUR_CHARTBOOST_APP_SIGNATURE_1",
					"YOUR_CHARTBOOST_APP_ID_2", "YOUR_CHARTBOOST_APP_SIGNATURE_2",
					"YOUR_CHARTBOOST_APP_ID_3", "YOUR_CHARTBOOST_APP_SIGNATURE_3"
					);
			}
			return ChartboostSettings;
		}
		#endregion

		#region AdMob
		private static AdMobSettings GetAdMobSettings() {
			if (AdMobSettings == null) {
				AdMobSettings = new AdMobSettings("YOUR_ADMOB_UNIT_ID_1", "YOUR_ADMOB_UNIT_ID_2",
					"YOUR_ADMOB_UNIT_ID_3", "YOUR_ADMOB_UNIT_ID_4", "YOUR_ADMOB_UNIT_ID_4",
					"YOUR_ADMOB_UNIT_ID_5");
			}
			return AdMobSettings;
		}
		#endregion

		#region AmazonAds
		private static AmazonAdsSettings GetAmazonAdsSettings() {
			if (AmazonAdsSettings == null) {
				AmazonAdsSettings = new AmazonAdsSettings("YOUR_AMAZON_APP_KEY_1", "YOUR_AMAZON_APP_KEY_1", "YOUR_AMAZON_APP_KEY_2");
				// Both flags copy Logging.IsDebugging at creation time, so turning debugging on
				// later does not change this cached object.
				AmazonAdsSettings.Logging = Logging.Logging.IsDebugging;
				AmazonAdsSettings.Testing = Logging.Logging.IsDebugging;
			}
			return AmazonAdsSettings;
		}
		#endregion

		#region IAd
		private static IAdSettings GetIAdSettings() {
			if (IAdSettings == null) {
				IAdSettings = new IAdSettings();
			}
			return IAdSettings;
		}
		#endregion

		#region Interstitial
		/// <summary>
		/// The priority function and the two callbacks are bound on the first call only. Later
		/// calls return the cached settings even if they pass different callbacks.
		/// </summary>
		public static InterstitialSettings GetInterstitialSettings(NetworkSettings networkSettings, OnInterstitialOpenedDelegate callbackOpened, OnInterstitialClosedDelegate callbackClosed) {
			if (InterstitialSettings == null) {
				var externalSettings = networkSettings.GetNetwork().ExternalSettingsHandler;
				// The order numbers are read each time this function runs, not when it is built,
				// so a later change in the external settings shows up on the next run.
				Func<IList<InterstitialTypes>> computePrioritiesFullscreen = () => {
					var orderHelper = new OrderHelper<int, InterstitialTypes>();
					// Each provider is paired with its remote order number and handed to
					// OrderHelper; the list returned by GetSortedItems is what the interstitial
					// settings receive.
					orderHelper.Add(externalSettings.GetInt(AdV1ISGPAdMobOrderNum), InterstitialTypes.AdMob);
					orderHelper.Add(externalSettings.GetInt(AdV1ISGPAmazonOrderNum), InterstitialTypes.AmazonAds);
					orderHelper.Add(externalSettings.GetInt(AdV1ISGPChartboostOrderNum), InterstitialTypes.Chartboost);
					var list = orderHelper.GetSortedItems();
					if (Logging.Logging.IsDebugging) {
						foreach (var value in list) {
							Logging.Logging.Info(typeof(Helper), "computePrioritiesFullscreen: " + value);
						}
					}
					return list;
				};
				// The Chartboost, AdMob, AmazonAds and IAd provider settings are fetched or
				// created here, so they are shared with the banner and video settings built later.
				InterstitialSettings = new InterstitialSettings(computePrioritiesFullscreen, new List<InterstitialTypes> { InterstitialTypes.Chartboost }, GetChartboostSettings(), GetAdMobSettings(), GetAmazonAdsSettings(), GetIAdSettings(), callbackOpened, callbackClosed);
				InterstitialSettings.Init();
			}
			return InterstitialSettings;
		}
		#endregion

		#region Banner
		/// <summary>
		/// The banner order is fixed in code (AdMob 1, AmazonAds 2) rather than read from the
		/// external settings, so remote values cannot reorder banners.
		/// </summary>
		public static BannerSettings GetBannerSettings(NetworkSettings networkSettings) {
			if (BannerSettings == null) {
				Func<IList<BannerTypes>> computePriorities = () => {
					var orderHelper = new OrderHelper<int, BannerTypes>();
					orderHelper.Add(1, BannerTypes.AdMob);
					orderHelper.Add(2, BannerTypes.AmazonAds);
					var list = orderHelper.GetSortedItems();
					if (Logging.Logging.IsDebugging) {
						foreach (var value in list) {
							Logging.Logging.Info(typeof(Helper), "computePrioritiesBanner: " + value);
						}
					}
					return list;
				};
				BannerSettings = new BannerSettings(computePriorities, GetAdMobSettings(), GetAmazonAdsSettings(), GetIAdSettings());
				BannerSettings.Init();
			}
			return BannerSettings;
		}
		#endregion

		#region Billing
		/// <summary>
		/// All mappings and callbacks are bound on the first call only. Later calls return the
		/// cached billing settings unchanged.
		/// </summary>
		public static BillingSettings GetBillingSettings(NetworkSettings networkSettings,
			List<ItemDefinition> itemDefinitions, Dictionary<string, string> googlePlayMapping, Dictionary<string, string> amazonMapping, Dictionary<string, string> iOSMapping,
			Action<bool> onInitialized, Action<Item> onSucceeded, Action<Item, string> onSucceededButPotentiallyCracked,
			Action<Item> onCancelled, Action<Item> onFailed, Action<Item> onRefunded, Action<bool> onRestored, Action<Item, string, bool> onError, Action<List<List<string>>> onPersist) {
			if (BillingSettings == null) {
				// The three function arguments look up the network's external settings each time
				// they run, so the delivery limits and verification flag follow remote updates
				// instead of being frozen at construction.
				BillingSettings = new BillingSettings(itemDefinitions, networkSettings.GetNetwork(), GetAnalyticsSettings().GetAnalytics(), true, true,
					() => { return GetIAPMaxDeliveryAttempts(networkSettings.GetNetwork().GetExternalSettings()); }, () => { return GetIAPDeliveryAttemptsInterval(networkSettings.GetNetwork().GetExternalSettings()); },
					() => {
						return GetIAPVerify(networkSettings.GetNetwork().ExternalSettingsHandler);
					},
					new GooglePlayBillingSettings(GOOGLEPLAY_KEY, googlePlayMapping),
					new AmazonBillingSettings(amazonMapping), new IOSBillingSettings(PACKAGE_IOS, iOSMapping),
					onInitialized, onSucceeded, onSucceededButPotentiallyCracked,
					onCancelled, onFailed, onRefunded, onRestored, onError, onPersist);
				// Init is queued to run on the main thread rather than called here. The returned
				// object may therefore not be initialised yet when this method returns.
				Singleton<ThreadingHandler>.Instance.QueueOnMainThread(() => { BillingSettings.Init(); });
			}
			return BillingSettings;
		}
		#endregion

		#region Pollfish
		/// <summary>
		/// The multiplier and maximum reward are fixed by whichever survey call comes first.
		/// </summary>
		private static PollfishSettings GetPollfishSettings(float multiplierPerCent, int maxReward) {
			if (PollfishSettings == null) {
				PollfishSettings = new PollfishSettings("YOUR_POLLFISH_API_KEY_1", "YOUR_POLLFISH_API_KEY_2", "YOUR_POLLFISH_API_KEY_3",
					multiplierPerCent, maxReward);
			}
			return PollfishSettings;
		}
		#endregion

		#region Survey
		/// <summary>
		/// Only Pollfish is ranked, so the priority list holds one entry whatever its order number
		/// is.
		/// </summary>
		public static SurveySettings GetSurveySettings(NetworkSettings networkSettings, OnSurveyFinishedDelegate finishedDelegate, OnSurveyOpenedDelegate openedDelegate, OnSurveyClosedDelegate closedDelegate,
			float multiplierPerCent, int maxReward) {
			if (SurveySettings == null) {
				var externalSettings = networkSettings.GetNetwork().ExternalSettingsHandler;
				Func<IList<SurveyTypes>> computePriorities = () => {
					var orderHelper = new OrderHelper<int, SurveyTypes>();
					orderHelper.Add(externalSettings.GetInt(AdV1SVGPPollfishOrderNum), SurveyTypes.Pollfish);
					var list = orderHelper.GetSortedItems();
					if (Logging.Logging.IsDebugging) {
						foreach (var value in list) {
							Logging.Logging.Info(typeof(Helper), "computePrioritiesSurvey: " + value);
						}
					}
					return list;
				};
				SurveySettings = new SurveySettings(computePriorities, finishedDelegate, openedDelegate, closedDelegate, GetPollfishSettings(multiplierPerCent, maxReward));
				SurveySettings.Init();
			}
			return SurveySettings;
		}
		#endregion

		#region AdColony
		private static AdColonySettings GetAdColonySettings() {
			if (AdColonySettings == null) {
				AdColonySettings = new AdColonySettings("YOUR_ADCOLONY_APP_ID_1", "YOUR_ADCOLONY_ZONE_ID_1", "YOUR_ADCOLONY_APP_ID_2", "YOUR_ADCOLONY_ZONE_ID_2", "YOUR_ADCOLONY_APP_ID_3", "YOUR_ADCOLONY_ZONE_ID_3", "1.0");
			}
			return AdColonySettings;
		}
		#endregion

		#region UnityAds
		private static UnityAdsSettings GetAUnityAdsSettings() {
			if (UnityAdsSettings == null) {
				UnityAdsSettings = new UnityAdsSettings("YOUR_UNITY_ADS_GAME_ID_1", "YOUR_UNITY_ADS_GAME_ID_2", "YOUR_UNITY_ADS_GAME_ID_3", 2, 10, false);
			}
			return UnityAdsSettings;
		}
		#endregion

		#region Video
		/// <summary>
		/// The callbacks and priority function come from the first call. The priority function
		/// reads the three video order numbers on each run; with the defaults they are Chartboost
		/// 1, UnityAds 2 and AdColony 3.
		/// </summary>
		public static VideoSettings GetVideoSettings(NetworkSettings networkSettings, OnVideoRewardedDelegate callbackRewarded, OnVideoOpenedDelegate callbackOpened, OnVideoClosedDelegate callbackClosed) {
			if (VideoSettings == null) {
				var externalSettings = networkSettings.GetNetwork().ExternalSettingsHandler;
				Func<IList<VideoTypes>> computePriorities = () => {
					var orderHelper = new OrderHelper<int, VideoTypes>();
					orderHelper.Add(externalSettings.GetInt(AdV1VidGPUnityOrderNum), VideoTypes.UnityAds);
					orderHelper.Add(externalSettings.GetInt(AdV1VidGPChartboostOrderNum), VideoTypes.Chartboost);
					orderHelper.Add(externalSettings.GetInt(AdV1VidGPAdColonyOrderNum), VideoTypes.AdColony);
					var list = orderHelper.GetSortedItems();
					if (Logging.Logging.IsDebugging) {
						foreach (var value in list) {
							Logging.Logging.Info(typeof(Helper), "computePriorities: " + value);
						}
					}
					return list;
				};
				// The AdColony, Chartboost and Unity Ads settings are created here if absent; the
				// Chartboost object is the same one the interstitial settings use.
				VideoSettings = new VideoSettings(callbackRewarded, callbackOpened, callbackClosed, computePriorities,
					GetAdColonySettings(), GetChartboostSettings(), GetAUnityAdsSettings());
				VideoSettings.Init();
			}
			return VideoSettings;
		}
		#endregion

		#region Tapjoy
		/// <summary>
		/// Public, so it can be requested directly; the offerwall getter passes this same cached
		/// instance into OfferwallSettings.
		/// </summary>
		public static TapjoySettings GetTapjoySettings() {
			if (TapjoySettings == null) {
				TapjoySettings = new TapjoySettings("YOUR_TAPJOY_APP_ID_1", "YOUR_TAPJOY_SECRET_KEY_1", "YOUR_TAPJOY_APP_ID_2", "YOUR_TAPJOY_SECRET_KEY_2", "YOUR_TAPJOY_APP_ID_3", "YOUR_TAPJOY_SECRET_KEY_3");
			}
			return TapjoySettings;
		}
		#endregion

		#region Fyber
		public static FyberSettings GetFyberSettings() {
			if (FyberSettings == null) {
				FyberSettings = new FyberSettings("YOUR_FYBER_APP_ID", "YOUR_FYBER_SECURITY_TOKEN", "YOUR_FYBER_APP_ID", "YOUR_FYBER_SECURITY_TOKEN", string.Empty, string.Empty);
			}
			return FyberSettings;
		}
		#endregion

		#region Offerwall
		/// <summary>
		/// Only Tapjoy is ranked, but Fyber settings are still built and passed in. The
		/// initAllTypes flag reaches Init only on the first call.
		/// </summary>
		public static OfferwallSettings GetOfferwallSettings(NetworkSettings networkSettings, OnRewardReceivedDelegate callbackRewarded, OnOfferwallOpenedDelegate callbackOpened, OnOfferwallClosedDelegate callbackClosed, bool initAllTypes = false) {
			if (OfferwallSettings == null) {
				var externalSettings = networkSettings.GetNetwork().ExternalSettingsHandler;
				Func<IList<OfferwallTypes>> computePriorities = () => {
					var orderHelper = new OrderHelper<int, OfferwallTypes>();
					orderHelper.Add(externalSettings.GetInt(AdV1OWGPTapjoyOrderNum), OfferwallTypes.Tapjoy);
					var list = orderHelper.GetSortedItems();
					if (Logging.Logging.IsDebugging) {
						foreach (var value in list) {
							Logging.Logging.Log(typeof(Helper), "computePrioritiesOfferwall: " + value);
						}
					}
					return list;
				};
				OfferwallSettings = new OfferwallSettings(computePriorities, callbackRewarded, callbackOpened, callbackClosed, GetTapjoySettings(), GetFyberSettings());
				OfferwallSettings.Init(initAllTypes);
			}
			return OfferwallSettings;
		}
		#endregion

		#region Social
		/// <summary>
		/// The per-platform social getters below each cache their own object and are called only
		/// from GetSocialSettings, which passes the same sign-in callback to all five.
		/// </summary>
		private static GameCenterSettings GetGameCenterSettings(Action<bool, string> callbackAutoSignIn, bool autoSignIn, IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards) {
			if (GameCenterSettings == null) {
				GameCenterSettings = new GameCenterSettings(mappingAchievements, mappingLeaderboards, autoSignIn, callbackAutoSignIn);
			}
			return GameCenterSettings;
		}

		private static GameCircleSettings GetGameCircleSettings(Action<bool, string> callbackAutoSignIn, bool autoSignInLoudly, IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards) {
			if (GameCircleSettings == null) {
				GameCircleSettings = new GameCircleSettings(mappingAchievements, mappingLeaderboards, autoSignInLoudly, callbackAutoSignIn);
			}
			return GameCircleSettings;
		}

		private static GooglePlayGamesSettings GetGooglePlayGamesSettings(Action<bool, string> callbackAutoSignIn, bool autoSignInLoudly, IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards) {
			if (GooglePlayGamesSettings == null) {
				GooglePlayGamesSettings = new GooglePlayGamesSettings(mappingAchievements, mappingLeaderboards, autoSignInLoudly, callbackAutoSignIn);
			}
			return GooglePlayGamesSettings;
		}

		private static FacebookSettings GetFacebookSettings(Action<bool, string> callbackAutoSignIn, bool autoSignInLoudly, string postMessageLink, string postMessagePicture) {
			if (FacebookSettings == null) {
				FacebookSettings = new FacebookSettings(autoSignInLoudly, callbackAutoSignIn, postMessageLink, postMessagePicture);
			}
			return FacebookSettings;
		}

		private static EditorSocialSettings GetEditorSocialSettings(Action<bool, string> callbackAutoSignIn, bool autoSignInLoudly, IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards) {
			if (EditorSocialSettings == null) {
				EditorSocialSettings = new EditorSocialSettings(mappingAchievements, mappingLeaderboards, autoSignInLoudly, callbackAutoSignIn);
			}
			return EditorSocialSettings;
		}

		/// <summary>
		/// Builds all five platform settings on the first call, whatever platform the app runs on,
		/// and passes socialMapping, which may be null, straight through.
		/// </summary>
		public static SocialSettings GetSocialSettings(Action<bool, string> callbackAutoSignIn, bool autoSignInGameCenter, bool autoSignInLoudlyGameCircle, bool autoSignInLoudlyGooglePlay, bool autoSignInLoudlyFacebook, bool autoSignInEditorDummy,
													   IDictionary<string, string> mappingAchievementsGameCenter, IDictionary<string, string> mappingLeaderboardsGameCenter,
													   IDictionary<string, string> mappingAchievementsGameCircle, IDictionary<string, string> mappingLeaderboardsGameCircle,
													   IDictionary<string, string> mappingAchievementsGooglePlay, IDictionary<string, string> mappingLeaderboardsGooglePlay,
													   IDictionary<string, string> mappingAchievementsEditorDummy, IDictionary<string, string> mappingLeaderboardsEditorDummy,
													   Dictionary<SocialFeatures, ISocialSingleton> socialMapping = null, string postMessageLink = null, string postMessagePicture = null) {
			if (SocialSettings == null) {
				SocialSettings = new SocialSettings(GetGameCenterSettings(callbackAutoSignIn, autoSignInGameCenter, mappingAchievementsGameCenter, mappingLeaderboardsGameCenter),
					GetGameCircleSettings(callbackAutoSignIn, autoSignInLoudlyGameCircle, mappingAchievementsGameCircle, mappingLeaderboardsGameCircle),
					GetGooglePlayGamesSettings(callbackAutoSignIn, autoSignInLoudlyGooglePlay, mappingAchievementsGooglePlay, mappingLeaderboardsGooglePlay),
					GetEditorSocialSettings(callbackAutoSignIn, autoSignInEditorDummy, mappingAchievementsEditorDummy, mappingLeaderboardsEditorDummy),
					GetFacebookSettings(callbackAutoSignIn, autoSignInLoudlyFacebook, postMessageLink, postMessagePicture), socialMapping);
				// Like billing, Init is queued to the main thread, so the returned settings may
				// not be initialised yet.
				Singleton<ThreadingHandler>.Instance.QueueOnMainThread(() => { SocialSettings.Init(); });
			}
			return SocialSettings;
		}
		#endregion

		#region ExpansionFiles
		/// <summary>
		/// The scene name and error callback from the first call are kept. The fixed message string
		/// is handed to the settings together with the analytics instance.
		/// </summary>
		public static ExpansionFilesSettings GetExpansionFilesSettings(string nextScene, Action<string> onError) {
			if (ExpansionFilesSettings == null) {
				ExpansionFilesSettings = new ExpansionFilesSettings(nextScene, GOOGLEPLAY_KEY, onError, GetAnalyticsSettings().GetAnalytics(), "Error loading asset bundle!");
				ExpansionFilesSettings.Init();
			}
			return ExpansionFilesSettings;
		}
		#endregion

		#region Localisation
		/// <summary>
		/// English is passed as the first argument. A null currentLanguage is passed through as is,
		/// and only the first call's value is used.
		/// </summary>
		public static LocalisationSettings GetLocalisationSettings(SystemLanguage? currentLanguage = null) {
			if (LocalisationSettings == null) {
				LocalisationSettings = new LocalisationSettings(SystemLanguage.English, currentLanguage);
				LocalisationSettings.Init();
			}
			return LocalisationSettings;
		}
		#endregion

		#region Rating
		/// <summary>
		/// The callback delay defaults to 7 seconds and, like the store identifiers, is fixed by
		/// the first call.
		/// </summary>
		public static RatingSettings GetRatingSettings(int delayCallbackRatingInSeconds = 7) {
			if (RatingSettings == null) {
				RatingSettings = new RatingSettings(Helper.PACKAGE_GOOGLE, Helper.PACKAGE_AMAZON, Helper.ID_IOS, delayCallbackRatingInSeconds);
				RatingSettings.Init();
			}
			return RatingSettings;
		}
		#endregion

		#region NextRandomSingletons
		/// <summary>
		/// Searches providers in a fixed cycle, starting at the stored cursor, for one whose
		/// HasFullscreen returns true. With markAsUsed false the cursor is left alone, so the call
		/// only looks.
		/// </summary>
		public static IFullscreenInterstitialSingleton GetNextRandomInterstitial(InterstitialSettings settings, bool markAsUsed = true) {
			var nextType = NextRandomInterstitialType;
			// The loop runs once per declared InterstitialTypes value.
			for (int i = 0; i < Enum.GetValues(typeof(InterstitialTypes)).Length; i++) {
				// The ad is fetched before the cursor advances, so this iteration tests the type
				// the cursor held on entry.
				IFullscreenInterstitialSingleton ads = settings.GetFullscreen(nextType);
				// Cycle: AdMob → AmazonAds → Chartboost → IAd → AdMob.
				if (nextType == InterstitialTypes.AdMob) {
					nextType = InterstitialTypes.AmazonAds;
				} else if (nextType == InterstitialTypes.AmazonAds) {
					nextType = InterstitialTypes.Chartboost;
				} else if(nextType == InterstitialTypes.Chartboost) {
					nextType = InterstitialTypes.IAd;
				}else if (nextType == InterstitialTypes.IAd) {
					nextType = InterstitialTypes.AdMob;
				}
				// The stored cursor moves before the readiness check. For example, starting at
				// AdMob when AdMob is not ready but AmazonAds is, the AmazonAds ad is returned and
				// the next call starts at Chartboost.
				if (markAsUsed) {
					NextRandomInterstitialType = nextType;
				}

				// A null result from GetFullscreen counts the same as an ad that is not ready, and
				// the search moves on.
				if (ads != null && ads.HasFullscreen()) {
					return ads;
				}
			}
			// Reached when no tried provider reported a ready fullscreen ad. With markAsUsed true,
			// the cursor has still moved once per iteration.
			return null;
		}

		/// <summary>
		/// Same round-robin search as the interstitial helper, but over video providers using
		/// HasVideo; the cursor starts at the VideoTypes default value.
		/// </summary>
		public static IVideoSingleton GetNextRandomVideo(VideoSettings settings, bool markAsUsed = true) {
			var nextType = NextRandomVideoType;
			for (int i = 0; i < Enum.GetValues(typeof(VideoTypes)).Length; i++) {
				IVideoSingleton video = settings.GetVideo(nextType);
				// Cycle: Chartboost → UnityAds → AdColony → Chartboost.
				if (nextType == VideoTypes.Chartboost) {
					nextType = VideoTypes.UnityAds;
				} else if (nextType == VideoTypes.UnityAds) {
					nextType = VideoTypes.AdColony;
				} else if (nextType == VideoTypes.AdColony) {
					nextType = VideoTypes.Chartboost;
				}
				// As with interstitials, the cursor is stored before the check. A Chartboost start
				// that returns UnityAds leaves the next search starting at AdColony.
				if (markAsUsed) {
					NextRandomVideoType = nextType;
				}

				// A null result from GetVideo is skipped like an unready one; null comes back when
				// no tried provider has a video.
				if (video != null && video.HasVideo()) {
					return video;
				}
			}
			return null;
		}
		#endregion
	}
}
