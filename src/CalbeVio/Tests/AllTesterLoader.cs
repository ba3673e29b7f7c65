/*
 * Builds the shared service settings for the test scenes in Awake and then moves on to the
 * AllMainTest scene from Start. The settings cover localisation, persistence, network, billing,
 * social, interstitial, offerwall, video and survey, and are kept in public fields. Other testers
 * read these fields through Singleton<AllTesterLoader>.Instance, so the objects must be built
 * before those screens use them. Most builder arguments are null or empty collections; the
 * persistence builder receives "test". A back-key delegate that quits the application is
 * registered as part of the same one-time setup.
 */
using UnityEngine;
using System.Collections.Generic;
using CalbeVio.Singleton;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;

namespace CalbeVio.Tests
{
    public class AllTesterLoader : Singleton<AllTesterLoader>
    {
        public Localisation.LocalisationSettings localisationSettings;
        public Persistence.PersistenceSettings persistenceSettings;
        public Network.NetworkSettings networkSettings;
        public Billing.BillingSettings billingSettings;
        public Social.SocialSettings socialSettings;
        public Ads.Interstitial.InterstitialSettings interstitialSettings;
        public Ads.Offerwall.OfferwallSettings offerwallSettings;
        public Ads.Video.VideoSettings videoSettings;
        public Ads.Survey.SurveySettings surveySettings;
        
        private void InitIt()
        {
            // localisationSettings acts as the guard for the whole block. Once it is set, repeated
            // InitIt calls skip every builder and the back-key registration.
            if (localisationSettings == null)
            {
                localisationSettings = Helper.GetLocalisationSettings(null);
                persistenceSettings = Helper.GetPersistenceSettings("test");
                // Network settings are built before billing, which takes them as an argument. Both
                // the network's external settings handler and the billing object are handed null
                // through InjectPersistentState right after creation.
                networkSettings = Helper.GetNetworkSettings();
                networkSettings.GetNetwork().ExternalSettingsHandler.InjectPersistentState(null);
                billingSettings = Helper.GetBillingSettings(networkSettings, new List<Billing.ItemDefinition>(), new Dictionary<string, string>(), new Dictionary<string, string>(), new Dictionary<string, string>(),
                                                            null, null, null, null, null, null, null, null, null);
                billingSettings.GetBilling().InjectPersistentState(null);
                socialSettings = Helper.GetSocialSettings(null, true, false, false, false, false, null, null, null, null, null, null, null, null, null, null);
                // Each ad builder receives the result of its own Helper.GetNetworkSettings() call
                // rather than the networkSettings field.
                interstitialSettings = Helper.GetInterstitialSettings(Helper.GetNetworkSettings(), null, null);
                offerwallSettings = Helper.GetOfferwallSettings(Helper.GetNetworkSettings(), null, null, null, true);
                videoSettings = Helper.GetVideoSettings(Helper.GetNetworkSettings(), null, null, null);
                // The two numeric arguments, 10.0f and 300, go straight to the survey builder.
                surveySettings = Helper.GetSurveySettings(Helper.GetNetworkSettings(), null, null, null, 10.0f, 300);
                
                // BackKey
                Infrastructure.BackKeyHandler backKeyHandler = Singleton<Infrastructure.BackKeyHandler>.Instance;
                // Quit is pushed only when the handler holds no delegates, so a delegate already
                // registered elsewhere is not joined by a second one.
                if (backKeyHandler.GetDelegateCount() == 0)
                {
                    backKeyHandler.PushDelegate(() =>
                    {
                        Application.Quit();
                    });
                }
            }
        }

        void Awake()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Awake");
            }

			// Running InitIt in Awake fills the fields before this object's Start loads the next
			// scene.
			InitIt();

			AllTesterLoader self = Singleton<AllTesterLoader>.Instance;
			
			self.GetType();
        }

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }
            
            // LoadLevel looks the scene up by name, so AllMainTest must be in the build settings.
            Application.LoadLevel("AllMainTest");
        }
    }
}
