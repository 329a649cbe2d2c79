// The game's mission bundle: read from a local file when one is there, else the game goes on from Resources.
using UnityEngine;
using System.Collections;
using System.IO;

public static class AssetBundleManager
{
	static AssetBundle bundle;

	public static AssetBundle getAssetBundle()
	{
		return bundle;
	}

	public static IEnumerator GetAsset()
	{
		string file = Application.persistentDataPath + "/missions" + DeadHunter.ZHunterAssetBundleVersion + ".unity3d";
		if (bundle == null && File.Exists(file))
		{
			bundle = AssetBundle.CreateFromFile(file);
			Debug.Log("AssetBundle loaded: " + file);
		}
		yield return null;
	}
}
