/*
 * Holds the pieces shared by the server requests: the signed URL, the choice of secret, the check
 * of a response hash, and filling a response with errors. A sent request's WWW answer reaches a
 * callback built like Answer. That callback parses the text into a fresh response, checking the
 * okay code, then the hash, then reading the fields. The caller's callback then runs unless Cancel
 * came first.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

using CalbeVio.Logging;
using CalbeVio.Singleton;

namespace CalbeVio.Network.Request
{
	public abstract class Request : ICancellableRequest
	{
		public NetworkSettings NetworkSettings { get; private set; }

		public bool GlobalCall { get; private set; }
		/// <summary>
		/// Set by Cancel and read only when the answer arrives, so it skips the callback but the
		/// answer is still parsed.
		/// </summary>
		protected bool Cancelled { get; set; }

		private const string SignatureExtension = "?signature=";
		private const string SeperatorProtocolServer = "://";

		protected const string PrimaryTimeFieldInResponse = "primary_time";
		protected const string SecondaryTimeFieldInResponse = "secondary_time";

		public const string ResultCodeFieldInResponse = "result";
		public const string ExceptionFieldInResponse = "exception";
		public const string HashFieldInResponse = "hash";

		/// <summary>
		/// Compared with string Equals, so the result field must be the string "1". A boxed number
		/// 1 does not match and takes the error path.
		/// </summary>
		protected const string ResultCodeOkayInResponse = "1";

		public Request(NetworkSettings networkSettings, bool globalCall)
		{
			GlobalCall = globalCall;
			NetworkSettings = networkSettings;
		}

		public void Cancel()
		{
			Cancelled = true;
		}

		/// <summary>
		/// Does not clear the response first. A missing key, a non-numeric code or a non-string
		/// text throws, and that exception's message becomes the error with code -1 instead.
		/// </summary>
		protected void PopulateWithErrorFromServer(ResponseBase response, Dictionary<string, object> result)
		{
			try
			{
				int resultCode = Convert.ToInt32(result[ResultCodeFieldInResponse]);
				string errorText = (string)result[ExceptionFieldInResponse];

				response.Error = new ErrorResponse(resultCode, errorText);
			}
			catch (Exception e)
			{
				response.Error = new ErrorResponse(e);
			}
		}

		protected void PopulateWithError(ResponseBase response, WWW www)
		{
			response.Clear();
			response.Error = new ErrorResponse(www.error);
		}

		protected void PopulateWithWrongHashError(ResponseBase response)
		{
			response.Clear();
			response.Error = new ErrorResponse("Wrong hash");
		}

		protected string GetBaseUrl()
		{
			return NetworkSettings.Protocol.AsString() + SeperatorProtocolServer + NetworkSettings.Server.AsString();
		}

		/// <summary>
		/// The hash covers the decoded function text followed by the secret. The returned string
		/// already starts with the query marker, ready to append.
		/// </summary>
		protected string GetSignature(string decodedFunction)
		{
			string result = HashHelper.ComputeMd5Sum(decodedFunction + GetSecret());
			return SignatureExtension + result;
		}

		/// <summary>
		/// Global calls sign with the global secret and others with the app secret. TimeRequest is
		/// global and RestoreRequest is not.
		/// </summary>
		protected string GetSecret()
		{
			return GlobalCall ? NetworkSettings.ApplicationConfiguration.GlobalSecret : NetworkSettings.ApplicationConfiguration.AppSecret;
		}

		/// <summary>
		/// The URL keeps the encoded path but signs the decoded one. Example for TimeRequest: the
		/// base URL, then /REST/general/time, then ?signature= and the hash of the decoded path
		/// joined to the global secret.
		/// </summary>
		protected string GetUrl(string encodedFunction)
		{
			string decodedFunction = NetworkingHelper.DecodeUrl(encodedFunction, false);
			string url = GetBaseUrl();
			url += encodedFunction;
			url += GetSignature(decodedFunction);

			return url;
		}

		/// <summary>
		/// Hashes the whole response text with the secret and compares it with the hash field. A
		/// missing field throws KeyNotFoundException, which the caller's catch handles. A
		/// non-string field or a null local hash gives false.
		/// </summary>
		protected bool HasCorrectHash(string jsonFromServer, Dictionary<string, object> jsonObjectFromServer)
		{
			string hash = HashHelper.GetHashValue(jsonFromServer, GetSecret());

			string hashFromServer = jsonObjectFromServer[HashFieldInResponse] as string;

			return (hash != null && hash.Equals(hashFromServer));
		}

		protected bool HasError(WWW www)
		{
			return !string.IsNullOrEmpty(www.error);
		}

		protected MonoBehaviour GetDefaultMonoBehaviour()
		{
			return Singleton<NetworkHandler>.Instance;
		}

		/// <summary>
		/// A signed answer: with the okay result code and the right hash, read takes its fields;
		/// otherwise the server's error or the wrong hash goes into the response, as does an exception.
		/// </summary>
		protected void ParseSigned(string serverResponseText, ResponseBase response, Action<Dictionary<string, object>> read)
		{
			// Text that is not a JSON object makes resultObject null, so the lookup throws. That
			// exception, and any thrown in read, ends in the catch below.
			try
			{
				Dictionary<string, object> resultObject = MiniJSON.Json.Deserialize(serverResponseText) as Dictionary<string, object>;

				if (ResultCodeOkayInResponse.Equals(resultObject[ResultCodeFieldInResponse]))
				{
					if (HasCorrectHash(serverResponseText, resultObject))
					{
						read(resultObject);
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
					Logging.Logging.Log(this, "Exception in " + GetType().Name + ".parseResult: " + e.Message);
				}

				// Clear drops anything read had already set, so the response carries only the
				// exception's message.
				response.Clear();
				response.Error = new ErrorResponse(e);
			}
		}

		/// <summary>The request's answer parsed into a new response, or its error, handed to the callback unless cancelled.</summary>
		protected Action<WWW> Answer<TResponse>(Action<TResponse> callback, Action<string, TResponse> parse) where TResponse : ResponseBase, new()
		{
			// Each answer gets a new response, so nothing carries over between calls. Parsing
			// happens even after Cancel; only the callback is skipped.
			return delegate(WWW www)
			{
				TResponse response = new TResponse();

				if (!HasError(www))
				{
					parse(www.text, response);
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
		}

		/// <summary>
		/// A response counts as failed exactly when Error is set. Subclasses override Clear to
		/// reset their own fields to the unknown values as well.
		/// </summary>
		public abstract class ResponseBase
		{
			protected ResponseBase()
			{
			}

			public ErrorResponse Error { get; set; }

			public bool HasError()
			{
				return Error != null;
			}

			public virtual void Clear()
			{
				Error = null;
			}
		}

		/// <summary>
		/// Used for wrapping errors into something useful.
		/// </summary>
		public class ErrorResponse
		{
			public ErrorResponse(Exception e)
				: this(e.Message)
			{
			}

			public ErrorResponse(string message)
				: this(-1, message)
			{
			}

			public ErrorResponse(int code, string message)
			{
				Code = code;
				Message = message;
			}

			public int Code { get; private set; }
			public string Message { get; private set; }
		}
	}

	/// <summary>
	/// Fetches a user's backup blob, signed with the app secret. The app name and user id are
	/// URL-encoded into the path template.
	/// </summary>
	public class RestoreRequest : GetRequest
	{
		//blobs/app/[appName]/type/backup/user/[userId]
		private const string RestoreFunctionTemplate = "/REST/blobs/app/{0}/type/backup/user/{1}";

		private string UserId;

		public RestoreRequest(NetworkSettings networkSettings, string userId)
			: base(networkSettings, false)
		{
			UserId = userId;
		}

		private const string ResultsFieldInResponse = "results";
		private const string DataFieldInResponse = "data";

		/// <summary>
		/// Runs the same checks as ParseSigned, then the results list decides. Exactly one entry is
		/// decoded. Zero entries leave the default response with no error. More than one sets an
		/// error.
		/// </summary>
		protected void parseResult(string serverResponseText, Response response)
		{
			try
			{
				Dictionary<string, object> resultObject = MiniJSON.Json.Deserialize(serverResponseText) as Dictionary<string, object>;

				if (ResultCodeOkayInResponse.Equals(resultObject[ResultCodeFieldInResponse]))
				{
					if (HasCorrectHash(serverResponseText, resultObject))
					{

						List<object> results = (List<object>)resultObject[ResultsFieldInResponse];
						if (results.Count == 1)
						{
							Dictionary<string, object> result = results[0] as Dictionary<string, object>;
							string data = (string)result[DataFieldInResponse];
							// These casts need boxed longs. A time of any other boxed type throws
							// InvalidCastException and ends in the catch.
							long creationTime = (long)result[PrimaryTimeFieldInResponse];

							// secondary_time is optional and stays -1 when absent.
							long alterationTime = UnknownTime;
							if (result.ContainsKey(SecondaryTimeFieldInResponse))
							{
							    alterationTime = (long)result[SecondaryTimeFieldInResponse];
							}

							// data is Base64; invalid text throws FormatException, caught below.
							response.Result = Convert.FromBase64String(data);
							response.CreationTime = creationTime;
							response.AlterationTime = alterationTime;
						}
						else if (results.Count > 1)
						{
							response.Error = new Request.ErrorResponse("Found " + results.Count + " results.");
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
					Logging.Logging.Log(this, "Exception in RestoreRequest.parseResult: " + e.Message);
				}

				response.Clear();
				response.Error = new ErrorResponse(e);
			}
		}

		/// <summary>
		/// -1 marks an unknown time in each Response time field.
		/// </summary>
		private static long UnknownTime = -1;
		/// <summary>
		/// A shared empty array, so a default or cleared Response has a non-null Result.
		/// </summary>
		private static readonly byte[] UnknownResult = new byte[0];

		public void Send(Action<Response> callback)
		{
			Send(callback, GetDefaultMonoBehaviour());
		}

		public void Send(Action<Response> callback, MonoBehaviour behaviour)
		{
			// Same flow as Answer: parse on success, transport error otherwise, and the callback
			// only if not cancelled.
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

			string url = string.Format(RestoreFunctionTemplate
			                           , NetworkingHelper.EncodeUrl(NetworkSettings.ApplicationConfiguration.AppName, true)
			                           , NetworkingHelper.EncodeUrl(UserId, true));

			SendInternal(url, behaviour, innerCallback);
		}

		public class Response : ResponseBase
		{
			public Response()
				: this(UnknownResult)
			{
			}

			public Response(byte[] result)
			{
				Result = result;
				CreationTime = UnknownTime;
				AlterationTime = UnknownTime;
			}

			public byte[] Result { get; set; }
			public long CreationTime { get; set; }
			public long AlterationTime { get; set; }

			/// <summary>
			/// Prefers the alteration time and falls back to the creation time; null when both are
			/// -1. The value counts seconds from the Unix epoch. That DateTime has unspecified
			/// kind, which ToLocalTime treats as UTC. Example: 90 gives the epoch plus 1.5 minutes
			/// in UTC, shown in local time.
			/// </summary>
			public DateTime? DateTimeWhenBackedUp
			{
				get
				{
					DateTime? toReturn = null;
					long timeToInterpret = AlterationTime;

					if(CreationTime == UnknownTime && AlterationTime == UnknownTime) 
					{
						return toReturn;
					}
					
					if (AlterationTime == UnknownTime)
					{
						timeToInterpret = CreationTime;
					}

					long timeTicks = timeToInterpret * TimeSpan.TicksPerSecond;
					toReturn = new DateTime(1970, 1, 1)
						.Add(new TimeSpan(timeTicks))
						.ToLocalTime();

					return toReturn;
				}
			}

			public override void Clear()
			{
				base.Clear();
				Result = UnknownResult;
				CreationTime = UnknownTime;
				AlterationTime = UnknownTime;
			}
		}
	}

	/// <summary>
	/// Asks for the server time as a global call, so the request is signed and the answer checked
	/// with the global secret.
	/// </summary>
	public class TimeRequest : GetRequest
	{
		private const string TimeFunctionTemplate = "/REST/general/time";
		private const long UnknownTime = -1;

		public TimeRequest(NetworkSettings networkSettings)
			: base(networkSettings, true)
		{
		}

		private const string TimeFieldInResponse = "time";

		protected void parseTime(string serverResponseText, Response response)
		{
			try
			{
				Dictionary<string, object> timeObject = MiniJSON.Json.Deserialize(serverResponseText) as Dictionary<string, object>;

				// The cast to string throws for a non-string result field, and the catch then
				// reports that exception.
				if (ResultCodeOkayInResponse.Equals((string)timeObject[ResultCodeFieldInResponse]))
				{
					if (HasCorrectHash(serverResponseText, timeObject))
					{
						response.ServerTime = (long)timeObject[TimeFieldInResponse];
					}
					else
					{
						PopulateWithWrongHashError(response);
					}
				}
				else 
				{
					PopulateWithErrorFromServer(response, timeObject);
				}
			}
			catch (Exception e)
			{
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "Exception in TimeRequest.parseResult: " + e.Message);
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
					parseTime(www.text, response);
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

			SendInternal(TimeFunctionTemplate, behaviour, innerCallback);
		}

		public class Response : ResponseBase
		{
			public Response()
				: this(UnknownTime)
			{
			}

			public Response(long time)
			{
				ServerTime = time;
			}

			public long ServerTime { get; set; }

			public override void Clear()
			{
				base.Clear();
				ServerTime = UnknownTime;
			}
		}
	}
}
