/*
 * Declares the banner position and gender enums, plus client contracts for a banner view and an
 * interstitial ad.
 */
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top		= 0,
		Bottom	= 1,
	}

	public enum Gender
	{
		Unknown	= 0,
		Male	= 1,
		Female	= 2,
	}
}

namespace GoogleMobileAds.Common
{
	using GoogleMobileAds.Api;

	/// <summary>
	/// Only CreateBannerView takes the ad unit, size and position. The other calls take no id, so
	/// each acts on the view created earlier.
	/// </summary>
	internal interface IGoogleMobileAdsBannerClient
	{
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
		void LoadAd(AdRequest request);
		void ShowBannerView();
		void HideBannerView();
		void DestroyBannerView();
	}

	internal interface IGoogleMobileAdsInterstitialClient
	{
		/// <summary>
		/// Same pattern: create with the unit id, load, check IsLoaded, then show and finally
		/// destroy.
		/// </summary>
		void CreateInterstitialAd(string adUnitId);
		void LoadAd(AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
		void DestroyInterstitial();
	}
}
