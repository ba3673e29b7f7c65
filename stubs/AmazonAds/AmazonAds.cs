// Stand-in for the Amazon Mobile Ads Unity plugin (AmazonAds, AmazonAdListener): a load makes the interstitial
// ready on a later frame; a show keeps it showing until it is dismissed a frame later.
using System;
using UnityEngine;

public static class AmazonAds
{
    private class AdState
    {
        public bool loaded;
        public bool showing;
    }

    private static AdState State
    {
        get { return SdkStandIn.State<AdState>(); }
    }

    public static void init(string appKey, bool enableLogging, bool enableTesting, bool enableGeoLocation)
    {
    }

    public static void loadInterstitialAd(int timeout)
    {
        SdkStandIn.Later(() =>
        {
            State.loaded = true;
            AmazonAdListener.RaiseLoaded();
        });
    }

    public static void showInterstitialAd()
    {
        if (!State.loaded)
        {
            return;
        }

        State.loaded = false;
        State.showing = true;
        SdkStandIn.Later(() =>
        {
            State.showing = false;
            AmazonAdListener.RaiseDismissed();
        });
    }

    public static bool isShowing()
    {
        return State.showing;
    }
}

// Added by name (AddComponent("AmazonAdListener")); the plugin raises its events through these.
public class AmazonAdListener : MonoBehaviour
{
    public static event Action<string> InterstitialAdLoaded, InterstitialAdDismissed, InterstitialFailedToLoadAd;
    public static event Action<string> InterstitialAdExpanded, InterstitialAdCollapsed, InterstitialAdResized;

    internal static void RaiseLoaded()
    {
        InterstitialAdLoaded?.Invoke("loaded");
    }

    internal static void RaiseDismissed()
    {
        InterstitialAdDismissed?.Invoke("dismissed");
    }
}
