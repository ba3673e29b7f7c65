/*
 * Declares the banner provider kinds and the contract each banner singleton exposes for checking,
 * showing and configuring a banner.
 */
namespace CalbeVio.Ads.Banner
{
	public enum BannerTypes
	{
		AdMob		= 0,
		AmazonAds	= 1,
		IAd			= 2,
	}

	public interface IBannerSingleton
	{
		bool IsBannerOpen();
		bool HasBanner();
		bool ShowBanner();
		bool IsSupportedPlatformOrEditor();
		void RegisterSettings(BannerSettings settings);
	}
}
