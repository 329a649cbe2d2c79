/*
 * Runs one person as a small state machine held in estado. activar schedules getting up and
 * starting to walk. Update moves the person along waypoints_intermedios and then to
 * targetOfthePerson. A zombie that has arrived searches creador.personas for a living human within
 * 3 units, attacks for 2 seconds and then bites through AutoFireCS. activaBody adds each shot's
 * damage, either stopping the person for half a second or killing it once damage_objetive is
 * reached. All timing is scaled by factor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One person of a mission, zombie or human: walks its waypoints to its target at its speed,
/// takes the shots' damage by body part, and as a zombie bites the human it reaches.
/// </summary>
public class PersonControl2 : MonoBehaviour {
	public bool ishuman, isdead, activar_cam_muerte;
	public int isobjetive, actual_spawnID;
	public float damage, damage_objetive = 2f, actualspeed;
	public float start_to_up, start_to_walk;
	public Transform tr, targetOfthePerson, initialpos, pecho;
	public List<Transform> waypoints_intermedios = new List<Transform>();
	public List<float> esperas = new List<float>(); // wait at each intermediate waypoint
	public bool congelado, parado;
	public createmutantes creador;
	Animation anim;
	string clip = "idle";
	float factor = 1f, espera;
	int estado; // 0 not going, 1 walking, 2 arrived, 3 biting
	bool muerte_lenta;
	PersonControl2 victima;

	void Awake() {
		tr = transform;
		anim = GetComponent<Animation>();
	}

	public void activar() {
		if (start_to_up > 0f) Invoke("levantarse", start_to_up);
		Invoke("caminar", start_to_walk);
	}

	void levantarse() {
		play("up");
	}

	void caminar() {
		// With zero speed the person counts as already arrived and idles in place.
		estado = actualspeed > 0f ? 1 : 2;
		play(estado == 1 ? "walk" : "idle");
	}

	void Update() {
		if (isdead || congelado || parado) return;
		// Under ralentizar the factor of 0.3 slows walking, waypoint waits and the bite countdown
		// alike.
		float dt = Time.deltaTime * factor;
		if (estado == 1) andar(dt);
		else if (estado == 2 && !ishuman) buscar_victima();
		else if (estado == 3) {
			espera -= dt;
			if (espera <= 0f) morder();
		}
	}

	void andar(float dt) {
		if (espera > 0f) {
			espera -= dt;
			if (espera <= 0f) play("walk");
			return;
		}
		Transform destino = waypoints_intermedios.Count > 0 ? waypoints_intermedios[0] : targetOfthePerson;
		Vector3 dir = destino.position - tr.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f) tr.rotation = Quaternion.LookRotation(dir);
		tr.position = Vector3.MoveTowards(tr.position, destino.position, actualspeed * dt);
		// Arrival means being within 0.1 units (0.01 squared).
		if ((destino.position - tr.position).sqrMagnitude > 0.01f) return;
		if (waypoints_intermedios.Count > 0) {
			waypoints_intermedios.RemoveAt(0);
			// esperas runs parallel to waypoints_intermedios: each reached waypoint consumes the
			// first entry of both lists, and a wait of 0 keeps the person walking.
			espera = esperas[0];
			esperas.RemoveAt(0);
			if (espera > 0f) play("idle");
		} else {
			estado = 2;
			play("idle");
		}
	}

	void buscar_victima() {
		foreach (PersonControl2 p in creador.personas) {
			// 9 is 3 squared, so the first living human within 3 units, in list order, becomes the
			// victim.
			if (p.ishuman && !p.isdead && (p.tr.position - tr.position).sqrMagnitude < 9f) {
				victima = p;
				estado = 3;
				espera = 2f;
				play("attack");
				return;
			}
		}
	}

	// the bite: the human is attacked and, while the game goes on, turns into an objective zombie
	void morder() {
		estado = 2;
		// The victim may have died or been turned during the 2 seconds; the bite is then dropped,
		// and this zombie goes back to searching.
		if (victima.isdead || !victima.ishuman) return;
		AutoFireCS a = creador.autofirecs;
		a.lastzombiemordiendo_pos = victima.tr.position;
		a.humano_atacado();
		if (DeadHunter.status_game != 4 && !DeadHunter.MODE_CUTSCENE) {
			a.activarCamMordido(victima.tr.position);
			victima.ishuman = false;
			victima.isobjetive = 1;
			a.add_zombie_panels_zombies();
		}
	}

	public void activaBody(float power, float multiplier, Vector3 force, Transform part, Vector3 point, int zone_body) {
		if (isdead) return;
		// With damage_objetive 2, a shot of power 1 and multiplier 1.5 leaves 1.5 and a hit; a
		// second such shot reaches 3 and kills.
		damage += power * multiplier;
		if (damage >= damage_objetive) {
			isdead = true;
			// Cancels any pending levantarse, caminar or desactivaBody.
			CancelInvoke();
			play("death");
			if (muerte_lenta) changeSpeedAndAnimation(0f, 0.25f);
			return;
		}
		parado = true;
		play("hit");
		CancelInvoke("desactivaBody");
		Invoke("desactivaBody", 0.5f);
	}

	void desactivaBody() {
		parado = false;
		play(estado == 1 && espera <= 0f ? "walk" : estado == 3 ? "attack" : "idle");
	}

	public void changeSpeedAndAnimation(float speed, float animSpeed) {
		actualspeed = speed;
		if (anim && anim[clip]) anim[clip].speed = animSpeed;
	}

	public void slowmotion_die() {
		muerte_lenta = true;
	}

	public void congelar(bool c) {
		congelado = c;
		if (anim) anim.enabled = !c;
	}

	public void ralentizar(bool slow) {
		factor = slow ? 0.3f : 1f;
		if (anim && anim[clip]) anim[clip].speed = factor;
	}

	void play(string c) {
		// Once dead, no clip but "death" can replace it.
		if (isdead && c != "death") return;
		clip = c;
		if (anim && anim[c]) {
			anim.Play(c);
			anim[c].speed = factor;
		}
	}
}
