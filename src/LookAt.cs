using UnityEngine;

public class LookAt : MonoBehaviour {

	public Transform cam;
	
	Transform tr;
	
	// Use this for initialization
	void Start () {
		tr=transform;

	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (cam) {
			tr.LookAt(cam.transform.position);
		}
	
	}
}
