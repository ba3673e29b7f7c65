/*
 * Stands in for a social platform by declining every operation: each action method returns false
 * without calling its callback, IsLoggedIn is false, GetUser returns null and the feature list is
 * empty. Settings arrive through RegisterSettings, which stores them through the base class and
 * then trips a one-time auto-login flag. Because GetUser is null, the base GetUserId returns null
 * for this platform, so the prefix here never ends up in an id.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace CalbeVio.Social.GameCenter
{
  public class GameCenterSingleton : SocialSingletonBase<GameCenterSingleton>
  {
    /// <summary>
    /// Latches on the first AttemptAutoLogInIfRequired call, and nothing here resets it, so later
    /// RegisterSettings calls skip the guarded block.
    /// </summary>
    private bool AttemptedAutoLogin;
    /// <summary>
    /// Created with capacity zero and never filled, so every Supports* check in the base class
    /// returns false.
    /// </summary>
    private List<SocialFeatures> Features = new List<SocialFeatures>(0);

    protected override void InitOnStart ()
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Info(this, "InitOnStart");
      }
    }

    private void AttemptAutoLogInIfRequired ()
    {
      if (!AttemptedAutoLogin)
      {
        AttemptedAutoLogin = true;
      }
    }

    public override void RegisterSettings (SocialSettings settings)
    {
      // Reached from the base Start when Settings is already set, and from SocialSettings.Init.
      // The flag keeps the auto-login step to a single run across both paths.
      base.RegisterSettings(settings);
      AttemptAutoLogInIfRequired();
    }

    public override bool IsLoggedIn ()
    {
      return false;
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
    /// The base GetUserId returns null before it reaches this prefix, because GetUser here is null.
    /// </summary>
    public override string GetUserIdPrefix ()
    {
      return "ApGaCe";
    }

    public override bool GetFriends (Action<ISocialUser[]> callback)
    {
      return false;
    }

    public override List<SocialFeatures> GetSupportedFeatures ()
    {
      return Features;
    }

    /// <summary>
    /// Returns false whatever is passed, and the callback is not invoked.
    /// </summary>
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
