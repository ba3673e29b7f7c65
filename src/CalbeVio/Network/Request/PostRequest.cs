/*
 * Sends a POST body to a signed URL built from the request's function path, then hands the
 * finished WWW to a callback. The upload runs as a coroutine on the given MonoBehaviour, so the
 * result arrives later.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CalbeVio.Logging;

namespace CalbeVio.Network.Request
{
	public abstract class PostRequest : Request
	{
		public PostRequest(NetworkSettings networkSettings, bool globalCall = false)
			: base(networkSettings, globalCall)
		{
		}

		protected void SendInternal(string encodedFunction, MonoBehaviour behaviour, byte[] data, System.Action<WWW> callback)
		{
			string url = GetUrl(encodedFunction);

			//Http header should calculate this, and add it if there not exist - but not in Unity!
			Dictionary<string, string> headers = new Dictionary<string, string>();
			// Null data throws here, because its length fills the header.
			headers.Add("Content-Length", "" + data.Length);
			headers.Add("Content-Type", "content/unknown"); 

			WWW www = new WWW(url, data, headers);

			behaviour.StartCoroutine(WaitForRequest(www, callback));
		}

		protected IEnumerator WaitForRequest(WWW www, System.Action<WWW> callback)
		{
			yield return www;

			callback(www);
		}
	}
}
