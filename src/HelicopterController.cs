using UnityEngine;

/// <summary>
/// The helicopter of a helicopter mission: carries the player (helicopter_obj) along its route
/// from the start of the game, with its engine sound, slowed by the spanky bar, stopped at the end.
/// </summary>
public class HelicopterController : MonoBehaviour {
	public GameObject helicopter_obj;
	public Transform[] ruta;
	public float velocidad = 5f;
	float factor = 1f;
	int punto;
	bool volando;

	public void start_helicopter_game() {
		volando = true;
	}

	public void stop_helicopter() {
		volando = false;
		AudioSource a = GetComponent<AudioSource>();
		if (a) a.Stop();
	}

	public void start_audio() {
		AudioSource a = GetComponent<AudioSource>();
		if (a && DeadHunter.effects_volumen > 0f) {
			a.volume = DeadHunter.effects_volumen;
			a.Play();
		}
	}

	public void pause_audio() {
		AudioSource a = GetComponent<AudioSource>();
		if (a) a.Pause();
	}

	public void audio_slowly_off() {
		iTween.AudioTo(gameObject, iTween.Hash("volume", 0f, "time", 2f));
	}

	public void slowmotion_ON() {
		factor = 0.3f;
	}

	public void slowmotion_OFF() {
		factor = 1f;
	}

	void Update() {
		if (!volando || ruta == null || ruta.Length == 0) return;
		Transform h = helicopter_obj.transform;
		h.position = Vector3.MoveTowards(h.position, ruta[punto].position, velocidad * factor * Time.deltaTime);
		if (h.position == ruta[punto].position) punto = (punto + 1) % ruta.Length;
	}
}
