// The game's save data: every value lives in PlayerPrefs under its own key name.
using UnityEngine;

public static class SaveLoadData
{
	public static bool exist(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int loadInt(string key)
	{
		// A missing key reads as 0.
		return PlayerPrefs.GetInt(key, 0);
	}

	public static int loadInt(string key, int def)
	{
		return PlayerPrefs.GetInt(key, def);
	}

	public static float loadFloat(string key, float def)
	{
		return PlayerPrefs.GetFloat(key, def);
	}

	public static void saveInt(string key, int v)
	{
		PlayerPrefs.SetInt(key, v);
	}

	// guardar: write the save to disk now
	public static void saveInt(string key, int v, bool guardar)
	{
		PlayerPrefs.SetInt(key, v);
		// SetInt alone keeps the value in memory until PlayerPrefs is saved or the application
		// quits normally; guardar true writes it now.
		if (guardar) PlayerPrefs.Save();
	}

	public static void saveIntIncremental(string key, int v)
	{
		// A missing key counts as 0, so a key at 5 plus 2 becomes 7; nothing is written to disk
		// here.
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + v);
	}

	public static void saveFloat(string key, float v)
	{
		PlayerPrefs.SetFloat(key, v);
	}

	public static void saveFloat(string key, float v, bool guardar)
	{
		PlayerPrefs.SetFloat(key, v);
		if (guardar) PlayerPrefs.Save();
	}

	public static void deleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void deleteKey(string key, bool guardar)
	{
		PlayerPrefs.DeleteKey(key);
		if (guardar) PlayerPrefs.Save();
	}
}
