/*
 * Holds Play Games settings: id mappings passed to the base class, plus the auto sign-in mode and
 * a callback. The callback is protected and reached only through InvokeCallbackAutoSignIn, which
 * skips the call when none was supplied, so callers need no null check.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Social.GooglePlayGames
{
  public class GooglePlayGamesSettings : MapableSocialSettings
  {
    public GooglePlayGamesSettings (IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards, bool autoSignInLoudly = true, Action<bool,string> callbackAutoSignIn = null) : base (mappingAchievements, mappingLeaderboards)
    {
      AutoSignInLoudly = autoSignInLoudly;
      CallbackAutoSignIn = callbackAutoSignIn;
    }

    public bool AutoSignInLoudly { get; protected set; }

    protected Action<bool, string> CallbackAutoSignIn { get; set; }

    public void InvokeCallbackAutoSignIn (bool result, string errorMessage)
    {
      if (CallbackAutoSignIn != null)
      {
        CallbackAutoSignIn(result, errorMessage);
      }
    }
  }
}
