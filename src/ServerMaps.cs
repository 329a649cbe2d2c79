// The game's community levels kept under persistentDataPath/myLocalScenes/<code>.txt, in the mission file format.
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class ServerMaps
{
	[System.Serializable]
	public class mapainfo
	{
		public string path = string.Empty;
		public string description = string.Empty;
		public int region = 1;
		public int helicopter;
		public int superzombies;
		public List<int> superzombies_included = new List<int>();
		public bool hasZombiesBlocked;
		public bool istestedOK;
		public bool iscreatedbyuser;
		public int difficult;
		public int tagtype = 2;
		public string fb_friendname = string.Empty;
	}

	public static mapainfo local_map_selected = new mapainfo();
	public static List<int> superzombies_permitted = new List<int>();
	public static List<int> list_zombies_id = new List<int> { 21, 22, 26, 28, 29, 30, 32, 34, 35, 36 };
	public static List<string> list_zombies_names = new List<string> { "SKINNY ZOMBIE", "STRONG ZOMBIE", "BOSS 1", "BOSS 3", "BOSS 2", "SHARK ZOMBIE", "DOG", "FAT WOMAN", "THIN WOMAN", "CYBER ZOMBIE" };

	public static string local_file(string code)
	{
		return Application.persistentDataPath + "/myLocalScenes/" + code + ".txt";
	}

	// Header: region at token 1, description at 5, optional difficulty (its pay: 50, 100, 150 or 200) at 23,
	// tag (0 my mission, 1 a friend's, 2 downloaded, 3 example) at 25 and the friend's name at 27;
	// line 1: helicopter at 13; persons from line 3 with the body id at 17 (20 and up is a superzombie).
	public static mapainfo get_local_mission_info(string code)
	{
		mapainfo m = new mapainfo();
		m.path = code;
		string[] lines = File.ReadAllLines(local_file(code));
		string[] h = lines[0].Split(';');
		m.region = int.Parse(h[1]);
		m.description = h[5];
		if (h.Length > 23) int.TryParse(h[23], out m.difficult);
		if (h.Length > 25) int.TryParse(h[25], out m.tagtype);
		if (h.Length > 27) m.fb_friendname = h[27];
		m.iscreatedbyuser = m.tagtype == 0;
		string[] l1 = lines[1].Split(';');
		if (l1.Length > 13) int.TryParse(l1[13], out m.helicopter);
		for (int i = 3; i < lines.Length; i++)
		{
			string[] t = lines[i].Split(';');
			int body;
			if (t.Length > 17 && int.TryParse(t[17], out body) && body >= 20 && !m.superzombies_included.Contains(body)) m.superzombies_included.Add(body);
		}
		m.superzombies = m.superzombies_included.Count;
		load_superzombies_permitted();
		m.hasZombiesBlocked = m.superzombies_included.Exists(z => !superzombies_permitted.Contains(z));
		m.istestedOK = PlayerPrefs.GetInt(code + "_tested", 0) == 1;
		return m;
	}

	// The superzombies of the zombie missions the player has passed (ids below the region's last unblocked one).
	static void load_superzombies_permitted()
	{
		superzombies_permitted = new List<int>();
		for (int r = 1; r <= DeadHunter.numero_regiones; r++)
		{
			int last = SaveLoadData.loadInt("last_zombie_day_unblocked_" + r, 0);
			for (int n = 1; n < last && n <= 60; n++)
			{
				TextAsset asset = (TextAsset)Resources.Load("scenes/" + r + "/2/mission_" + r + "_2_" + n, typeof(TextAsset));
				if (!asset) continue;
				string[] lines = asset.text.Split('\n');
				for (int i = 3; i < lines.Length; i++)
				{
					string[] t = lines[i].Split(';');
					int body;
					if (t.Length > 17 && int.TryParse(t[17], out body) && body >= 20 && !superzombies_permitted.Contains(body)) superzombies_permitted.Add(body);
				}
			}
		}
	}

	// Loads the level into LoadMission through carga_mision, whose file argument is relative to scenes/1/1/.
	public static void carga_local_mision_inLoadMission(string code, int numero)
	{
		SaveMissions.checkpath();
		LoadMission.localfilename = code;
		LoadMission.carga_mision(Path.GetRelativePath(SaveMissions.filepath + "scenes/1/1", local_file(code)), 1, 1, numero);
	}
}
