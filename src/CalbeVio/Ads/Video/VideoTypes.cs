/*
 * Declares the video ad singleton contract, the delegates for opened, closed and rewarded events,
 * and the video provider kinds.
 */
namespace CalbeVio.Ads.Video
{
	public interface IVideoSingleton
	{
		bool IsVideoOpen();
		bool HasVideo();
		bool ShowVideo();
		bool IsSupportedPlatformOrEditor();
		void RegisterSettings(VideoSettings settings);
	}

	public delegate void OnVideoClosedDelegate();
	public delegate void OnVideoOpenedDelegate();
	public delegate void OnVideoRewardedDelegate();

	public enum VideoTypes
	{
		AdColony	= 0,
		Chartboost	= 1,
		UnityAds	= 2,
	}
}
