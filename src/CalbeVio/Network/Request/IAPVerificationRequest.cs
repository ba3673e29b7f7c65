using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using CalbeVio.Billing;

namespace CalbeVio.Network.Request
{
	/// <summary>
	/// Sends a store receipt to the server, which checks it with the store; the answer names the
	/// transaction and the store's verdict.
	/// </summary>
	public class IAPVerificationRequest : PostRequest
	{
		//iap/app/[appName]/system/[billingSystem]/transaction/[transactionId]/sandbox/[0|1]
		private const string VerificationFunctionTemplate = "/REST/iap/app/{0}/system/{1}/transaction/{2}/sandbox/{3}";

		private const string TransactionIdFieldInResponse = "transaction_id";
		private const string VerificationResultFieldInResponse = "verification_result";
		private const string BillingSystemFieldInResponse = "billing_system";

		private BillingSystems BillingSystem;
		private string TransactionId;
		private string Receipt;
		private bool Sandbox;

		public IAPVerificationRequest(NetworkSettings networkSettings, BillingSystems billingSystem, string transactionId, string receipt, bool sandbox)
			: base(networkSettings, false)
		{
			BillingSystem = billingSystem;
			TransactionId = transactionId;
			Receipt = receipt;
			Sandbox = sandbox;
		}

		protected void parseResult(string serverResponseText, Response response)
		{
			try
			{
				Dictionary<string, object> resultObject = MiniJSON.Json.Deserialize(serverResponseText) as Dictionary<string, object>;

				if (ResultCodeOkayInResponse.Equals(resultObject[ResultCodeFieldInResponse]))
				{
					if (HasCorrectHash(serverResponseText, resultObject))
					{
						response.TransactionId = (string)resultObject[TransactionIdFieldInResponse];
						response.VerificationResult = (string)resultObject[VerificationResultFieldInResponse];
						response.BillingSystem = (BillingSystems)Convert.ToInt32(resultObject[BillingSystemFieldInResponse]);
					}
					else
					{
						PopulateWithWrongHashError(response);
					}
				}
				else
				{
					PopulateWithErrorFromServer(response, resultObject);
				}
			}
			catch (Exception e)
			{
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "Exception in IAPVerificationRequest.parseResult: " + e.Message);
				}

				response.Clear();
				response.Error = new ErrorResponse(e);
			}
		}

		public void Send(Action<Response> callback, MonoBehaviour behaviour)
		{
			Action<WWW> innerCallback = delegate(WWW www)
			{
				Response response = new Response();

				if (!HasError(www))
				{
					parseResult(www.text, response);
				}
				else
				{
					PopulateWithError(response, www);
				}

				if (!Cancelled)
				{
					callback(response);
				}
			};

			string url = string.Format(VerificationFunctionTemplate
			                           , NetworkingHelper.EncodeUrl(NetworkSettings.ApplicationConfiguration.AppName, true)
			                           , (int)BillingSystem
			                           , NetworkingHelper.EncodeUrl(TransactionId, true)
			                           , Sandbox ? "1" : "0");

			SendInternal(url, behaviour, Encoding.UTF8.GetBytes(Receipt), innerCallback);
		}

		public class Response : ResponseBase
		{
			public Response()
			{
				Clear();
			}

			public BillingSystems BillingSystem { get; set; }
			public string TransactionId { get; set; }
			public string VerificationResult { get; set; }

			public override void Clear()
			{
				base.Clear();
				BillingSystem = BillingSystems.Unknown;
				TransactionId = null;
				VerificationResult = null;
			}
		}
	}
}
