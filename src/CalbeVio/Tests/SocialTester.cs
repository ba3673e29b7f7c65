/*
 * A manual test screen for the social layer. Start builds the social settings once, with auto
 * sign-in flags, per-platform id tables and a feature routing table, and OnGUI turns each button
 * press into one call on the social handler. Every action method follows the same pattern: it
 * calls Settings.GetSocial() and logs the call's immediate bool. Where the call takes a callback,
 * the later result is logged separately, so a log shows both the returned value and how the
 * request ended. All logging is skipped unless Logging.IsDebugging is set, and Start must run
 * before any button, because every action reads Settings.
 */
using CalbeVio.Extensions;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Social;
using CalbeVio.Social.EditorDummy;
using CalbeVio.Social.UnityP;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Tests
{

    public class SocialTester : MonoBehaviour
    {

        /// <summary>
        /// Test keys for achievements and leaderboards. The dictionaries in Start map each key to
        /// an id per platform, and the buttons pass these keys, not platform ids.
        /// </summary>
        private const string TEST_ACHIEVEMENT1 = "TA1";
        private const string TEST_ACHIEVEMENT2 = "TA2";
        private const string TEST_LEADERBOARD1 = "LB1";
        private const string TEST_LEADERBOARD2 = "LB2";
        /// <summary>
        /// Score sent by the LeaderboardScore button; it is a constant, so repeated presses send
        /// the same score.
        /// </summary>
        private const long LEADERBOARD_SCORE = 10;

        /// <summary>
        /// Set in Start and read by every action method; it is null until Start has run.
        /// </summary>
        private SocialSettings Settings;

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }

            // The first lambda receives the auto log in result, since auto sign-in is on below.
            this.Settings = Helper.GetSocialSettings(
                (obj, message) => { // data/message
                    // This only logs. The auto sign-in outcome is not stored, so later actions ask
                    // the handler instead.
                    if (Logging.Logging.IsDebugging)
                    {
                        Logging.Logging.Log(this, "Auto LogIn result: " + obj + "/" + message);
                    }
                },

                // all settings
                autoSignInLoudlyFacebook: true,
                autoSignInGameCenter: true,
                autoSignInLoudlyGooglePlay: true,
                autoSignInLoudlyGameCircle: false,
                autoSignInEditorDummy: true,
                mappingAchievementsGameCenter: new Dictionary<string, string>()
                {
                    {TEST_ACHIEVEMENT1, "1_2"},
                    {TEST_ACHIEVEMENT2, "2_2"}
								},
                mappingLeaderboardsGameCenter: new Dictionary<string, string>()
                {
                    {TEST_LEADERBOARD1, "XP"},
                    {TEST_LEADERBOARD2, "XP2"}
                },
                mappingAchievementsGameCircle: new Dictionary<string, string>()
                {
                    {TEST_ACHIEVEMENT1, "collector_novice"},
                    {TEST_ACHIEVEMENT2, "collector_apprentice"}
                },
                mappingLeaderboardsGameCircle: new Dictionary<string, string>()
                {
                    {TEST_LEADERBOARD1, "TODO"},
                    {TEST_LEADERBOARD2, "XP"}
                },
                mappingAchievementsGooglePlay: new Dictionary<string, string>()
                {
                    {TEST_ACHIEVEMENT1, "ANDROID_ACHIEVEMENT_ID_1"},
                    {TEST_ACHIEVEMENT2, "ANDROID_ACHIEVEMENT_ID_2"}
                },
                mappingLeaderboardsGooglePlay: new Dictionary<string, string>()
                {
                    {TEST_LEADERBOARD1, "ANDROID_LEADERBOARD_ID_1"},
                    {TEST_LEADERBOARD2, "ANDROID_LEADERBOARD_ID_2"}
                },
                mappingAchievementsEditorDummy: new Dictionary<string, string>()
                {
                    {TEST_ACHIEVEMENT1, "1_2"},
                    {TEST_ACHIEVEMENT2, "2_2"}
                },
                mappingLeaderboardsEditorDummy: new Dictionary<string, string>()
                {
                    {TEST_LEADERBOARD1, "XP"},
                    {TEST_LEADERBOARD2, "XP2"}
                },
                socialMapping: new Dictionary<SocialFeatures, ISocialSingleton> {
                   {SocialFeatures.Achievements, Singleton<EditorSocialSingleton>.Instance}
                },
                postMessageLink: "http://www.studio-games.example/app/spitnrun",
                postMessagePicture: "http://www.studio-games.example/wp-content/uploads/2015/04/Icon120_round-120x120.png"
            );

            // Quit on back is added only while the back-key handler has no delegate, leaving any
            // existing one in place.
            if (BackKeyHandler.Instance.GetDelegateCount() == 0)
            {
                BackKeyHandler.Instance.PushDelegate(() => {
                    Application.Quit();
                });
            }
        }

        void logIn()
        {
            // The handler is asked first, so a press while already logged in makes no LogIn call
            // at all.
            bool isLoggedIn = this.Settings.GetSocial().IsLoggedIn();

            if (isLoggedIn)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "Skip login, as logged in.");
                }
                return;
            }

            // The returned bool is logged at once as "Perform login", while the callback's object
            // and message are logged as "LogIn result" whenever it runs.
            bool result = this.Settings.GetSocial().LogIn((obj, message) => {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "LogIn result: " + obj + "/" + message);
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform login: " + result);
            }
        }

        void logOut()
        {
            // LogOut takes no callback, so its bool is the only result logged.
            bool result = this.Settings.GetSocial().LogOut();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform logout: " + result);
            }
        }

        void getUser()
        {
            ISocialUser result = this.Settings.GetSocial().GetUser();
            // A null user is logged as such; otherwise id, userName and image are written in that
            // order, separated by '/'.
            if (result == null)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "Perform getUser: null");
                }
            }
            else
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "Perform getUser: " + result.id + "/" + result.userName + "/" + result.image);
                }
            }
        }

        void getUserId()
        {
            // The id is logged as returned; a null id prints as empty, since string concatenation
            // treats null as empty.
            string result = this.Settings.GetSocial().GetUserId();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform getUserId: " + result);
            }
        }

        /// <summary>
        /// The returned bool is the only result, as this call takes no callback.
        /// </summary>
        void ShowAchievementsUI()
        {
            bool result = this.Settings.GetSocial().ShowAchievementsUI();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform ShowAchievementsUI: " + result);
            }
        }

        void PostScreenshot()
        {
            // Posts a fixed message with a screenshot; the returned bool and the callback's bool
            // and string are logged separately.
            bool result = this.Settings.GetSocial().PostScreenshot("message from USER!!", (bool arg1, string arg2) => {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "PostScreenshot result: " + arg1 + "/" + arg2);
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform PostScreenshot: " + result);
            }
        }

        void PostMessage()
        {
            // Same pattern as PostScreenshot, with a fixed text and no screenshot step.
            bool result = this.Settings.GetSocial().PostMessage("my message about the great things I did", (bool arg1, string arg2) => {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "PostMessage result: " + arg1 + "/" + arg2);
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform PostMessage: " + result);
            }
        }

        void ShowLederboardsUI(string leaderboard)
        {
            bool result;
            // A null name selects the overload without a board id, which the first LeaderboardsUI
            // button uses; the second button passes TEST_LEADERBOARD2.
            if (leaderboard == null)
            {
                result = this.Settings.GetSocial().ShowLeaderboardsUI();
            }
            else
            {
                result = this.Settings.GetSocial().ShowLeaderboardsUI(leaderboard);
            }
            if (Logging.Logging.IsDebugging)
            {
                // Example: the second button logs "Perform ShowLederboardsUI: LB2-->" followed by
                // the returned bool, and the first logs an empty name, since null concatenates as
                // empty.
                Logging.Logging.Log(this, "Perform ShowLederboardsUI: " + leaderboard + "-->" + result);
            }
        }

        void LoadAchievementsDescriptions()
        {
            // The callback's array is logged as null or by its length only, while the returned
            // bool is logged at once below.
            bool result = this.Settings.GetSocial().LoadAchievementDescriptions((UnityEngine.SocialPlatforms.IAchievementDescription[] obj) =>
            {
                if (obj == null)
                {
                    if (Logging.Logging.IsDebugging)
                    {
                        Logging.Logging.Log(this, "Performed LoadAchievementsDescriptions: null");
                    }
                }
                else
                {
                    if (Logging.Logging.IsDebugging)
                    {
                        Logging.Logging.Log(this, "Performed LoadAchievementsDescriptions: " + obj.Length);
                    }
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform LoadAchievementsDescriptions: " + result);
            }
        }

        void ReportAchievementObtained(string achievementId)
        {
            // Unlike the other actions, this asks GetSocial for the Achievements feature, which
            // socialMapping in Start ties to the EditorSocialSingleton instance.
            bool result = this.Settings.GetSocial(SocialFeatures.Achievements).ReportAchievementObtained(achievementId, (bool obj, string message) =>
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "Performed ReportAchievementObtained: " + obj + "/" + message);
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform ReportAchievementObtained: " + result);
            }
        }

        void ReportLeaderboardScore(string leaderboardId, long score)
        {
            // The key, score and returned bool are logged together; for the button in OnGUI that
            // is "LB2/10-->" plus the bool.
            bool result = this.Settings.GetSocial().ReportLeaderboardScore(leaderboardId, score, (bool obj, string message) =>
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "Performed ReportLeaderboardScore: " + obj + "/" + message);
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform ReportLeaderboardScore: " + leaderboardId + "/" + score + "-->" + result);
            }
        }

        void LoadFriends()
        {
            // Same shape as LoadAchievementsDescriptions: the friend array is logged as null or by
            // its length, and the returned bool is logged at once.
            bool result = this.Settings.GetSocial().GetFriends((ISocialUser[] obj) =>
            {
                if (obj == null)
                {
                    if (Logging.Logging.IsDebugging)
                    {
                        Logging.Logging.Log(this, "Performed LoadFriends: null");
                    }
                }
                else
                {
                    if (Logging.Logging.IsDebugging)
                    {
                        Logging.Logging.Log(this, "Performed LoadFriends: " + obj.Length);
                    }
                }
            });
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Perform LoadFriends: " + result);
            }
        }

        void OnGUI()
        {
            // Left-column buttons sit 40 pixels apart, from y 10 to 410. GUI.Button returns true
            // only in the event where the press happens, so each press runs its action once.
            if (GUI.Button(new Rect(10, 10, 200, 40), "LogIn"))
            {
                this.logIn();
            }
            if (GUI.Button(new Rect(10, 50, 200, 40), "LogOut"))
            {
                this.logOut();
            }
            if (GUI.Button(new Rect(10, 90, 200, 40), "GetUser"))
            {
                this.getUser();
            }
            if (GUI.Button(new Rect(10, 130, 200, 40), "AchievementsUI"))
            {
                this.ShowAchievementsUI();
            }
            if (GUI.Button(new Rect(10, 170, 200, 40), "LeaderboardsUI"))
            {
                this.ShowLederboardsUI(null);
            }
            if (GUI.Button(new Rect(10, 210, 200, 40), "LeaderboardsUI()"))
            {
                this.ShowLederboardsUI(TEST_LEADERBOARD2);
            }
            if (GUI.Button(new Rect(10, 250, 200, 40), "AchievementsDescriptions"))
            {
                this.LoadAchievementsDescriptions();
            }
            if (GUI.Button(new Rect(10, 290, 200, 40), "AchievementObtained"))
            {
                this.ReportAchievementObtained(TEST_ACHIEVEMENT1);
            }
            if (GUI.Button(new Rect(10, 330, 200, 40), "LeaderboardScore"))
            {
                this.ReportLeaderboardScore(TEST_LEADERBOARD2, LEADERBOARD_SCORE);
            }
            if (GUI.Button(new Rect(10, 370, 200, 40), "Friends"))
            {
                this.LoadFriends();
            }
            if (GUI.Button(new Rect(10, 410, 200, 40), "GetUserId"))
            {
                this.getUserId();
            }

            // The two posting buttons form a second column at x 400.
            if (GUI.Button(new Rect(400, 10, 200, 40), "Screenshot"))
            {
                this.PostScreenshot();
            }
            if (GUI.Button(new Rect(400, 50, 200, 40), "Message"))
            {
                this.PostMessage();
            }


            // Leaves this screen for the analytics test scene.
            if (GUI.Button(new Rect(10, 600, 200, 40), "Analytics scene"))
            {
                Application.LoadLevel("AnalyticsTest");
            }
        }

    }
}
