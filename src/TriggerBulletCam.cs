using UnityEngine;

/// <summary>
/// The death cameras of the scene: one for each player spawn, and the one that watches the last
/// bitten human.
/// </summary>
public class TriggerBulletCam : MonoBehaviour {
	public Camera[] cameras;
	public Camera camref_whenzombiemuerde;

	public Camera CameraFromSpawn(int spawnID) {
		if (cameras == null || spawnID < 0 || spawnID >= cameras.Length) return null;
		return cameras[spawnID];
	}
}
