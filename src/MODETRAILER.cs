/*
 * Plays the trailer music and, from 60 s on, checks once a second for level time past 85 s. The
 * first passing check, around 86 s, fades to black. Three seconds later it shows the final screen,
 * one second after that fades back, and eight seconds later clears trailer mode and loads main.
 */
using UnityEngine;

public class MODETRAILER : MonoBehaviour {
	
		

	GameObject camblack;
	
	public GameObject finalscreen;
	public Material finalscreen_material;
	

	bool unavez=false;


	public AudioSource mymusic;

	void Awake() {
		finalscreen.SetActive(false);

		GameObject ambientfx_gameobject = GameObject.Find("ambientfx");
		if (ambientfx_gameobject) {
			AudioSource myaudio = ambientfx_gameobject.GetComponent<AudioSource>();
			myaudio.mute=true;
		}
	}

	// Use this for initialization
	void Start () {
		mymusic.Play();
		
		InvokeRepeating("Updating", 60f, 1F);
	}
	
	
	
	void Updating() {
		
		if (Time.timeSinceLevelLoad>85f&&!unavez) {
			unavez=true;
			CancelInvoke("Updating");
			
			camblack = GameObject.Find("CameraBlack");
			
			// The chain continues only when a CameraBlack object exists.
			if (camblack) {

				camblack.SendMessage("activar_SLOW",SendMessageOptions.RequireReceiver);
				
				Invoke("final",3.0f);
			}
			
			
		}
	}
	
	void final() {
		//activar panel final
		finalscreen.SetActive(true);
		Invoke("final2", 1.0f);
	}
	
	void final2() {
		//final trailer
		
		if (camblack) {
			camblack.SendMessage("activarfromblackSLOW",SendMessageOptions.RequireReceiver);
		}
		Invoke("end",8.0f);
	}
	
	void end() {
		CancelInvoke("Updating");

		//VOLVERRRRR AL MENU
		DeadHunter.MODE_TRAILER=false;
		
		Application.LoadLevel("main");
	}
}
