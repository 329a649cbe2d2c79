/*
 * Stretches this object's mesh to fill the UI camera's view at the object's current depth and
 * shows the 1280 loading texture. If no camera is assigned or found by name, it does nothing.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	public Camera CameraUI;
	public string CameraUIString;
	float distancefromCam;

	// Use this for initialization
	public Material loading_material;
	
	
	public Texture loading_texture_960;
	public Texture loading_texture_1024;
	public Texture loading_texture_1136;
	public Texture loading_texture_1280;
	
	
	void Start () {
		
		Transform t = transform;
		
		// Unity's object-to-bool conversion makes this true when the camera is unassigned or
		// destroyed.
		if (CameraUI==false&&CameraUIString!="") {
			GameObject myobj = GameObject.Find(CameraUIString);
			if (myobj) {
				CameraUI = myobj.GetComponent(typeof(Camera)) as Camera;
			}
		}

		if (CameraUI==false) {
			return;
		}
		
		// Aspect rounded up to one decimal for the log. For example, 1.7778 becomes ceil(17.778) =
		// 18, which gives 1.8.
		float aspectRatio = 0.1f*Mathf.CeilToInt(CameraUI.aspect*10);
		Debug.Log("aspect ratio: "+aspectRatio);
		
		loading_material.mainTexture=loading_texture_1280;
		
		
		
		
		Vector3 lastposition = t.position;
		// Using this depth as the viewport z puts the viewport corners on the object's plane.
		distancefromCam=t.position.z-CameraUI.transform.position.z;
		
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).sharedMesh;
		Vector3 minXY = new Vector3 (0, 0, distancefromCam);
		Vector3 maxXY = new Vector3 (1, 1, distancefromCam);
		Vector3 midXY = new Vector3 (0.5f,0.5f, distancefromCam);
		t.position=CameraUI.ViewportToWorldPoint(midXY);
		Bounds bounds ;
		bounds = new Bounds ();
		
		// Corners (0,0) and (1,1) give the world-space size of the visible area. The scale below
		// matches the view only for a mesh one unit across.
		bounds.SetMinMax (CameraUI.ViewportToWorldPoint (minXY), CameraUI.ViewportToWorldPoint (maxXY));
		mesh.bounds = bounds;
		transform.localScale=bounds.size;
		mesh.RecalculateBounds ();
		
		
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		
	}
}
