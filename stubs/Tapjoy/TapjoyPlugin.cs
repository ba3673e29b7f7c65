// Stand-in for the old Tapjoy Unity plugin (TapjoyPlugin; src/TapjoyEnums.cs holds its enums): connecting
// succeeds on a later frame, the offerwall closes a frame after it is shown, and points are earned only when a
// test's own call (SetEarnedPointsForTest) sets them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
    public static event Action<int> tapPointsEarned;
    public static event Action connectCallSucceeded, connectCallFailed;
    public static event Action<TapjoyViewType> viewClosed;

    private class Points
    {
        public int earned;
    }

    // Points the next GetTapPoints reports as earned (for tests).
    public static void SetEarnedPointsForTest(int points)
    {
        SdkStandIn.State<Points>().earned = points;
    }

    public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, object> flags)
    {
        SdkStandIn.Later(() => connectCallSucceeded?.Invoke());
    }

    public static void AppPause()
    {
    }

    public static void AppResume()
    {
    }

    public static void GetTapPoints()
    {
        var points = SdkStandIn.State<Points>();
        int earned = points.earned;
        points.earned = 0;
        SdkStandIn.Later(() => tapPointsEarned?.Invoke(earned));
    }

    public static void ShowOffers()
    {
        SdkStandIn.Later(() => viewClosed?.Invoke(TapjoyViewType.OFFERWALL));
    }
}
