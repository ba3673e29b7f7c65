/*
 * Declares the offerwall singleton contract, the offerwall provider kinds, and the delegates for
 * open, close and reward events.
 */
namespace CalbeVio.Ads.Offerwall
{
	public interface IOfferwallSingleton
	{
		bool ShowOfferwall();
		bool IsSupportedPlatformOrEditor();
		void RegisterSettings(OfferwallSettings settings);
	}

	public enum OfferwallTypes
	{
		Tapjoy	= 0,
		Fyber	= 1,
	}

	public delegate void OnOfferwallClosedDelegate();
	public delegate void OnOfferwallOpenedDelegate();
	/// <summary>
	/// Passes the granted reward as a plain int amount.
	/// </summary>
	public delegate void OnRewardReceivedDelegate(int amount);
}
