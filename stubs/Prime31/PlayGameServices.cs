// Stand-in for the Prime31 Google Play Game Services plug-in: one local player signs in; scores and achievements are kept and printed when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	public static void attemptSilentAuthentication()
	{
		authenticate();
	}

	/// <summary>
	/// Always succeeds on the next frame as the fixed local player; the Prime31 plug-in runs the
	/// Google sign-in, which can fail.
	/// </summary>
	public static void authenticate()
	{
		GPGManager.later(() => {
			GPGManager.get.signedIn = true;
			if (GPGManager.authenticationSucceededEvent != null) GPGManager.authenticationSucceededEvent(GPGManager.get.player.name);
		});
	}

	public static bool isSignedIn()
	{
		return GPGManager.get.signedIn;
	}

	public static void signOut()
	{
		GPGManager.get.signedIn = false;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return GPGManager.get.player;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Dictionary<string, long> scores = GPGManager.get.scores;
		if (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score)
			scores[leaderboardId] = score;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		List<string> unlocked = GPGManager.get.achievements;
		bool newly = !unlocked.Contains(achievementId);
		if (newly) {
			unlocked.Add(achievementId);
			if (showsCompletionNotification)
				Debug.Log("Achievement unlocked: " + achievementId);
		}
		GPGManager.later(() => { if (GPGManager.unlockAchievementSucceededEvent != null) GPGManager.unlockAchievementSucceededEvent(achievementId, newly); });
	}

	/// <summary>
	/// Only logs the kept scores, where the plug-in opens the Google Play leaderboards screen.
	/// </summary>
	public static void showLeaderboards()
	{
		foreach (KeyValuePair<string, long> entry in GPGManager.get.scores)
			Debug.Log("Leaderboard " + entry.Key + ": " + GPGManager.get.player.name + " " + entry.Value);
	}

	public static void showAchievements()
	{
		Debug.Log("Achievements: " + string.Join(", ", GPGManager.get.achievements));
	}
}

public class GPGManager : PluginHost<GPGManager>
{
	public bool signedIn;
	public GPGPlayerInfo player = new GPGPlayerInfo { name = "Local Player" };
	public Dictionary<string, long> scores = new Dictionary<string, long>();
	public List<string> achievements = new List<string>();

	public static Action<string> authenticationSucceededEvent;
	public static Action<string> authenticationFailedEvent;
	public static Action licenseCheckFailedEvent;
	public static Action<string, string> unlockAchievementFailedEvent;
	public static Action<string, bool> unlockAchievementSucceededEvent;
}

public class GPGPlayerInfo
{
	public string name;
}
