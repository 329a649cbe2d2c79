/*
 * Instantiates the AppExit prefab, named "AppExit", only when no AppExit component exists in the
 * scene, then destroys its own GameObject.
 */
using UnityEngine;

public class AppExitCreator : MonoBehaviour {

	public GameObject AppExitPrefab;
	// Use this for initialization

	void Start () {
        AppExit appexit = GameObject.FindObjectOfType<AppExit>();
        if ( appexit == null){
            GameObject go = (GameObject)GameObject.Instantiate(this.AppExitPrefab);
            go.name = "AppExit";
        }
        Destroy(this.gameObject);
	}
}
