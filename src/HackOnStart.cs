using UnityEngine;

/// <summary>
/// On a person that the cutter weapon can cut: shows the cut effect where the blade hit.
/// </summary>
public class HackOnStart : MonoBehaviour {
	public GameObject fx_corte;

	public void manual_cutter(Vector3 point, Vector3 normal, float delay) {
		if (!fx_corte) return;
		GameObject corte = Instantiate(fx_corte, point, Quaternion.LookRotation(normal)) as GameObject;
		Destroy(corte, delay + 2f);
	}
}
