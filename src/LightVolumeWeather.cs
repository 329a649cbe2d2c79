/*
 * Moves and turns the light to one of three preset transforms chosen by the mission weather, and
 * sets the shadow opacity. Sunny uses entry 0 at 0.3 alpha, night uses 1 and rain uses 2 at 0.2.
 * Any other weather leaves the light untouched.
 */
using UnityEngine;

public class LightVolumeWeather : MonoBehaviour {

	public ShadowVolumeSource shadow_volume;
	public Transform trlight;
	/// <summary>
	/// Needs at least three entries, ordered sunny, night, rain.
	/// </summary>
	public Transform[] weathers_pos;
	// Use this for initialization
	void Start ()
	{
		switch(LoadMission.weather) {
		case "sunny": 
			trlight.position=weathers_pos[0].position;
			trlight.rotation=weathers_pos[0].rotation;
			shadow_volume.ShadowColor=new Color(0f,0f,0f,0.3f);
			break;
		case "night": 
			trlight.position=weathers_pos[1].position;
			trlight.rotation=weathers_pos[1].rotation;
			shadow_volume.ShadowColor=new Color(0f,0f,0f,0.2f);
			
			break;
		case "rain": 
			trlight.position=weathers_pos[2].position;
			trlight.rotation=weathers_pos[2].rotation;
			shadow_volume.ShadowColor=new Color(0f,0f,0f,0.2f);

			break;
		}
	}
	
	// Update is called once per frame
	
	void Update () {

	}
}
