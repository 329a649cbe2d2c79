using UnityEngine;

/// <summary>
/// Touch manager of a mission: while present, it feeds the dragging finger's movement to the
/// player's aim in place of AutoFireCS's own touch reading, and ends a drag of the zoom slider.
/// </summary>
public class FingerManager : MonoBehaviour {
	public AutoFireCS myautofire;

	void Update() {
		if (!myautofire) return;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Moved && !myautofire.is_scroll_zooming) {
				myautofire.posX = t.deltaPosition.x;
				myautofire.posY = t.deltaPosition.y;
			}
			// a finger lifted off the zoom slider gives the aim back
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) myautofire.is_scroll_zooming = false;
		}
	}
}
