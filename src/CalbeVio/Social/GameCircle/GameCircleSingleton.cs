/*
 * Presents the shared social interface for GameCircle, but every public operation declines: each
 * returns false or null, and the feature list is empty. RegisterSettings stores the settings
 * through the base class and then calls InitGameCircle, whose body is empty. The private handlers
 * log service state, and the not-ready handler also reports failure through the auto sign-in
 * callback held in Settings.GameCircleSettings.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace CalbeVio.Social.GameCircle
{
  public class GameCircleSingleton : SocialSingletonBase<GameCircleSingleton>
  {
    /// <summary>
    /// Empty, so all Supports* checks in the base class return false.
    /// </summary>
    private List<SocialFeatures> Features = new List<SocialFeatures>(0);

    protected override void InitOnStart ()
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Info(this, "InitOnStart");
      }
    }

    private void InitGameCircle ()
    {
    }

    /// <summary>
    /// Turns a not-ready service into a failed sign-in: when AutoSignInLoudly is true and a
    /// callback was given, that callback receives (false, error). It reads
    /// Settings.GameCircleSettings unguarded, so it needs settings with GameCircle settings
    /// registered first, or it throws NullReferenceException.
    /// </summary>
    private void ServiceNotReadyHandler (string error)
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Log(this, "Service is not ready: " + error);
      }

      // In quiet mode (false) the callback is never called, so a caller waiting on it gets no
      // failure report.
      bool autoSignInLoudly = Settings.GameCircleSettings.AutoSignInLoudly;
      if (autoSignInLoudly)
      {
        var callbackAutoSignIn = Settings.GameCircleSettings.CallbackAutoSignIn;
        if (callbackAutoSignIn != null)
        {
          callbackAutoSignIn(false, error);
        }
      }
    }

    private void ServiceReadyHandler ()
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Log(this, "Service is ready");
      }
    }

    /// <summary>
    /// The base call assigns Settings before InitGameCircle runs, so code in that method can read
    /// Settings.
    /// </summary>
    public override void RegisterSettings (SocialSettings settings)
    {
      base.RegisterSettings(settings);
      InitGameCircle();
    }

    public override bool IsLoggedIn ()
    {
      return false;
    }

    private void RequestLocalPlayer ()
    {
    }

    public override bool LogIn (Action<bool, string> callback)
    {
      return false;
    }

    public override bool LogOut ()
    {
      return false;
    }

    public override bool LoadAchievementDescriptions (Action<IAchievementDescription[]> callback)
    {
      return false;
    }

    public override bool LoadAchievementsWithProgress (Action<IAchievement[]> callback)
    {
      return false;
    }

    public override bool ReportAchievementObtained (string achievementId, Action<bool, string> callback)
    {
      return false;
    }

    public override bool ShowAchievementsUI ()
    {
      return false;
    }

    public override bool ReportLeaderboardScore (string leaderboardId, long score, Action<bool, string> callback)
    {
      return false;
    }

    public override bool ShowLeaderboardsUI ()
    {
      return false;
    }

    public override bool ShowLeaderboardsUI (string leaderboardId)
    {
      return false;
    }

    public override ISocialUser GetUser ()
    {
      return null;
    }

    /// <summary>
    /// GetUserId never uses this prefix, because GetUser returns null here and the base returns
    /// null first.
    /// </summary>
    public override string GetUserIdPrefix ()
    {
      return "AmGaCi";
    }

    public override bool GetFriends (Action<ISocialUser[]> callback)
    {
      return false;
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
