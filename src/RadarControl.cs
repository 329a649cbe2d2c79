using UnityEngine;

/// <summary>
/// The radar held in place of the weapon: shows the zombies and humans alive while its cell lasts,
/// then has AutoFireCS put the weapon back.
/// </summary>
public class RadarControl : MonoBehaviour {
	public tk2dTextMesh pantalla;
	float inicio;
	bool activo;

	public void activarRadar() {
		inicio = Time.time;
		activo = true;
	}

	public void desactivarRadar() {
		activo = false;
	}

	void Update() {
		if (!activo) return;
		if (Time.time >= inicio + DeadHunter.tiempo_para_radar) {
			activo = false;
			FindObjectOfType<AutoFireCS>().desactivar_radar_from_radar();
			return;
		}
		int zombies = 0, humanos = 0;
		foreach (PersonControl2 p in FindObjectOfType<createmutantes>().personas) {
			if (p.isdead) continue;
			if (p.ishuman) humanos++; else zombies++;
		}
		string texto = zombies + " ZOMBIES / " + humanos + " HUMANS";
		if (pantalla && pantalla.text != texto) {
			pantalla.text = texto;
			pantalla.Commit();
		}
	}
}
