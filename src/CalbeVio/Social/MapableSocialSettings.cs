/*
 * Translates public achievement and leaderboard ids into platform ids. Each lookup returns the id
 * unchanged when its dictionary is null. Otherwise it indexes the dictionary, so an id missing
 * from a supplied mapping throws KeyNotFoundException; for example, mapping a to x turns a into x
 * and makes b throw.
 */
using System.Collections.Generic;

namespace CalbeVio.Social
{
  public class MapableSocialSettings
  {
    private IDictionary<string, string> MappingAchievements;
    private IDictionary<string, string> MappingLeaderboards;

    public MapableSocialSettings (IDictionary<string, string> mappingAchievements, IDictionary<string, string> mappingLeaderboards)
    {
      MappingAchievements = mappingAchievements;
      MappingLeaderboards = mappingLeaderboards;
    }

    public string GetAchievementId (string publicAchievementId)
    {
      if (MappingAchievements == null)
      {
        return publicAchievementId;
      }
      return MappingAchievements[publicAchievementId];
    }

    public string GetLeaderboardId (string publicLeaderboardId)
    {
      if (MappingLeaderboards == null)
      {
        return publicLeaderboardId;
      }
      return MappingLeaderboards[publicLeaderboardId];
    }
  }
}
