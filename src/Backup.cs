// The game's save backup: backup.txt under persistentDataPath, one "key;value" a line, restored into the save.
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class Backup
{
	public static bool backup_loaded = false;
	static Dictionary<string, int> datos = new Dictionary<string, int>();

	/// <summary>
	/// datos is replaced only when the file exists, so a missing file keeps earlier data and leaves
	/// backup_loaded unchanged. A line such as "money;250" sets datos["money"] to 250. Lines
	/// without exactly one ';' are skipped, a later line for the same key wins, and a non-numeric
	/// value makes int.Parse throw.
	/// </summary>
	public static void Backup_load_from_file()
	{
		string file = Application.persistentDataPath + "/backup.txt";
		if (!File.Exists(file)) return;
		datos = new Dictionary<string, int>();
		foreach (string line in File.ReadAllLines(file))
		{
			string[] tokens = line.Split(';');
			if (tokens.Length == 2) datos[tokens[0]] = int.Parse(tokens[1]);
		}
		backup_loaded = true;
	}

	public static void sample_data()
	{
		int money, gold;
		datos.TryGetValue("money", out money);
		datos.TryGetValue("gold", out gold);
		Debug.Log("BACKUP money:" + money + " gold:" + gold);
	}

	/// <summary>
	/// Loads the file on first use, then writes every backed-up key through SaveLoadData and
	/// flushes PlayerPrefs once at the end.
	/// </summary>
	public static void Recovering_data()
	{
		if (!backup_loaded) Backup_load_from_file();
		foreach (KeyValuePair<string, int> kv in datos) SaveLoadData.saveInt(kv.Key, kv.Value);
		PlayerPrefs.Save();
	}
}
