/*
 * Builds the persons of the loaded mission from LoadMission's per-person lists, placing each on
 * its start waypoint with a route of intermediate stops, and starts the game shortly after Start
 * unless the cutscene or bonus mode is on. Awake resets the mission counters before any of this.
 * activarZombies sets the game to playing and, once only, activates every person and starts the
 * vigilar loop, which shows the danger warning and lets dogs stop zombies. The other public
 * methods freeze, slow or tint the persons, dogs, scene animations and rain through the shared
 * personas and dogs_controls lists, and findejuego ends it all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mission's person spawner: builds the persons of the loaded mission, sets them going and
/// freezes, slows, tints and stops them for the power-ups, kill cams and the end of the game.
/// </summary>
public class createmutantes : MonoBehaviour {
	public AutoFireCS autofirecs;
	public Transform[] waypoints; // the positions the mission file indexes
	public Animation[] scene_animations;
	public GameObject rain;
	public GameObject warning;
	public GameObject warning_perro;
	public List<PersonControl2> personas = new List<PersonControl2>();
	public List<Transform> dogstr = new List<Transform>();
	public List<dogControl> dogs_controls = new List<dogControl>();
	/// <summary>
	/// activados makes activation happen once; warnings_on is switched by activar_warnings and
	/// desactivar_warnings; terminado keeps the warning hidden after findejuego.
	/// </summary>
	bool activados, warnings_on = true, terminado;

	void Awake() {
		// new mission: counters back to zero and not playing until the zombies are set going
		DeadHunter.status_game = 1;
		DeadHunter.zombies_objetivo = 0;
		DeadHunter.zombies_died = 0;
		DeadHunter.headshots = 0;
		DeadHunter.disparos = 0;
		DeadHunter.humanos_alcanzados = 0;
		DeadHunter.has_disparado_humano = false;
	}

	void Start() {
		if (!autofirecs) autofirecs = FindObjectOfType<AutoFireCS>();
		if (rain) rain.SetActive(LoadMission.weather == "rain");
		if (warning) warning.SetActive(false);
		if (warning_perro) warning_perro.SetActive(false);
		if (!DeadHunter.MODE_BONUS) crear_personas();
		// the intro cutscene and the bonus round start the game themselves
		if (!DeadHunter.MODE_CUTSCENE && !DeadHunter.MODE_BONUS) Invoke("empezar", 0.1f);
	}

	void empezar() {
		autofirecs.startgame();
	}

	void crear_personas() {
		// With no mission loaded no person is built; every LoadMission list below is indexed by
		// the same i, so each needs at least as many entries as this one.
		if (LoadMission.person_initial_position == null) return;
		for (int i = 0; i < LoadMission.person_initial_position.Count; i++) {
			GameObject go = Instantiate(Resources.Load("Prefabs/person_" + LoadMission.person_cuerpo[i])) as GameObject;
			go.name = "person" + i;
			int inicio = LoadMission.person_initial_position[i];
			int objetivo = LoadMission.person_objetive_position[i];
			go.transform.position = waypoints[inicio].position;
			go.transform.eulerAngles = new Vector3(0f, LoadMission.person_initial_rotation[i], 0f);
			PersonControl2 p = go.GetComponent<PersonControl2>();
			p.creador = this;
			// A person type of 0 marks a human; any other value is a zombie.
			p.ishuman = LoadMission.person_type_human[i] == 0;
			p.isobjetive = LoadMission.is_objetive[i];
			p.initialpos = waypoints[inicio];
			p.targetOfthePerson = waypoints[objetivo];
			p.waypoints_intermedios = new List<Transform>();
			p.esperas = new List<float>();
			int[] wps = { LoadMission.waypoint_intermedio_1[i], LoadMission.waypoint_intermedio_2[i], LoadMission.waypoint_intermedio_3[i] };
			float[] waits = { LoadMission.waittimes0[i], LoadMission.waittimes1[i], LoadMission.waittimes2[i] };
			// anterior holds the last position kept, so a repeat is skipped. Example: start 2,
			// objective 7, intermediates 4, 4, 7 keep only waypoint 4 with waittimes0, since the
			// second 4 repeats it and 7 is the objective.
			int anterior = inicio;
			for (int k = 0; k < 3; k++) {
				// an unused intermediate repeats the previous position or the objective
				if (wps[k] < 0 || wps[k] >= waypoints.Length || wps[k] == anterior || wps[k] == objetivo) continue;
				p.waypoints_intermedios.Add(waypoints[wps[k]]);
				p.esperas.Add(waits[k]);
				anterior = wps[k];
			}
			p.actualspeed = LoadMission.initial_speed[i];
			p.start_to_up = LoadMission.start_to_up[i];
			p.start_to_walk = LoadMission.start_to_walk[i];
			p.actual_spawnID = LoadMission.SpawnPlayerID;
			// the body's resistance counts body shots at the mission's recommended power
			p.damage_objetive *= Mathf.Max(1f, LoadMission.mission_recomended_power);
			personas.Add(p);
		}
	}

	public void activarZombies() {
		// The status is set on every call, while persons are activated and the loop started only
		// on the first.
		DeadHunter.status_game = 2;
		if (activados) return;
		activados = true;
		foreach (PersonControl2 p in personas) p.activar();
		// The first check runs after 0.5 s, then every 0.25 s until findejuego cancels it.
		InvokeRepeating("vigilar", 0.5f, 0.25f);
	}

	// dogs bite the zombies they reach; the warning shows while a zombie is close to its target
	void vigilar() {
		bool hay_humanos = false;
		foreach (PersonControl2 p in personas) if (p.ishuman && !p.isdead) hay_humanos = true;
		bool peligro = false;
		foreach (PersonControl2 p in personas) {
			if (p.isdead || p.ishuman) continue;
			// A squared distance under 100 means within 10 units of the target; the warning needs
			// a living human left.
			if (hay_humanos && (p.targetOfthePerson.position - p.tr.position).sqrMagnitude < 100f) peligro = true;
			foreach (dogControl dog in dogs_controls) {
				// A squared distance under 2.25 is 1.5 units. The dog is deactivated so it bites
				// one zombie only, and the zombie's pending desactivaBody is cancelled and
				// rescheduled after action_dog_time.
				if (dog && dog.isActive && !dog.irse && (dog.transform.position - p.tr.position).sqrMagnitude < 2.25f) {
					dog.isActive = false;
					dog.activatedog();
					p.parado = true;
					p.CancelInvoke("desactivaBody");
					p.Invoke("desactivaBody", DeadHunter.action_dog_time);
				}
			}
		}
		if (warning) warning.SetActive(peligro && warnings_on && !terminado);
	}

	/// <summary>
	/// Picks the living zombie nearest to its own target by squared distance; returns null when
	/// none is alive.
	/// </summary>
	public PersonControl2 zombieMasPeligrosoParaPerro() {
		PersonControl2 elegido = null;
		float mejor = float.MaxValue;
		foreach (PersonControl2 p in personas) {
			if (p.isdead || p.ishuman) continue;
			float d = (p.targetOfthePerson.position - p.tr.position).sqrMagnitude;
			if (d < mejor) { mejor = d; elegido = p; }
		}
		return elegido;
	}

	public void create_dog_warning() {
		if (!warning_perro) return;
		warning_perro.SetActive(true);
		// The warning hides 3 s later; a second call inside that time queues another hide, so the
		// first one hides it early.
		Invoke("ocultar_warning_perro", 3f);
	}

	void ocultar_warning_perro() {
		warning_perro.SetActive(false);
	}

	public void activar_warnings() {
		warnings_on = true;
	}

	public void desactivar_warnings() {
		warnings_on = false;
		if (warning) warning.SetActive(false);
	}

	public void freezeAllanimations() {
		foreach (PersonControl2 p in personas) p.congelar(true);
		// Each dog is checked because a destroyed dog stays in the list and compares equal to
		// null.
		foreach (dogControl dog in dogs_controls) if (dog) dog.freeze_animation();
	}

	public void UnfreezeAllanimations() {
		foreach (PersonControl2 p in personas) p.congelar(false);
		foreach (dogControl dog in dogs_controls) if (dog) dog.unfreeze_animation();
	}

	public void freezeSceneAnimations() {
		escena(false);
	}

	public void unfreezeSceneAnimations() {
		escena(true);
	}

	void escena(bool on) {
		if (scene_animations == null) return;
		foreach (Animation a in scene_animations) if (a) a.enabled = on;
	}

	public void freeze_rain() {
		lluvia(false);
	}

	public void UNfreeze_rain() {
		lluvia(true);
	}

	void lluvia(bool on) {
		Animation a = rain ? rain.GetComponent<Animation>() : null;
		if (a) a.enabled = on;
	}

	public void UpdateSpeedAllanimations(bool slow) {
		foreach (PersonControl2 p in personas) p.ralentizar(slow);
	}

	public void activarSpankyMatZombies() {
		foreach (PersonControl2 p in personas) if (!p.ishuman) pintar(p, new Color(1f, 0.6f, 0.2f));
	}

	public void desactivarSpankyMatZombies() {
		// Every person, humans too, is set to white.
		foreach (PersonControl2 p in personas) pintar(p, Color.white);
	}

	public void activarRadarMatPersons() {
		foreach (PersonControl2 p in personas) pintar(p, p.ishuman ? Color.green : Color.red);
	}

	public void desactivarRadarMatPersons() {
		foreach (PersonControl2 p in personas) pintar(p, Color.white);
	}

	/// <summary>
	/// Only the first child renderer is tinted; reading material gives that renderer its own
	/// material copy.
	/// </summary>
	void pintar(PersonControl2 p, Color c) {
		Renderer r = p.GetComponentInChildren<Renderer>();
		if (r) r.material.color = c;
	}

	public void findejuego() {
		terminado = true;
		CancelInvoke("vigilar");
		if (warning) warning.SetActive(false);
		// Disabling each PersonControl2 stops its Update, and inactive dogs can no longer bite in
		// vigilar.
		foreach (PersonControl2 p in personas) p.enabled = false;
		foreach (dogControl dog in dogs_controls) if (dog) dog.isActive = false;
	}
}
