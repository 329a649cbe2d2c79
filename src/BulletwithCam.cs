using UnityEngine;

/// <summary>
/// A bullet (or missile) with its own camera: flies to targetpoint in lifeTime seconds, then hands
/// the view over to the death camera nexttarget and goes. A bullet made unparented flies at once;
/// a missile waits in the weapon until activateCam and, where it lands, blows up the persons around.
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
	float potencia; // a missile's: the launcher's power as it is fired

	protected void Start() {
		if (transform.parent == null && !volando) activateCam();
	}

	public void activateCam() {
		cam = GetComponentInChildren<Camera>();
		if (cam) cam.enabled = true;
		transform.LookAt(targetpoint);
		velocidad = Vector3.Distance(transform.position, targetpoint) / Mathf.Max(lifeTime, 0.01f);
		volando = true;
		if (Weapon.tipo_recarga[Weapon.id_arma_selected] == 3) potencia = Weapon.selected_actual_power;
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
		if (potencia > 0f) explotar();
		Destroy(gameObject);
	}

	// the live persons within a zombie's bite reach (3 units) of the point take the launcher's power;
	// each kill counts as a shot's, and a human caught in it fails the mission as a shot one does
	// (before the last objective caught with it can win it); a blast that ends the mission saves the
	// missile stock, as the reload after the flight no longer runs then
	void explotar() {
		createmutantes c = FindObjectOfType<createmutantes>();
		AutoFireCS a = c.autofirecs;
		bool ultimo_objetivo = false, jugando = DeadHunter.status_game == 2;
		foreach (PersonControl2 p in c.personas) {
			if (p.isdead || (p.tr.position - targetpoint).sqrMagnitude >= 9f) continue;
			p.activaBody(potencia, 1f, Vector3.zero, p.tr, targetpoint, 2);
			if (p.ishuman) a.humano_disparado(p);
			else if (p.isdead && a.cuenta_zombie_muerto(p)) ultimo_objetivo = true;
		}
		if (ultimo_objetivo && !a.endgame) {
			a.endgame = true;
			a.final(true);
		}
		if (jugando && DeadHunter.status_game != 2 && a.bullets_limited && !LoadMission.armamento_especifico)
			SaveLoadData.saveInt("missiles", a.bullets_remain, true);
	}
}
