// Stand-in for Camera Path's CameraPathBezierAnimator: once played it runs pathTime seconds of game time, then plays nextAnimation.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour {
	public float pathTime = 10f;
	public CameraPathBezierAnimator nextAnimation;
	public bool isPlaying;
	float elapsed;

	public float percentage {
		get { return pathTime > 0 ? Mathf.Clamp01(elapsed / pathTime) : 1f; }
	}

	public void Play() {
		elapsed = 0;
		isPlaying = true;
	}

	void Update() {
		if (!isPlaying) return;
		elapsed += Time.deltaTime;
		if (elapsed < pathTime) return;
		isPlaying = false;
		if (nextAnimation) nextAnimation.Play();
	}
}
