/*
 * Holds GameCircle settings: the achievement and leaderboard id mappings, which go to the base
 * class, plus whether auto sign-in is loud and an optional callback for its result. These two
 * default to true and null.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Social.GameCircle
{
  public class GameCircleSettings : MapableSocialSettings
  {
    public GameCircleSettings (IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards, bool autoSignInLoudly = true, Action<bool,string> callbackAutoSignIn = null) : base (mappingAchievements, mappingLeaderboards)
    {
      AutoSignInLoudly = autoSignInLoudly;
      CallbackAutoSignIn = callbackAutoSignIn;
    }

    public bool AutoSignInLoudly { get; protected set; }

    public Action<bool, string> CallbackAutoSignIn { get; protected set; }
  }
}
