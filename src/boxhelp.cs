using UnityEngine;

/// <summary>
/// A help box of a mission. While active, a shot on it holds the game (AutoFireCS stores the
/// status in oldstatus) for a moment before play goes on; with no rounds left it is destroyed.
/// </summary>
public class boxhelp : MonoBehaviour {
	public bool isActive = true;
	public int oldstatus = 2;
	bool destruir;

	public void desactivarCaja(Vector3 dir, Vector3 point, bool destroy) {
		destruir = destroy;
		if (isActive) {
			isActive = false;
			Invoke("restaurar", 1f);
		} else if (destroy) {
			Destroy(gameObject);
		}
	}

	void restaurar() {
		DeadHunter.status_game = oldstatus;
		if (destruir) Destroy(gameObject);
	}
}
