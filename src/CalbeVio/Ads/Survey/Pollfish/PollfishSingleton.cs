/*
 * On Android or iOS, the start hook adds a Pollfish component and keeps it as Survey.
 * BackKeyPressed forwards to that component and returns false when there is none.
 */
using CalbeVio.Logging;
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Survey.Pollfish
{
	public class PollfishSingleton : SurveySingletonBase<PollfishSingleton>
	{
		protected override void InitOnStart ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "InitOnStart" );
			if ( IsSupportedPlatformOrEditor() )
			{
				gameObject.AddComponent<Pollfish>();
				Survey = Object.FindObjectOfType<Pollfish>();
				var objectName = gameObject.name;
				if ( Logging.Logging.IsDebugging )
					Logging.Logging.Log( this , "InitOnStart: " + objectName );
			}
		}

		public bool BackKeyPressed ()
		{
			if ( Survey != null )
				return ( ( Pollfish ) Survey ).BackKeyPressed();
			return false;
		}
	}
}
