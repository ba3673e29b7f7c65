/*
 * On Android or iOS, the start hook adds Tapjoy and TapjoyPlugin components to this GameObject and
 * keeps the Tapjoy one as Offerwall.
 */
using CalbeVio.Logging;
using UnityEngine;

namespace CalbeVio.Ads.Offerwall.Tapjoy
{
	public class TapjoySingleton : OfferwallSingletonBase<TapjoySingleton>
	{
		protected override void InitOnStart ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "InitOnStart" );
			if ( IsSupportedPlatformOrEditor() )
			{
				gameObject.AddComponent<Tapjoy>();
				gameObject.AddComponent<TapjoyPlugin>();
				Offerwall = Object.FindObjectOfType<Tapjoy>();
			}
		}
	}
}
