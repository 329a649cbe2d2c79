// The game's local mission folder: missions kept as files under persistentDataPath.
using UnityEngine;
using System.IO;

public static class SaveMissions
{
	public static string filepath = string.Empty;

	public static void checkpath()
	{
		filepath = Application.persistentDataPath + "/";
	}

	// Copies every mission that Resources holds (regions 0-9, types 1-4, numbers 0-60) to filepath/scenes/R/T/.
	public static void copyResourcesToDocuments()
	{
		checkpath();
		for (int r = 0; r < 10; r++)
		{
			for (int t = 1; t <= 4; t++)
			{
				for (int n = 0; n < 61; n++)
				{
					string myfile = "scenes/" + r + "/" + t + "/mission_" + r + "_" + t + "_" + n;
					TextAsset asset = (TextAsset)Resources.Load(myfile, typeof(TextAsset));
					if (asset)
					{
						Directory.CreateDirectory(filepath + "scenes/" + r + "/" + t);
						File.WriteAllBytes(filepath + myfile + ".txt", asset.bytes);
					}
				}
			}
		}
	}
}
