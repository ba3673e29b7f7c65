/*
 * Fyber singleton built on OfferwallSingletonBase; its start hook only logs and assigns no
 * Offerwall component.
 */
using CalbeVio.Logging;

namespace CalbeVio.Ads.Offerwall.Fyber
{
	public class FyberSingleton : OfferwallSingletonBase<FyberSingleton>
	{
		protected override void InitOnStart ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "FyberSingleton.Start" );
		}
	}
}
