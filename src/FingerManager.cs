using UnityEngine;

/// <summary>
/// Touch manager of a mission: while present, it feeds the dragging finger's movement to the
/// player's aim in place of AutoFireCS's own touch reading.
/// </summary>
public class FingerManager : MonoBehaviour {
	public AutoFireCS myautofire;

	void Update() {
		if (!myautofire) return;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Moved) {
				myautofire.posX = t.deltaPosition.x;
				myautofire.posY = t.deltaPosition.y;
			}
		}
	}
}
