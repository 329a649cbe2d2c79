using UnityEngine;

/// <summary>
/// A secret box of the bonus round. Shot, it gives its prize to MODEBONUS and goes. The category
/// (days logged + 1, at most 5) raises the chance and the caps of special items and gold, and
/// the money given.
/// </summary>
public class bonusbox : MonoBehaviour {
	bool abierta;

	public void activarCaja(Vector3 dir, Vector3 point) {
		if (abierta) return;
		abierta = true;
		MODEBONUS bonus = FindObjectOfType<MODEBONUS>();
		int cat = Mathf.Min(5, DeadHunter.dayslogged + 1);
		int r = Random.Range(0, 100);
		if (r < 5 * cat && bonus.counter_specialitems < cat) {
			// spankys, hollow bullets, radar cells or dogs
			bonus.counter_specialitems++;
			bonus.addpremio(Random.Range(3, 7), 1);
		} else if (r < 15 * cat && bonus.gold < 2 * cat) {
			bonus.addpremio(2, 1);
		} else {
			bonus.addpremio(1, 10 * cat);
		}
		Destroy(gameObject);
	}
}
