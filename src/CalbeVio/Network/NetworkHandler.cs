using System;

using CalbeVio.Billing;
using CalbeVio.Network.Request;
using CalbeVio.Singleton;
using UnityEngine;

namespace CalbeVio.Network
{
	using Logging = CalbeVio.Logging.Logging;

	/// <summary>
	/// Starts the server requests with the registered settings (their coroutines run on this
	/// object) and holds the external settings. Every Execute method returns the request, so the
	/// caller can cancel it; a cancelled request never calls back.
	/// </summary>
	public class NetworkHandler : Singleton<NetworkHandler>
	{
		protected NetworkSettings Settings;

		public ExternalSettingsHandler ExternalSettingsHandler { get; private set; }

		public void RegisterSettings(NetworkSettings settings)
		{
			if (Logging.IsDebugging) Logging.Info(this, "RegisterSettings");

			Settings = settings;
			// Settings without an external configuration keep the external settings there are.
			if (settings.ExternalSettingsConfiguration != null)
			{
				ExternalSettingsHandler = new ExternalSettingsHandler(settings);
			}
		}

		public ExternalSettingsHandler GetExternalSettings()
		{
			return ExternalSettingsHandler;
		}

		/// <summary>
		/// Asks Unity whether the internet can be reached, by any network.
		/// </summary>
		public bool IsNetworkReachable()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public ICancellableRequest ExecuteTimeRequest(Action<TimeRequest.Response> callback)
		{
			TimeRequest request = new TimeRequest(Settings);
			request.Send(callback, this);
			return request;
		}

		public ICancellableRequest ExecuteRestoreRequest(Action<RestoreRequest.Response> callback, string userId)
		{
			RestoreRequest request = new RestoreRequest(Settings, userId);
			request.Send(callback, this);
			return request;
		}

		public ICancellableRequest ExecuteBackupRequest(Action<BackupRequest.Response> callback, string userId, byte[] data)
		{
			BackupRequest request = new BackupRequest(Settings, userId, data);
			request.Send(callback, this);
			return request;
		}

		public ICancellableRequest ExecuteIAPVerificationRequest(Action<IAPVerificationRequest.Response> callback, BillingSystems billingSystem, string transactionId, string receipt, bool sandbox)
		{
			IAPVerificationRequest request = new IAPVerificationRequest(Settings, billingSystem, transactionId, receipt, sandbox);
			request.Send(callback, this);
			return request;
		}
	}
}
