/*
 * Tapjoy offerwall component. On Start it subscribes to TapjoyPlugin's points, connect and
 * view-closed events, builds platform-specific connect flags, and connects. A successful connect
 * sets Connected, starts reward polling and runs any show request deferred while disconnected.
 * Earned points go to the reward callback, and closing the view raises the closed callback and
 * polls again.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Offerwall.Tapjoy
{
	public class Tapjoy : OfferwallBase
	{
		private static string ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
		private static string ENABLE_LOGGING_ANDROID = "enable_logging";
		private static string AMAZON_FLAG = "disable_advertising_id_check";

		private bool Connected;
		/// <summary>
		/// A single pending action, set by ShowOfferwallInternal while not connected. It runs once
		/// on the next successful connect and is dropped if the connect fails.
		/// </summary>
		private Action ExecuteOnConnectSuccess;

		private Dictionary<string , object> ConnectFlags = new Dictionary<string , object>();

		private void ConnectToTapjoy ()
		{
			// Reads Settings.TapjoySettings, so settings with non-null TapjoySettings must be
			// registered before any connect.
			TapjoyPlugin.RequestTapjoyConnect( Settings.TapjoySettings.GetAppId() , Settings.TapjoySettings.GetSecret() , ConnectFlags );
		}

		protected override void InitOnStart ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "InitOnStart" );
			if ( BuildTarget.IsAnyAndroid() )
			{
				// Attaches the current thread to the Java VM before Android plugin calls.
				AndroidJNI.AttachCurrentThread();
			}
			if ( IsSupportedPlatform() )
			{
				TapjoyPlugin.tapPointsEarned += ( obj ) =>
				{
					if ( Logging.Logging.IsDebugging )
						Logging.Logging.Log( this , "tapPointsEarned: " + obj );
					// A points value of zero is ignored; any other value, including a negative
					// one, is passed on.
					if ( obj != 0 )
					{
						if ( Settings.OnRewardReceived != null )
						{
							Settings.OnRewardReceived( obj );
						}
					}
				};
				TapjoyPlugin.connectCallSucceeded += () =>
				{
					if ( Logging.Logging.IsDebugging )
						Logging.Logging.Log( this , "connectCallSucceeded" );
					Connected = true;
					QueryForRewards();
					if ( ExecuteOnConnectSuccess != null )
					{
						ExecuteOnConnectSuccess();
					}
					// Cleared after running, so a later reconnect does not show the offerwall
					// again.
					ExecuteOnConnectSuccess = null;
				};
				TapjoyPlugin.connectCallFailed += () =>
				{
					if ( Logging.Logging.IsDebugging )
						Logging.Logging.Log( this , "connectCallFailed" );
					Connected = false;
					ExecuteOnConnectSuccess = null;
				};
				TapjoyPlugin.viewClosed += ( TapjoyViewType obj ) =>
				{
					if ( Logging.Logging.IsDebugging )
						Logging.Logging.Log( this , "viewClosed" );
					Settings.InvokeOfferwallClosed();
					QueryForRewards();
				};
				// Cleared first so the Dictionary.Add calls below do not throw on duplicate keys
				// if this runs again.
				ConnectFlags.Clear();
				if ( BuildTarget.IsAnyAndroid() )
				{
					ConnectFlags.Add( ENABLE_LOGGING_ANDROID , Logging.Logging.IsDebugging );
					// Every Android target other than Google Play, for example Amazon, gets this
					// flag.
					if ( !BuildTarget.IsAndroidGooglePlay() )
					{
						ConnectFlags.Add( AMAZON_FLAG , "true" );
					}
					ConnectToTapjoy();
				}
				else if ( BuildTarget.IsIOS() )
				{
					ConnectFlags.Add( ENABLE_LOGGING_IOS , Logging.Logging.IsDebugging );
					ConnectFlags.Add( "TJC_OPTION_COLLECT_MAC_ADDRESS" , "1" );
					ConnectToTapjoy();
				}
			}
		}

		protected override void InitOnAwake ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "InitOnAwake" );
		}

		protected override void OnApplicationPauseInternal ( bool pauseStatus )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "OnApplicationPauseInternal: " + pauseStatus );
			if ( IsSupportedPlatform() )
			{
				if ( Connected )
				{
					if ( pauseStatus )
					{
						TapjoyPlugin.AppPause();
					}
					else
					{
						TapjoyPlugin.AppResume();
					}
				}
				else if ( !pauseStatus )
				{
					ConnectToTapjoy();
				}
			}
		}

		protected override void QueryForRewardsInternal ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "QueryForRewardsInternal" );
			if ( IsSupportedPlatform() )
			{
				if ( Connected )
				{
					TapjoyPlugin.GetTapPoints();
				}
			}
		}

		protected override bool ShowOfferwallInternal ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "ShowOfferwallInternal" );
			if ( IsSupportedPlatform() )
			{
				if ( Connected )
				{
					TapjoyPlugin.ShowOffers();
					Settings.InvokeOfferwallOpened();
				}
				else
				{
					ExecuteOnConnectSuccess = () =>
					{
						TapjoyPlugin.ShowOffers();
						Settings.InvokeOfferwallOpened();
					};
					ConnectToTapjoy();
				}
				// Returns true on a supported platform even when the display is deferred until a
				// connect succeeds.
				return true;
			}
			return false;
		}

		protected override bool IsSupportedPlatform ()
		{
			var isSupportedPlatform = TapjoySingleton.Instance.IsSupportedPlatformOrEditor();
			return isSupportedPlatform;
		}
	}
}
