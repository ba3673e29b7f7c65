/*
 * Short string keys under which settings, customization choices, currency totals, upgrade levels,
 * per-level records, the state of the current run, and billing, network and achievement data are
 * stored and read. The fields are static but not readonly, so assigning one changes the key that
 * every later store or read uses. Changing a key string leaves any value stored under the old
 * string unread. Each key must stay distinct, or two values would overwrite each other.
 */
using System;
using UnityEngine;

namespace SpitNRun
{
    public static class SaveKey
    {
        /// <summary>
        /// Settings keys: volumes, joystick size, shadow options and enemy hit position.
        /// </summary>
        public static String keyGlobalVolume = "vsfx";
        public static String keyMusicVolume = "vmus";
        public static String keyJoystickSize = "jysz";
        public static String keyShadowPlayer = "ssp";
        public static String keyShadowEnemy = "sse";
        public static String keyEnemyHitPos = "ehp";
        /// <summary>
        /// Customization keys: purchases, the girl and boy configurations, and the gender choice.
        /// </summary>
        public static String keyPurchasedCustomization = "purcu";
        public static String keyGirlConfig = "gicfg";
        public static String keyBoyConfig = "bocfg";
        public static String keyGender = "gend";
        public static String keyDiamond = "kdpm";
        /// <summary>
        /// Upgrade level keys.
        /// </summary>
        public static String keySleepLevel = "sllv";
        public static String keyEnergyLevel = "enlv";
        public static String keySalivaAmountLevel = "salv";
        public static String keySalivaRefillLevel = "srlv";
        public static String keyOfferwallWasOpened = "owo";
        /// <summary>
        /// Running totals of stars and keys found, purchased and spent.
        /// </summary>
        public static String keyAllFoundStars = "afs";
        public static String keyAllPurchasedStars = "aps";
        public static String keyAllSpentStars = "ass";
        public static String keyAllFoundKeys = "afk";
        public static String keyAllSpentKeys = "ask";
        public static String keyLevelSelectChkpId = "ackp";
        /// <summary>
        /// Per-level keys: won flag, best results, collected items and unlocked state.
        /// </summary>
        public static String keyHasBeenWon = "hbw";
        public static String keyBestTime = "bti";
        public static String keyBestStars = "bst";
        public static String keyBestScore = "bsc";
        public static String keyLevelId = "lck";
        public static String keyLevelCollectedKeys = "lcok";
        public static String keyLevelCollectedSkills = "lcos";
        public static String keyLevelUnlocked = "lku";
        /// <summary>
        /// Keys for the state of the run in progress, down to its checkpoint.
        /// </summary>
        public static String keyRunTime = "rti";
        public static String keyRunLifes = "rli";
        public static String keyRunEnergy = "ren";
        public static String keyRunSaliva = "rsv";
        public static String keyRunSalivaRefillTime = "rsr";
        public static String keyRunCurLevel = "rcl";
        public static String keyRunCollectedStars = "rcs";
        public static String keyRunCollectedLifes = "rclf";
        public static String keyRunCollectedEnergy = "rce";
        public static String keyRunCollectedDrinks = "rcd";
        public static String keyRunCheckpoint = "rcp";
        /// <summary>
        /// Keys for bulk data blobs.
        /// </summary>
        public static String keyBillingData = "bldat";
        public static String keyNetworkData = "ntdat";
        public static String keyAchievementData = "achdt";
    }
}
