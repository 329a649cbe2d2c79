/*
 * Starts the asset bundle download coroutine, after saving the bundle version from PlayerPrefs
 * into DeadHunter, unless caching isn't ready or loading is turned off.
 */
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {

        if (!Caching.ready){
            Debug.Log("NO Caching READY");
            return;
        }

        // The default of 1 means bundles load unless this key has been saved as 0.
        if ( PlayerPrefs.GetInt("loadAssetBundle", 1) == 0 ) {
            Debug.Log("NO LOAD ASSET BUNDLE");
            return;
        }

		DeadHunter.ZHunterAssetBundleVersion = PlayerPrefs.GetInt("AssetBundleVersion", 1);
		StartCoroutine( AssetBundleManager.GetAsset() );
	}
}
