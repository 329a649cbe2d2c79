using UnityEngine;

/// <summary>
/// The car of a car mission: drives its route from the start of the game with its engine sound,
/// slowed by the spanky bar, stopped at the end.
/// </summary>
public class AICar : MonoBehaviour {
	public Transform[] ruta;
	public float velocidad = 8f;
	float factor = 1f;
	int punto;
	bool conduciendo;

	public void start_car_game() {
		conduciendo = true;
	}

	public void stop_car() {
		conduciendo = false;
	}

	public void start_audio() {
		AudioSource a = GetComponent<AudioSource>();
		if (a && DeadHunter.effects_volumen > 0f) {
			a.volume = DeadHunter.effects_volumen;
			a.Play();
		}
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
		if (!conduciendo || ruta == null || ruta.Length == 0) return;
		Vector3 destino = ruta[punto].position;
		transform.LookAt(destino);
		transform.position = Vector3.MoveTowards(transform.position, destino, velocidad * factor * Time.deltaTime);
		if (transform.position == destino) punto = (punto + 1) % ruta.Length;
	}
}
