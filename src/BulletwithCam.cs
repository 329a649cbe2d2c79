using UnityEngine;

/// <summary>
/// A bullet (or missile) with its own camera: flies to targetpoint in lifeTime seconds, then hands
/// the view over to the death camera nexttarget and goes. A bullet made unparented flies at once;
/// a missile waits in the weapon until activateCam.
/// </summary>
public class BulletwithCam : MonoBehaviour {
	public float lifeTime = 1.5f;
	public float speed = 60f;
	public float distance;
	public Vector3 targetpoint;
	public Transform zombieobj;
	public Camera nexttarget;
	Camera cam;
	float velocidad;
	bool volando;

	protected void Start() {
		if (transform.parent == null && !volando) activateCam();
	}

	public void activateCam() {
		cam = GetComponentInChildren<Camera>();
		if (cam) cam.enabled = true;
		transform.LookAt(targetpoint);
		velocidad = Vector3.Distance(transform.position, targetpoint) / Mathf.Max(lifeTime, 0.01f);
		volando = true;
	}

	protected void Update() {
		if (!volando) return;
		transform.position = Vector3.MoveTowards(transform.position, targetpoint, velocidad * Time.deltaTime);
		if (transform.position != targetpoint) return;
		volando = false;
		if (cam) cam.enabled = false;
		if (nexttarget) {
			nexttarget.enabled = true;
			if (zombieobj) nexttarget.transform.LookAt(zombieobj);
		}
		Destroy(gameObject);
	}
}
