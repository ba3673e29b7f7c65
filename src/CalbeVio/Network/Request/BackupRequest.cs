using System;
using System.Collections.Generic;

using UnityEngine;

namespace CalbeVio.Network.Request
{
	/// <summary>
	/// Sends a blob to the resource RestoreRequest reads; the server keeps it for the application
	/// and user.
	/// </summary>
	public class BackupRequest : PostRequest
	{
		//blobs/app/[appName]/type/backup/user/[userId]
		private const string BackupFunctionTemplate = "/REST/blobs/app/{0}/type/backup/user/{1}";

		private string UserId;
		private byte[] Data;

		public BackupRequest(NetworkSettings networkSettings, string userId, byte[] data)
			: base(networkSettings, false)
		{
			UserId = userId;
			Data = data;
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
						response.Success = true;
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
					Logging.Logging.Log(this, "Exception in BackupRequest.parseResult: " + e.Message);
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

			string url = string.Format(BackupFunctionTemplate
			                           , NetworkingHelper.EncodeUrl(NetworkSettings.ApplicationConfiguration.AppName, true)
			                           , NetworkingHelper.EncodeUrl(UserId, true));

			SendInternal(url, behaviour, Data, innerCallback);
		}

		public class Response : ResponseBase
		{
			public bool Success { get; set; }

			public override void Clear()
			{
				base.Clear();
				Success = false;
			}
		}
	}
}
