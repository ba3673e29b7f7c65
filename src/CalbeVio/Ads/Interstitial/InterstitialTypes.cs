/*
 * Declares the contracts for fullscreen and more-games interstitial singletons, the interstitial
 * provider kinds, and the delegates for opened and closed notifications.
 */
namespace CalbeVio.Ads.Interstitial
{
	public interface IFullscreenInterstitialSingleton
	{
		bool IsFullscreenOpen();
		bool HasFullscreen();
		bool ShowFullscreen();
		bool IsSupportedPlatformOrEditor();
		void RegisterSettings(InterstitialSettings settings);
	}

	public interface IMoreGamesSingleton
	{
		bool IsMoreGamesOpen();
		bool HasMoreGames();
		bool ShowMoreGames();
		bool IsSupportedPlatformOrEditor();
		void RegisterSettings(InterstitialSettings settings);
	}

	/// <summary>
	/// One class can implement both contracts. IsSupportedPlatformOrEditor and RegisterSettings
	/// have identical signatures in both parents, so a single public method of each satisfies both
	/// interfaces.
	/// </summary>
	public interface IFullscreenAndMoreGamesInterstitialSingleton : IFullscreenInterstitialSingleton, IMoreGamesSingleton
	{
	}

	public enum InterstitialTypes
	{
		Chartboost	= 0,
		AdMob		= 1,
		AmazonAds	= 2,
		IAd			= 3,
	}

	public delegate void OnInterstitialClosedDelegate();
	public delegate void OnInterstitialOpenedDelegate();
}
