// The game's checked prefs: an int kept in PlayerPrefs under its key, with an md5 of key and value beside it.
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class EncryptedPlayerPrefs
{
	static string md5(string s)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	public static void SaveVersion()
	{
		PlayerPrefs.SetInt("encryptedprefs_version", 1);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(key + "_md5");
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_md5", md5(key + ":" + value));
	}

	// A value whose md5 does not match was changed outside the game and reads as 0.
	public static int GetInt(string key)
	{
		int value = PlayerPrefs.GetInt(key, 0);
		if (PlayerPrefs.GetString(key + "_md5", string.Empty) != md5(key + ":" + value)) return 0;
		return value;
	}
}
