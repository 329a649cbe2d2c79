// The game's server data: the last copy is kept in serverdata.txt under persistentDataPath; the server is the local level server.
using UnityEngine;
using System.Collections;
using System.IO;

public static class ServerData
{
	static string localpath = string.Empty;
	static string data = string.Empty;

	public static void checkLocalPath()
	{
		localpath = Application.persistentDataPath + "/";
		Directory.CreateDirectory(localpath);
	}

	public static void getLocalData()
	{
		if (File.Exists(localpath + "serverdata.txt")) data = File.ReadAllText(localpath + "serverdata.txt");
		Debug.Log("serverdata: " + data.Length + " bytes");
	}

	public static IEnumerator GetServerData()
	{
		WWW w = new WWW(DeadHunter.ZHunterEditorURL + "serverdata.txt");
		yield return w;
		if (string.IsNullOrEmpty(w.error))
		{
			File.WriteAllText(localpath + "serverdata.txt", w.text);
			getLocalData();
		}
	}
}
