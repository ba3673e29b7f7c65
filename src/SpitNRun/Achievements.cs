/*
 * Tracks level trophies rated Bronze, Silver or Gold and queues their ids for reporting to social
 * servers. The base class keeps a lazily loaded, saved set of ids waiting to be sent; ReportRating
 * adds the suffixed ids for the current rating and every lower one, asks GameManager to report all
 * pending ids, then saves the set. An id leaves the set only through AchievementSentSuccessfully.
 * AchievementLevel supplies per-level time limits, derives a rating from a finish time and reads
 * the stored best rating from level data. FillMapping turns the achievement list into tables from
 * local ids to social-server ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpitNRun
{
    /// <summary>
    /// please add every new Achievement to Achievement.allAchievements!!!!!
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// Declared from lowest to highest, so None sorts first and Gold last.
        /// </summary>
        public enum Rating
        {
            None,
            Bronze,
            Silver,
            Gold,
        }

        private Rating __rating;
        private string gameCenterIdentifier;
        private string gameCircleIdentifier;
        private bool _isSentToSocialServer;

        /// <summary>
        /// Filled once by the allAchievements getter.
        /// </summary>
        private static List<Achievement> __allAchievements;
        
        /// <summary>
        /// Protected, so instances come from subclasses; every achievement starts unrated and with
        /// three ratings.
        /// </summary>
        protected Achievement(string name, string identifier, string gameCenterIdentifier, string gameCircleIdentifier)
        {
            this.name = name;
            this.identifier = identifier;
            this.gameCenterIdentifier = gameCenterIdentifier;
            this.gameCircleIdentifier = gameCircleIdentifier;
            this.__rating = Rating.None;
            this.hasOnlyOneRating = false;
        }

        /// <summary>
        /// Stays null until the achievementsToSent getter first loads it from the save file.
        /// </summary>
        static HashSet<string> __achievementsToSent = null;

        public virtual Rating rating 
        { 
            get
            {
                return __rating;
            }
        }

        /// <summary>
        /// Instantiates a new trophy object from the prefab for the current rating on every call;
        /// an unrated achievement gives null.
        /// </summary>
        public StageObject getStageObject()
        {
            switch (rating)
            {
                case Rating.Bronze :
                    return (StageObject)UnityEngine.Object.Instantiate(MenuSystem.Instance.fullScreenSpawner.stageTrophyBronzePrefab);
                case Rating.Silver :
                    return (StageObject)UnityEngine.Object.Instantiate(MenuSystem.Instance.fullScreenSpawner.stageTrophySilverPrefab);
                case Rating.Gold :
                    return (StageObject)UnityEngine.Object.Instantiate(MenuSystem.Instance.fullScreenSpawner.stageTrophyGoldPrefab);
            }
            return null;
        }

        protected static HashSet<string> achievementsToSent
        {
            get
            {
                // Loaded only once; later reads return the cached set, and a null result from
                // loading gives an empty set instead.
                if (__achievementsToSent == null)
                {
                    List<string> values;
                    GameManager.loadStringList("Ach.sav", SaveKey.keyAchievementData, out values);

                    if (values == null)
                    {
                        __achievementsToSent = new HashSet<string>();
                    }
                    else
                    {
                        __achievementsToSent = new HashSet<string>(values);
                    }
                }
                return __achievementsToSent;
            }
        }

        /// <summary>
        /// Writes a snapshot of the pending set; the order does not matter because it is read back
        /// into a set.
        /// </summary>
        public static void PersistAchievementsToSent()
        {
            List<string> values = new List<string>(achievementsToSent);
            GameManager.saveStringList("Ach.sav", SaveKey.keyAchievementData, values);
        }

        /// <summary>
        /// Removal is not saved here; it reaches the file on the next PersistAchievementsToSent
        /// call, and an unknown id is ignored.
        /// </summary>
        public static void AchievementSentSuccessfully(string id)
        {
            achievementsToSent.Remove(id);
        }

        /// <summary>
        /// Duplicate ids are ignored, so queuing the same trophy twice sends it once.
        /// </summary>
        protected static void AddAchievementsToSend(string id)
        {
            if (!achievementsToSent.Contains(id))
                achievementsToSent.Add(id);
        }

        public string identifier
        {
            get;
            private set;
        }
        public bool hasOnlyOneRating
        {
            get;
            protected set;
        }
        public bool isSentToSocialServer
        {
            get
            {
                return _isSentToSocialServer;
            }
            set
            {
                _isSentToSocialServer = value;
            }
        }
        public string name
        {
            get;
            private set;
        }

        public string description
        {
            get
            {
                return getDescriptionForRating(rating);
            }
        }

        /// <summary>
        /// None, or any value not listed, falls through to the "_RatingNone" text.
        /// </summary>
        public static string getDescriptionForRating(Rating r)
        {
            switch (r)
            {
                case Rating.Bronze :
                    return GameManager.getLocalizedText("_RatingBronze");
                case Rating.Silver :
                    return GameManager.getLocalizedText("_RatingSilver");
                case Rating.Gold :
                    return GameManager.getLocalizedText("_RatingGold");
            }
            return GameManager.getLocalizedText("_RatingNone");
        }


        /// <summary>
        /// Built on first access and only from the level achievements.
        /// </summary>
        public static List<Achievement> allAchievements
        {
            get
            {
                if (__allAchievements == null)
                {
                    __allAchievements = new List<Achievement>();

                    foreach (AchievementLevel a in AchievementLevel.allLevelAchievements)
                    {
                        __allAchievements.Add(a);
                    }
                }
                return __allAchievements;
            }
        }

        /// <summary>
        /// For level achievements Reset also drops the cached level data, so the next rating read
        /// fetches it again.
        /// </summary>
        public static void ResetAllAchievements()
        {
            foreach(Achievement a in allAchievements)
                a.Reset();
        }
        public virtual void Reset()
        {
            __rating = Rating.None;
        }

        /// <summary>
        /// Appends the rating name to an id, for example Gold and "achLvl3" give "achLvl3gold";
        /// None returns the input unchanged.
        /// </summary>
        protected static string addRatingSuffix(Rating r, string input)
        {

            switch (r)
            {
                case Rating.Gold:
                    input += "gold";
                    break;
                case Rating.Silver:
                    input += "silver";
                    break;
                case Rating.Bronze:
                    input += "bronze";
                    break;
            }
            return input;
        }

        public static void ReportPendingAchievements()
        {
            // iterate all pending achievements
            List<string> pendingToSent = new List<string>(achievementsToSent);
            // Loops over a copy, so the set may change during reporting, for example through
            // AchievementSentSuccessfully, without breaking the loop.
            foreach (string id in pendingToSent)
            {
                GameManager.ReportAchievementObtained(id);
            }
        }

        /// <summary>
        /// Earning a rating also queues every lower one: a Silver rating for "achLvl5" queues
        /// "achLvl5silver" and "achLvl5bronze". With only one rating, only a Gold rating queues
        /// anything.
        /// </summary>
        protected void ReportRating()
        {
            if (hasOnlyOneRating)
            {
                if (rating == Achievement.Rating.Gold)
                {
                    AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Gold, identifier));
                }
            }
            else
            {
            
                switch (rating)
                {
                    case Achievement.Rating.Gold:
                        AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Gold, identifier));
                        AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Silver, identifier));
                        AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Bronze, identifier));
                        break;
                    case Achievement.Rating.Silver:
                        AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Silver, identifier));
                        AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Bronze, identifier));
                        break;
                    case Achievement.Rating.Bronze:
                        AddAchievementsToSend(addRatingSuffix(Achievement.Rating.Bronze, identifier));
                        break;
                }
            }
            
            // Reports every pending id, including ones left unsent from earlier calls, and only
            // then saves the set.
            ReportPendingAchievements();
            PersistAchievementsToSent();
        }

        /// <summary>
        /// The base class has no text and returns null; subclasses supply it.
        /// </summary>
        public virtual string GetBeforeDescription(Achievement.Rating r = Rating.Gold)
        {
            return null;
        }

        public virtual string GetAfterDescription(Achievement.Rating r = Rating.Gold)
        {
            return null;
        }

        // fills the data to map our achievement ids to social server acheivement ids
        public static void FillMapping(ref Dictionary<string,string> gameCenterMapping, ref Dictionary<string,string> gameCircleMapping)
        {
            // Dictionary.Add throws on a key that is already present, so the dictionaries must not
            // already hold these ids and identifiers must be distinct. A one-rating achievement
            // adds one gold entry per table, and the others add three.
            foreach (Achievement a in allAchievements)
            {
                if (a.hasOnlyOneRating)
                {
                    gameCenterMapping.Add(addRatingSuffix(Achievement.Rating.Gold, a.identifier), addRatingSuffix(Achievement.Rating.Gold, a.gameCenterIdentifier));
                    gameCircleMapping.Add(addRatingSuffix(Achievement.Rating.Gold, a.identifier), addRatingSuffix(Achievement.Rating.Gold, a.gameCircleIdentifier));
                }
                else
                {
                    gameCenterMapping.Add(addRatingSuffix(Achievement.Rating.Gold, a.identifier), addRatingSuffix(Achievement.Rating.Gold, a.gameCenterIdentifier));
                    gameCircleMapping.Add(addRatingSuffix(Achievement.Rating.Gold, a.identifier), addRatingSuffix(Achievement.Rating.Gold, a.gameCircleIdentifier));
                    gameCenterMapping.Add(addRatingSuffix(Achievement.Rating.Silver, a.identifier), addRatingSuffix(Achievement.Rating.Silver, a.gameCenterIdentifier));
                    gameCircleMapping.Add(addRatingSuffix(Achievement.Rating.Silver, a.identifier), addRatingSuffix(Achievement.Rating.Silver, a.gameCircleIdentifier));
                    gameCenterMapping.Add(addRatingSuffix(Achievement.Rating.Bronze, a.identifier), addRatingSuffix(Achievement.Rating.Bronze, a.gameCenterIdentifier));
                    gameCircleMapping.Add(addRatingSuffix(Achievement.Rating.Bronze, a.identifier), addRatingSuffix(Achievement.Rating.Bronze, a.gameCircleIdentifier));
                }
            }
        }
    }


    /// <summary>
    /// this is an additional personal achievement for every finished Levels
    /// </summary>
    public class AchievementLevel : Achievement
    {
        /// <summary>
        /// Cached on the first rating read and cleared by Reset.
        /// </summary>
        private LevelData levelData;
        /// <summary>
        /// The local, Game Center and GameCircle ids are all the same string, so FillMapping maps,
        /// for example, "achLvl0gold" to "achLvl0gold" in both tables.
        /// </summary>
        protected AchievementLevel(LevelType levelType, float timeForSilver, float timeForGold) : base(__GetName(levelType), __GetIdentifier(levelType), __GetIdentifier(levelType), __GetIdentifier(levelType))
        {
            this.levelType = levelType;
            this.timeForSilver = timeForSilver;
            this.timeForGold = timeForGold;
            this.levelData = null;
        }

        private static List<AchievementLevel> __allLevelAchievements = null;

        public LevelType levelType { get; private set; }
        /// <summary>
        /// Both limits are compared with the finish time in GetLevelRating and formatted as minutes
        /// and seconds in the descriptions.
        /// </summary>
        public float timeForSilver { get; private set; }
        public float timeForGold { get; private set; }
        /// <summary>
        /// The rating comes from the stored best rating of the level, not from the base field.
        /// </summary>
        public override Achievement.Rating rating 
        { 
            get 
            {
                if (levelData == null)
                {
                    levelData = GameManager.getLevelData(levelType);
                }

                return levelData.bestRating;
            }
        }

        private static string __GetName(LevelType levelType)
        {
            return LevelData.getLevelName(levelType);
        }

        private static string __GetIdentifier(LevelType levelType)
        {
            // The id depends on the numeric value of the enum, for example value 4 gives
            // "achLvl4", so changing that value changes the id.
            return "achLvl" + (int)levelType;
        }
        // resets all data
        public override void Reset()
        {
            base.Reset();
            levelData = null;
        }

        public static List<AchievementLevel> allLevelAchievements
        {
            get
            {
                if (__allLevelAchievements == null)
                {
                    // The first number is the silver limit and the second the gold limit; for
                    // Forrest_B, 360 and 210.
                    __allLevelAchievements = new List<AchievementLevel>();
                    // DO NOT CHANHE THE ORDER!!! ALWAYS ADD NEW TO END OF LIST!!
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelForrest_A, 600f, 120.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelForrest_B, 360f, 210.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelForrest_C, 300f, 180.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelForrest_D, 560f, 300.0f));

                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelHorror_A, 300f, 180.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelHorror_B, 360f, 240.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelHorror_C, 270f, 210.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelHorror_D, 480f, 375.0f));

                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelJungle_A, 300f, 195.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelJungle_B, 270f, 180.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelJungle_C, 300f, 165.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelJungle_D, 420f, 270.0f));

                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWildWest_A, 210f, 140.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWildWest_B, 330f, 210.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWildWest_C, 500f, 240.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWildWest_D, 330f, 270.0f));

                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWinter_A, 195f, 140.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWinter_B, 270f, 195.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWinter_C, 330f, 270.0f));
                    __allLevelAchievements.Add(new AchievementLevel(LevelType.LevelWinter_D, 420f, 315.0f));
                }
                return __allLevelAchievements;
            }
        }

        /// <summary>
        /// Linear search that returns the first match, or null when the level has no achievement.
        /// </summary>
        private static AchievementLevel FindLevelAchievement(LevelType t)
        {
            foreach (AchievementLevel a in allLevelAchievements)
            {
                if (a.levelType == t)
                {
                    return a ;
                }
            }

            return null;
        }

        public static float getLevelGoldTime(LevelType t)
        {
            AchievementLevel level = FindLevelAchievement(t);
            if (level != null)
            {
                return level.timeForGold;
            }
            // With no achievement for the level, the gold limit is the largest float, so any
            // finish time meets it.
            return Single.MaxValue;
        }

        // in case you need the rating beforhand..
        public static Rating GetLevelRating(LevelType type, float finishTime, bool allStarsCollected)
        {
            AchievementLevel level = FindLevelAchievement(type);
            if (level != null)
            {
                if (level.hasOnlyOneRating)
                    return Rating.Gold;
                
                // Gold needs both the gold time and every star. For Forrest_B (silver 360, gold
                // 210): 200 with all stars gives Gold, 200 without gives Silver, and 400 gives
                // Bronze. An unknown level gives None.
                if (finishTime <= level.timeForGold && allStarsCollected)
                    return Rating.Gold;
                if (finishTime <= level.timeForSilver)
                    return Rating.Silver;

                return Rating.Bronze;
            }
            return Rating.None;
        }

        public static void ReportLevelRating(LevelType type)
        {
            AchievementLevel level = FindLevelAchievement(type);
            if (level != null)
            {                
                // Reports the stored best rating rather than a new time, so the level data must
                // already hold the new result for a new trophy to be queued.
                level.ReportRating();
            }
        }

        public override string GetBeforeDescription(Achievement.Rating r = Rating.Gold)
        {
            // Gold and Silver texts get the formatted limit; Bronze has none, and any other rating
            // gives null.
            switch(r)
            {
                case Rating.Gold :
                    return GameManager.getLocalizedText("_TrophyGoldBefore", MyHelper.getTimeStringMinSec(timeForGold));
                case Rating.Silver :
                    return GameManager.getLocalizedText("_TrophySilverBefore",MyHelper.getTimeStringMinSec(timeForSilver));
                case Rating.Bronze :
                    return GameManager.getLocalizedText("_TrophyBronzeBefore");
            }
            return null;
        }

        public override string GetAfterDescription(Achievement.Rating r = Rating.Gold)
        {
            // Same cases as GetBeforeDescription, using the texts shown once a trophy is earned.
            switch(r)
            {
                case Rating.Gold :
                    return GameManager.getLocalizedText("_TrophyGoldAfter", MyHelper.getTimeStringMinSec(timeForGold));
                case Rating.Silver :
                    return GameManager.getLocalizedText("_TrophySilverAfter",MyHelper.getTimeStringMinSec(timeForSilver));
                case Rating.Bronze :
                    return GameManager.getLocalizedText("_TrophyBronzeAfter");
            }
            return null;
        }
    }
}
