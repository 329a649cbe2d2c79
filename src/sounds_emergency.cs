using UnityEngine;

/// <summary>
/// The scene's siren; silenced when the mission ends.
/// </summary>
public class sounds_emergency : MonoBehaviour {
	public void muting() {
		AudioSource a = GetComponent<AudioSource>();
		if (a) a.mute = true;
	}
}
