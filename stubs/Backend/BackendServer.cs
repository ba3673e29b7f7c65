// Stand-in for the studio's REST backend (a game's server): an in-process WWW handler for the server host names.
// Answers time, blob backup (POST) and restore (GET), external settings and IAP verification, each signed check and
// reply hash made with the client's own HashHelper and the secrets of the applications it was registered with.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using CalbeVio.Network;
using UnityEngine;

namespace Backend {
  public static class BackendServer {
    private class Blob { public string Data; public long PrimaryTime; public long SecondaryTime; }

    private static List<ApplicationConfiguration> Applications = new List<ApplicationConfiguration>();
    private static Dictionary<string, Blob> Blobs = new Dictionary<string, Blob>();
    private static Dictionary<string, Dictionary<string, string>> Settings = new Dictionary<string, Dictionary<string, string>>();
    private static Dictionary<string, string> VerificationResults = new Dictionary<string, string>();

    /// <summary>An empty server that knows these applications, answering for every server name.</summary>
    public static void Register(params ApplicationConfiguration[] applications) {
      Applications = new List<ApplicationConfiguration>(applications);
      Blobs.Clear();
      Settings.Clear();
      VerificationResults.Clear();
      foreach (Servers server in Enum.GetValues(typeof(Servers))) EngineDriver.RegisterWwwHandler(server.AsString(), Handle);
    }

    /// <summary>Test hook: a value the external settings of that application answer.</summary>
    public static void SetExternalSetting(string appName, string key, string value) {
      if (!Settings.ContainsKey(appName)) Settings[appName] = new Dictionary<string, string>();
      Settings[appName][key] = value;
    }

    /// <summary>Test hook: what the store says about that transaction (without it: "NOT_VERIFIED").</summary>
    public static void SetVerificationResult(string transactionId, string verificationResult) {
      VerificationResults[transactionId] = verificationResult;
    }

    private static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

    private static string Handle(string url, byte[] postData, Dictionary<string, string> headers) {
      string path = url.Substring(url.IndexOf('/', url.IndexOf("://") + 3));
      string signature = string.Empty;
      int query = path.IndexOf("?signature=");
      if (query >= 0) {
        signature = path.Substring(query + "?signature=".Length);
        path = path.Substring(0, query);
      }
      string decodedPath = NetworkingHelper.DecodeUrl(path, false);
      string[] parts = Array.ConvertAll(path.Split('/'), part => NetworkingHelper.DecodeUrl(part, false));
      // parts[0] is empty, parts[1] is "REST"
      if (parts.Length == 4 && parts[2] == "general" && parts[3] == "time") {
        foreach (ApplicationConfiguration application in Applications) {
          if (HashHelper.ComputeMd5Sum(decodedPath + application.GlobalSecret) == signature) {
            return Reply(new Dictionary<string, object> { { "time", Now() } }, application.GlobalSecret);
          }
        }
        return Error("-2", "Wrong signature");
      }
      if (parts.Length < 5 || parts[3] != "app") return Error("-1", "Unknown function " + decodedPath);
      ApplicationConfiguration app = Applications.Find(a => a.AppName == parts[4]);
      if (app == null) return Error("-3", "Unknown application " + parts[4]);
      if (HashHelper.ComputeMd5Sum(decodedPath + app.AppSecret) != signature) return Error("-2", "Wrong signature");

      if (parts.Length == 9 && parts[2] == "blobs" && parts[5] == "type" && parts[7] == "user") {
        string key = app.AppName + "/" + parts[6] + "/" + parts[8];
        Blob blob;
        if (postData != null) {
          if (!Blobs.TryGetValue(key, out blob)) Blobs[key] = blob = new Blob { PrimaryTime = Now() };
          blob.Data = Convert.ToBase64String(postData);
          blob.SecondaryTime = Now();
          return Reply(new Dictionary<string, object>(), app.AppSecret);
        }
        List<object> results = new List<object>();
        if (Blobs.TryGetValue(key, out blob)) {
          results.Add(new Dictionary<string, object> { { "data", blob.Data }, { "primary_time", blob.PrimaryTime }, { "secondary_time", blob.SecondaryTime } });
        }
        return Reply(new Dictionary<string, object> { { "results", results } }, app.AppSecret);
      }
      if (parts.Length == 5 && parts[2] == "settings") {
        Dictionary<string, string> settings;
        if (!Settings.TryGetValue(app.AppName, out settings)) settings = new Dictionary<string, string>();
        return Reply(new Dictionary<string, object> { { "settings", settings } }, app.AppSecret);
      }
      if (parts.Length == 11 && parts[2] == "iap" && postData != null) {
        string result;
        if (!VerificationResults.TryGetValue(parts[8], out result)) result = "NOT_VERIFIED";
        return Reply(new Dictionary<string, object> {
          { "transaction_id", parts[8] }, { "verification_result", result }, { "billing_system", parts[6] } }, app.AppSecret);
      }
      return Error("-1", "Unknown function " + decodedPath);
    }

    private static string Reply(Dictionary<string, object> fields, string secret) {
      fields["result"] = "1";
      fields["hash"] = string.Empty;
      string text = JsonSerializer.Serialize(fields);
      return text.Replace("\"hash\":\"\"", "\"hash\":\"" + HashHelper.GetHashValue(text, secret) + "\"");
    }

    private static string Error(string code, string message) {
      return JsonSerializer.Serialize(new Dictionary<string, object> { { "result", code }, { "exception", message } });
    }
  }
}
