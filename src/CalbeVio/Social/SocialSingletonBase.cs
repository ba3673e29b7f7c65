/*
 * Base class for platform singletons: it stores the SocialSettings passed in, declares the
 * operations each platform implements, and builds user ids and feature checks on top of them. On
 * Unity's Start it runs the subclass's InitOnStart and then registers again any settings already
 * present, so settings registered before Start go through RegisterSettings twice. Subclasses must
 * guard their own one-time work. The Supports* helpers query GetSupportedFeatures, and GetUserId
 * joins GetUserIdPrefix with GetUser's id.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Singleton;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using CalbeVio.Logging;

namespace CalbeVio.Social
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053 : ",
                                                   Justification = "Static holder for instance, need to use the property.")]
  public abstract class SocialSingletonBase<T> : Singleton<T>, ISocialSingleton where T : MonoBehaviour
  {
    /// <summary>
    /// Assigned only in RegisterSettings; null until SocialSettings.Init or another caller
    /// registers settings.
    /// </summary>
    protected SocialSettings Settings;

    protected abstract void InitOnStart ();

    protected SocialSingletonBase ()
    {
    }

    /// <summary>
    /// Unity calls this private Start by name when the component starts. InitOnStart comes first so
    /// platform setup is done before any settings-driven work.
    /// </summary>
    private void Start ()
    {
      InitOnStart();

      if (Settings != null)
      {
        RegisterSettings(Settings);
      }
    }

    /// <summary>
    /// Overrides call this first so that Settings is assigned before they read it.
    /// </summary>
    public virtual void RegisterSettings (SocialSettings settings)
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Info(this, "RegisterSettings");
      }
      Settings = settings;
    }

    public abstract bool IsLoggedIn ();

    /// <summary>
    /// Returns null when GetUser is null or its id is null or empty; otherwise prefix:id, so prefix
    /// P and id 42 give P:42.
    /// </summary>
    public string GetUserId ()
    {
      ISocialUser user = GetUser();
      string id = user == null ? null : user.id;
      if (string.IsNullOrEmpty(id))
      {
        return null;
      } else
      {
        return GetUserIdPrefix() + ":" + id;
      }
    }

    public abstract bool LogIn (Action<bool, string> callback);

    public abstract bool LogOut ();

    public abstract bool LoadAchievementDescriptions (Action<IAchievementDescription[]> callback);

    public abstract bool LoadAchievementsWithProgress (Action<IAchievement[]> callback);

    public abstract bool ReportAchievementObtained (string achievementId, Action<bool, string> callback);

    public abstract bool ShowAchievementsUI ();

    public abstract bool ReportLeaderboardScore (string leaderboardId, long score, Action<bool, string> callback);

    public abstract bool ShowLeaderboardsUI ();

    /// <summary>
    /// Each Supports* check is a linear Contains over the subclass's list, so a null list from
    /// GetSupportedFeatures throws NullReferenceException.
    /// </summary>
    public bool SupportsLogout ()
    {
      return GetSupportedFeatures().Contains(SocialFeatures.Logout);
    }

    public bool SupportsLoadAchievements ()
    {
      return GetSupportedFeatures().Contains(SocialFeatures.LoadAchievements);
    }

    public bool SupportsFriends ()
    {
      return GetSupportedFeatures().Contains(SocialFeatures.Friends);
    }

    public bool SupportsScreenshotPosting ()
    {
      return GetSupportedFeatures().Contains(SocialFeatures.ScreenshotPosting);
    }

    public bool SupportsMessagePosting ()
    {
      return GetSupportedFeatures().Contains(SocialFeatures.MessagePosting);
    }

    public bool SupportsUserImages ()
    {
      return GetSupportedFeatures().Contains(SocialFeatures.UserImages);
    }

    public abstract bool ShowLeaderboardsUI (string leaderboardId);

    public abstract string GetUserIdPrefix ();

    public abstract ISocialUser GetUser ();

    public abstract bool GetFriends (Action<ISocialUser[]> callback);

    public abstract bool PostScreenshot (string message = null, Action<bool, string> callback = null,
                                         byte[] pngImageData = null);

    public abstract bool PostMessage (string message = null, Action<bool, string> callback = null);

    public abstract List<SocialFeatures> GetSupportedFeatures ();

    protected ILocalUser GetUserUnitySocial ()
    {
      return UnityEngine.Social.localUser;
    }

    /// <summary>
    /// Never returns null: with no local user or a null friends array it returns an empty array,
    /// and otherwise it copies each friend into a new SocialUser.
    /// </summary>
    protected ISocialUser[] GetFriendsUnitySocial ()
    {
      SocialUser[] friends = null;
      ILocalUser user = GetUserUnitySocial();
      if (user != null)
      {
        var friendsArray = user.friends;
        if (friendsArray != null)
        {
          // Returned as ISocialUser[] through array covariance, so storing a different ISocialUser
          // implementation into the result throws ArrayTypeMismatchException.
          friends = new SocialUser[friendsArray.Length];
          for (int i = 0; i < friendsArray.Length; i++)
          {
            friends[i] = new SocialUser(friendsArray[i]);
          }
        }
      }
      return friends ?? new ISocialUser[0];
    }
  }
}
