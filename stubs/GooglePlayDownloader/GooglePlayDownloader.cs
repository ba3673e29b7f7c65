// Stand-in for the Google Play APK expansion-file (OBB) downloader and its licence check: it finds no
// expansion file on the device, and every download is refused, as by a licence server that refuses.
using System;

public static class GooglePlayDownloader {
  /// <summary>The path of the main expansion file on the device; null when there is none.</summary>
  public static string GetMainOBBPath() { return null; }

  /// <summary>Checks the licence with the app's public key, then downloads; onFinished(false): refused.</summary>
  public static void FetchOBB(string publicKey, Action<bool> onFinished) { onFinished(false); }
}
