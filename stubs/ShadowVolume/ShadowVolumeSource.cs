// Stand-in for the shadow volume plug-in's ShadowVolumeSource: keeps the shadow colour.
using UnityEngine;

public class ShadowVolumeSource : MonoBehaviour {
	public Color ShadowColor = new Color(0f, 0f, 0f, 0.3f);
}
