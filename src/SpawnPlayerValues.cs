using UnityEngine;

/// <summary>
/// One player spawn (a child of SpawnsPlayer): the world X or Z limits of the side move, the
/// zoom corrector and the yaw/pitch limits of the aim in Euler degrees.
/// </summary>
public class SpawnPlayerValues : MonoBehaviour {
	public float offsetX_min, offsetX_max, offsetZ_min, offsetZ_max;
	public float invertX = 1f;
	public float corrector_zoom = 1f;
	public bool ladooPuesto;
	public float yaw_min = 60f, yaw_max = 300f, pitch_min = 30f, pitch_max = 330f;
}
