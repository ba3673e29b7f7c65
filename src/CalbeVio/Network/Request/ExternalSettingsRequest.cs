using System;
using System.Collections.Generic;

using UnityEngine;

namespace CalbeVio.Network.Request
{
	/// <summary>
	/// Fetches the settings the server holds for the application, as key/value strings.
	/// </summary>
	public class ExternalSettingsRequest : GetRequest
	{
		//settings/app/[appName]
		private const string SettingsFunctionTemplate = "/REST/settings/app/{0}";

		private const string SettingsFieldInResponse = "settings";

		public ExternalSettingsRequest(NetworkSettings networkSettings)
			: base(networkSettings, false)
		{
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
						foreach (KeyValuePair<string, object> setting in (Dictionary<string, object>)resultObject[SettingsFieldInResponse])
						{
							response.Values[setting.Key] = Convert.ToString(setting.Value);
						}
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
					Logging.Logging.Log(this, "Exception in ExternalSettingsRequest.parseResult: " + e.Message);
				}

				response.Clear();
				response.Error = new ErrorResponse(e);
			}
		}

		public void Send(Action<Response> callback)
		{
			Send(callback, GetDefaultMonoBehaviour());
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

			SendInternal(string.Format(SettingsFunctionTemplate, NetworkingHelper.EncodeUrl(NetworkSettings.ApplicationConfiguration.AppName, true)), behaviour, innerCallback);
		}

		public class Response : ResponseBase
		{
			public Response()
			{
				Values = new Dictionary<string, string>();
			}

			public Dictionary<string, string> Values { get; set; }

			public override void Clear()
			{
				base.Clear();
				Values = new Dictionary<string, string>();
			}
		}
	}
}
