using UnityEngine;

/// <summary>
/// On each body-part collider of a person: the part's damage multiplier and zone (1 head, 2 body,
/// 3 legs).
/// </summary>
public class ZombieBodyParameter : MonoBehaviour {
	public float damage_multiplier = 1f;
	public int zone_body = 2;
}
