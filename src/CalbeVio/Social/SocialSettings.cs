/*
 * Holds the per-platform settings and routes each social feature to a singleton. Init runs once,
 * started lazily by either GetSocial overload, and passes this object to each distinct non-null
 * singleton in SocialMapping through RegisterSettings. It adds the default Play Games singleton
 * unless the number of distinct singletons equals the number of SocialFeatures names.
 * GetSocial(feature) returns the mapped singleton and falls back to the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using CalbeVio.Logging;
using CalbeVio.Social.EditorDummy;
using CalbeVio.Social.Facebook;
using CalbeVio.Social.GameCenter;
using CalbeVio.Social.GameCircle;
using CalbeVio.Social.GooglePlayGames;

namespace CalbeVio.Social
{
  public class SocialSettings
  {
    protected bool Initialized;

    public SocialSettings (GameCenterSettings gameCenterSettings, GameCircleSettings gameCircleSettings, GooglePlayGamesSettings googlePlayGamesSettings, EditorSocialSettings editorSocialSettings, FacebookSettings facebookSettings, Dictionary<SocialFeatures, ISocialSingleton> socialMapping = null)
    {
      if (Logging.Logging.IsDebugging)
      {
        Logging.Logging.Info(this, "ctor");
      }
      GameCenterSettings = gameCenterSettings;
      GameCircleSettings = gameCircleSettings;
      GooglePlayGamesSettings = googlePlayGamesSettings;
      EditorSocialSettings = editorSocialSettings;
      FacebookSettings = facebookSettings;
      SocialMapping = socialMapping ?? new Dictionary<SocialFeatures, ISocialSingleton>(0);
    }

    public GameCenterSettings GameCenterSettings { get; protected set; }

    public GameCircleSettings GameCircleSettings { get; protected set; }

    public GooglePlayGamesSettings GooglePlayGamesSettings { get; protected set; }

    public EditorSocialSettings EditorSocialSettings { get; protected set; }

    public FacebookSettings FacebookSettings { get; protected set; }

    protected Dictionary<SocialFeatures, ISocialSingleton>  SocialMapping { get; set; }

    public void Init ()
    {
      if (!Initialized)
      {
        // Set before the work so that GetSocial() below, which calls Init again, returns at once
        // instead of recursing.
        Initialized = true;

        // A set, so a singleton mapped to several features is registered only once.
        HashSet<ISocialSingleton> singletons = new HashSet<ISocialSingleton>();
        foreach (ISocialSingleton singleton in SocialMapping.Values)
        {
          singletons.Add(singleton);
        }
        
        var socialFeatures = Enum.GetNames(typeof(SocialFeatures));
        // Example: three features all mapped to one singleton gives 1 against 3, so the default is
        // added; the set ignores it if it is already there. A null mapping value counts as one
        // distinct entry.
        if (singletons.Count != socialFeatures.Length)
        {
          singletons.Add(GetSocial());
        }
        
        foreach (var singleton in singletons)
        {
          if (singleton != null)
          {
            singleton.RegisterSettings(this);
          }
        }
      }
    }

    public ISocialSingleton GetSocial (SocialFeatures feature)
    {
      Init();
      ISocialSingleton socialSingleton = null;
      // TryGetValue leaves null on a miss, so a missing key and an explicit null mapping both fall
      // back to the default.
      SocialMapping.TryGetValue(feature, out socialSingleton);
      if (socialSingleton == null)
      {
        socialSingleton = GetSocialDefaultInternal();
      }
      return socialSingleton;
    }

    public ISocialSingleton GetSocial ()
    {
      Init();
      return GetSocialDefaultInternal();
    }

    private ISocialSingleton GetSocialDefaultInternal ()
    {
      return GooglePlayGamesSingleton.Instance;
    }
  }
}
