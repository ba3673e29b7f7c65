// Stand-in for the AdColony Unity plugin (AdColony; src/ADCVideoZoneType.cs holds its zone enum): configured
// zones get a video on a later frame; a shown video starts, finishes, and the zone gets a new one after it.
using System;
using System.Collections.Generic;

public static class AdColony
{
    public static Action OnVideoStarted;
    public static Action<bool> OnVideoFinished;
    public static Action<bool, string> OnAdAvailabilityChange;

    private class Ready : HashSet<string>
    {
    }

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        foreach (var zoneId in zoneIds)
        {
            MakeReadyLater(zoneId);
        }
    }

    public static bool IsVideoAvailable()
    {
        return SdkStandIn.State<Ready>().Count > 0;
    }

    public static bool ShowVideoAd(string zoneId)
    {
        if (!SdkStandIn.State<Ready>().Remove(zoneId))
        {
            return false;
        }

        SdkStandIn.Later(() =>
        {
            OnAdAvailabilityChange?.Invoke(false, zoneId);
            OnVideoStarted?.Invoke();
            SdkStandIn.Later(() =>
            {
                OnVideoFinished?.Invoke(true);
                MakeReadyLater(zoneId);
            });
        });
        return true;
    }

    private static void MakeReadyLater(string zoneId)
    {
        SdkStandIn.Later(() =>
        {
            SdkStandIn.State<Ready>().Add(zoneId);
            OnAdAvailabilityChange?.Invoke(true, zoneId);
        });
    }
}
