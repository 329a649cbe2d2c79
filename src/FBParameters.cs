// The game's Facebook session: the signed-in player, the friends' leaderboard and the app requests received.
using System.Collections.Generic;

public static class FBParameters
{
	public static string fbAppID = "0";
	public static string gift_keyword = "gift";
	public static string requestgift_keyword = "requestgift";
	public static string userId = string.Empty, userName = string.Empty, email = string.Empty;
	public static List<string> userListNames = new List<string>(), userListIDs = new List<string>();
	public static List<double> userListScores = new List<double>();
	public static int leaderboardTotal, leaderboardCount;
	public static List<string> notification_id = new List<string>(), notification_type = new List<string>(),
		notification_fromid = new List<string>(), notification_friendid = new List<string>();
	public static int notifications_counter;

	public static void reset_values()
	{
		userId = string.Empty; userName = string.Empty; email = string.Empty;
		userListNames = new List<string>(); userListIDs = new List<string>(); userListScores = new List<double>();
		leaderboardTotal = 0; leaderboardCount = 0;
		notification_id = new List<string>(); notification_type = new List<string>();
		notification_fromid = new List<string>(); notification_friendid = new List<string>();
		notifications_counter = 0;
	}

	// Test data: the player and three friends, in score order.
	public static void sample_friends()
	{
		if (userId == string.Empty) { userId = "1000"; userName = "Player"; }
		userListNames = new List<string> { "Anna", userName, "Bruno", "Carla" };
		userListIDs = new List<string> { "1001", userId, "1002", "1003" };
		userListScores = new List<double> { 900, 500, 300, 100 };
		leaderboardTotal = userListIDs.Count;
	}

	// Test data: a dog sent by the first sample friend and a dog asked by the second.
	public static void sample_notifications()
	{
		notification_id = new List<string> { "r1", "r2" };
		notification_type = new List<string> { gift_keyword, requestgift_keyword };
		notification_fromid = new List<string> { "1001", "1002" };
		notification_friendid = new List<string> { userId, userId };
		notifications_counter = 2;
	}
}
