/*
 * Declares a platform-neutral contract for a social backend: login, achievements, leaderboards,
 * friends and posting. Action methods return a bool and report their outcome later through
 * callbacks. A caller can check features either through the Supports methods or through the
 * SocialFeatures list returned by GetSupportedFeatures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace CalbeVio.Social
{
	public interface ISocialSingleton
	{
		bool IsLoggedIn();
		/// <summary>
		/// Uses two channels, the immediate bool return and a later callback with a success flag
		/// and a message string.
		/// </summary>
		bool LogIn(Action<bool, string> callback);
		bool LogOut();
		bool SupportsLogout();
		bool LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		bool LoadAchievementsWithProgress(Action<IAchievement[]> callback);
		bool SupportsLoadAchievements();
		bool ReportAchievementObtained(string achievementId, Action<bool, string> callback);
		bool ShowAchievementsUI();
		bool ReportLeaderboardScore(string leaderboardId, long score, Action<bool, string> callback);
		bool ShowLeaderboardsUI();
		bool ShowLeaderboardsUI(string leaderboardId);
		ISocialUser GetUser();
		string GetUserId();
		bool SupportsUserImages();
		bool GetFriends(Action<ISocialUser[]> callback);
		bool SupportsFriends();
		/// <summary>
		/// Every parameter is optional, so a call with no arguments is valid, and so is one without
		/// image bytes.
		/// </summary>
		bool PostScreenshot(string message = null, Action<bool, string> callback = null, byte[] pngImageData = null);
		bool SupportsScreenshotPosting();
		bool PostMessage(string message = null, Action<bool, string> callback = null);
		bool SupportsMessagePosting();
		void RegisterSettings(SocialSettings settings);
		/// <summary>
		/// Gives the same capability information as the individual Supports methods, but as a list.
		/// </summary>
		List<SocialFeatures> GetSupportedFeatures();
	}

	public interface ISocialUser
	{
		string id { get; }
		string userName { get; }
		Texture image { get; }
	}

	/// <summary>
	/// Logout, LoadAchievements, UserImages, Friends, ScreenshotPosting and MessagePosting each
	/// match a Supports method. Achievements and Leaderboards have none.
	/// </summary>
	public enum SocialFeatures
	{
		Logout				= 0,
		Achievements		= 1,
		LoadAchievements	= 2,
		Leaderboards		= 3,
		Friends				= 4,
		UserImages			= 5,
		ScreenshotPosting	= 6,
		MessagePosting		= 7,
	}
}
