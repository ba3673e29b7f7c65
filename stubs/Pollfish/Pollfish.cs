// Stand-in for the Pollfish Unity plugin (Pollfish): there is no survey unless a test's own call
// (SetSurveyOfferForTest) offers one; init reports it on a later frame, and a shown survey opens, then
// completes and closes a frame later.
using System;

public static class Pollfish
{
    public static event Action surveyNotAvailableEvent, surveyClosedEvent, surveyOpenedEvent, shouldQuitEvent;
    public static event Action<string> surveyReceivedEvent, surveyCompletedEvent;

    private class Offer
    {
        public string survey;
    }

    // The survey the next init offers, as the plugin reports it, e.g. "[true,25]" (for tests).
    public static void SetSurveyOfferForTest(string shortSurveyAndPrice)
    {
        SdkStandIn.State<Offer>().survey = shortSurveyAndPrice;
    }

    public static void SetEventObjectPollfish(string gameObjectName)
    {
    }

    public static void PollfishInitFunction(int position, int padding, string developerKey, bool debugMode, bool customMode)
    {
        SdkStandIn.Later(() =>
        {
            string survey = SdkStandIn.State<Offer>().survey;
            if (survey == null)
            {
                surveyNotAvailableEvent?.Invoke();
            }
            else
            {
                surveyReceivedEvent?.Invoke(survey);
            }
        });
    }

    public static void HidePollfish()
    {
    }

    public static void ShowPollfish()
    {
        var offer = SdkStandIn.State<Offer>();
        string survey = offer.survey;
        if (survey == null)
        {
            return;
        }

        offer.survey = null;
        SdkStandIn.Later(() =>
        {
            surveyOpenedEvent?.Invoke();
            SdkStandIn.Later(() =>
            {
                surveyCompletedEvent?.Invoke(survey);
                surveyClosedEvent?.Invoke();
            });
        });
    }

    // The back key with no survey panel open: the plugin asks the app to quit.
    public static void ShouldQuit()
    {
        SdkStandIn.Later(() => shouldQuitEvent?.Invoke());
    }
}
