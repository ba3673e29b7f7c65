/*
 * Maps OfferwallTypes values to provider singletons. GetOfferwall returns the Fyber or Tapjoy
 * singleton's Instance, or null for null or any other value. IsInstantiated reports the matching
 * HasInstance flag.
 */
using CalbeVio.Ads.Offerwall.Fyber;
using CalbeVio.Ads.Offerwall.Tapjoy;

namespace CalbeVio.Ads.Offerwall
{
	static class OfferwallTypesExtension
	{
		public static IOfferwallSingleton GetOfferwall ( this OfferwallTypes? offerwallType )
		{
			if ( offerwallType == null )
				return null;
			if ( offerwallType == OfferwallTypes.Fyber )
			{
				var offerwall = FyberSingleton.Instance;
				return offerwall;
			}
			if ( offerwallType == OfferwallTypes.Tapjoy )
			{
				var offerwall = TapjoySingleton.Instance;
				return offerwall;
			}
			return null;
		}

		public static bool IsInstantiated ( this OfferwallTypes offerwallType )
		{
			if ( offerwallType == OfferwallTypes.Fyber )
			{
				var offerwallSingleton = FyberSingleton.HasInstance;
				return offerwallSingleton;
			}
			if ( offerwallType == OfferwallTypes.Tapjoy )
			{
				var offerwallSingleton = TapjoySingleton.HasInstance;
				return offerwallSingleton;
			}
			return false;
		}
	}
}
