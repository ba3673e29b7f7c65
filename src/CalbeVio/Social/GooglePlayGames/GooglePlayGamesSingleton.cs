/*
 * Connects the shared social interface to Play Games through Unity's Social API. InitOnStart
 * activates the platform. Both InitOnStart and RegisterSettings lead to
 * AttemptAutoLogInIfRequired, whose flag lets only the first call made with settings present try
 * to sign in; the result goes to the settings' auto sign-in callback. The report and show-UI
 * methods check IsLoggedIn first and return false when signed out. Otherwise they map public ids
 * through the settings and wrap Unity's one-argument callbacks into the two-argument form with an
 * empty message.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace CalbeVio.Social.GooglePlayGames
{
  public class GooglePlayGamesSingleton : SocialSingletonBase<GooglePlayGamesSingleton>
  {
    /// <summary>
    /// Latches after the first attempt, and nothing here clears it, so a later LogOut does not
    /// bring auto sign-in back.
    /// </summary>
    private bool AttemptedAutoLogin;
    /// <summary>
    /// Holds only Logout, Achievements and Leaderboards, so SupportsLoadAchievements,
    /// SupportsFriends, SupportsUserImages and the posting checks return false.
    /// </summary>
    private List<SocialFeatures> Features = new List<SocialFeatures> { SocialFeatures.Logout, SocialFeatures.Achievements, SocialFeatures.Leaderboards };
    
    protected override void InitOnStart ()
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Info(this, "InitOnStart");
      }

      // Play Games debug output follows the app's own debug switch. Activate runs before the
      // auto-login attempt below, so that attempt goes through the activated platform.
      PlayGamesPlatform.DebugLogEnabled = Logging.Logging.IsDebugging;
      PlayGamesPlatform.Activate();
      
      // Settings is non-null here only if RegisterSettings ran before Start; otherwise the attempt
      // waits until RegisterSettings is called.
      if (Settings != null)
      {
        AttemptAutoLogInIfRequired();
      }
    }

    /// <summary>
    /// Reads Settings.GooglePlayGamesSettings without a check, so both must be non-null when the
    /// attempt actually runs.
    /// </summary>
    private void AttemptAutoLogInIfRequired ()
    {
      if (!AttemptedAutoLogin)
      {
        AttemptedAutoLogin = true;

        // Already signed in: success is reported at once and no authentication is started.
        if (IsLoggedIn())
        {
          Settings.GooglePlayGamesSettings.InvokeCallbackAutoSignIn(true, string.Empty);
        } else
        {
          bool interactive = Settings.GooglePlayGamesSettings.AutoSignInLoudly;
          Action<bool> callback = (obj) =>
          {
            Settings.GooglePlayGamesSettings.InvokeCallbackAutoSignIn(obj,  string.Empty);
          };
          // The second argument means silent, so AutoSignInLoudly true becomes false here and lets
          // the sign-in UI appear. The callback always gets an empty message.
          PlayGamesPlatform.Instance.Authenticate(callback, !interactive);
        }
      }
    }

    public override void RegisterSettings (SocialSettings settings)
    {
      base.RegisterSettings(settings);
      // SocialSettings.Init can call this before Start, and then the attempt runs before Activate
      // in InitOnStart. The flag turns the later Start-time call into a no-op.
      AttemptAutoLogInIfRequired();
    }

    public override bool IsLoggedIn ()
    {
      return UnityEngine.Social.localUser.authenticated;
    }

    /// <summary>
    /// Already signed in returns false and does not call the callback. True means authentication
    /// has started and the callback will get the result with an empty message. A null callback
    /// throws only when that result arrives.
    /// </summary>
    public override bool LogIn (Action<bool, string> callback)
    {
      if (IsLoggedIn())
      {
        return false;
      } else
      {
        Action<bool> cb = (obj) => callback(obj, string.Empty);
        UnityEngine.Social.localUser.Authenticate(cb);
        return true;
      }
    }

    public override bool LogOut ()
    {
      if (IsLoggedIn())
      {
        // The cast holds while Play Games is the active platform, as Activate makes it; with any
        // other Social.Active it throws InvalidCastException.
        PlayGamesPlatform platform = (PlayGamesPlatform)UnityEngine.Social.Active;
        platform.SignOut();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns false whether or not the user is signed in, and the callback is never invoked;
    /// LoadAchievementsWithProgress and GetFriends behave the same way.
    /// </summary>
    public override bool LoadAchievementDescriptions (Action<IAchievementDescription[]> callback)
    {
      if (!IsLoggedIn())
      {
        return false;
      } else
      {
        return false;
      }
    }

    public override bool LoadAchievementsWithProgress (Action<IAchievement[]> callback)
    {
      if (!IsLoggedIn())
      {
        return false;
      } else
      {
        return false;
      }
    }

    public override bool ReportAchievementObtained (string achievementId, Action<bool, string> callback)
    {
      if (IsLoggedIn())
      {
        Action<bool> cb = (obj) => callback(obj, string.Empty);
        // Maps the public id through the settings, which throws KeyNotFoundException for an
        // unmapped id when a mapping dictionary is set. Progress 100 marks the achievement as
        // complete.
        UnityEngine.Social.ReportProgress(Settings.GooglePlayGamesSettings.GetAchievementId(achievementId), 100.0f, cb);
        return true;
      }
      return false;
    }

    public override bool ShowAchievementsUI ()
    {
      if (IsLoggedIn())
      {
        UnityEngine.Social.ShowAchievementsUI();
        return true;
      } else
      {
        return false;
      }
    }

    public override bool ReportLeaderboardScore (string leaderboardId, long score, Action<bool, string> callback)
    {
      if (IsLoggedIn())
      {
        Action<bool> cb = (obj) => callback(obj, string.Empty);
        // The leaderboard id goes through the same mapping, with the same KeyNotFoundException for
        // an unmapped id.
        UnityEngine.Social.ReportScore(score, Settings.GooglePlayGamesSettings.GetLeaderboardId(leaderboardId), cb);
        return true;
      }
      return false;
    }

    public override bool ShowLeaderboardsUI ()
    {
      if (IsLoggedIn())
      {
        UnityEngine.Social.ShowLeaderboardUI();
        return true;
      } else
      {
        return false;
      }
    }

    public override bool ShowLeaderboardsUI (string leaderboardId)
    {
      if (IsLoggedIn())
      {
        // Showing a single board needs the Play Games call, because Social.ShowLeaderboardUI takes
        // no id.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(Settings.GooglePlayGamesSettings.GetLeaderboardId(leaderboardId));
        return true;
      } else
      {
        return false;
      }
    }

    public override ISocialUser GetUser ()
    {
      // Returns a fresh SocialUser on each call, even when signed out, copying the local user's
      // id, name and image at that moment.
      return new SocialUser(GetUserInternal());
    }

    private ILocalUser GetUserInternal ()
    {
      return UnityEngine.Social.localUser;
    }

    public override string GetUserIdPrefix ()
    {
      return "GoPlGa";
    }

    public override bool GetFriends (Action<ISocialUser[]> callback)
    {
      if (!IsLoggedIn())
      {
        return false;
      } else
      {
        return false;
      }
    }

    public override List<SocialFeatures> GetSupportedFeatures ()
    {
      return Features;
    }

    public override bool PostScreenshot (string message = null, Action<bool, string> callback = null, byte[] pngImageData = null)
    {
      return false;
    }

    public override bool PostMessage (string message = null, Action<bool, string> callback = null)
    {
      return false;
    }
  }
}
