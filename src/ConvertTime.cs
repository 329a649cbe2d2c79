// The game's time helpers: epoch seconds, day number and the review prompt timing.
using UnityEngine;
using System;

public static class ConvertTime
{
	public static long convert_seconds(DateTime mytime)
	{
		TimeSpan diff = mytime - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		return (long)diff.Days * 86400 + diff.Hours * 3600 + diff.Minutes * 60 + diff.Seconds;
	}

	// Today's day number (days since the epoch), which the login streaks compare.
	public static void CalculateisNextDay()
	{
		DeadHunter.actualday = (int)(convert_seconds(DateTime.Now) / 86400);
	}

	// True once hours_after_install have passed since the install, then again every hours_between.
	public static bool ShowReviewPopup(int hours_after_install, int hours_between)
	{
		int now = (int)convert_seconds(DateTime.Now);
		int install = EncryptedPlayerPrefs.GetInt("install_date");
		int last = PlayerPrefs.GetInt("lastReviewPopup", 0);
		if (now - install < hours_after_install * 3600 || now - last < hours_between * 3600) return false;
		PlayerPrefs.SetInt("lastReviewPopup", now);
		return true;
	}
}
