/*
 * Drives the intro cutscene. Awake flags cutscene mode, mutes ambient audio and finds the mutant
 * spawner. Start attaches two characters to car points after 1 s and shows the continue button
 * after 2 s. Comienza plays music and the first camera path, wakes the zombies, hides weapons and
 * buttons, and polls the last camera path. final fades to black, fades back, then hands control to
 * gameplay. saltar_intro jumps straight to final.
 */
using UnityEngine;

public class MODEINTRO : MonoBehaviour {
	
		

	GameObject camblack;

	createmutantes mycreatemutantes;
	AutoFireCS myautofirecs;
	
	public Animation cutscene_cars;
	public GameObject humo;
	
	public CameraPathBezierAnimator primeraanimationcam;
	public CameraPathBezierAnimator ultimaanimation;
	bool unavez=false;
	
	
	public AudioSource mymusic;

	bool activaUI=false;
	
	public GameObject CameraTrailer;
	
	public GameObject CameraGUI;

	public GameObject introtext;
	public GameObject boton_continua;

	public GameObject boton_saltar;

	public Transform linkcar;
	public Transform linkcar2;



	void Awake() {
		DeadHunter.MODE_CUTSCENE=true;

		GameObject ambientfx_gameobject = GameObject.Find("ambientfx");
		if (ambientfx_gameobject) {
			AudioSource myaudio = ambientfx_gameobject.GetComponent<AudioSource>();
			myaudio.mute=true;
		}


		mycreatemutantes = GameObject.FindObjectOfType(typeof(createmutantes)) as createmutantes;


	}

	// Use this for initialization
	void Start () {
		Invoke("comienza0",2.0f);
		Invoke("start_zombieCar",1.0f);
	}

	void comienza0() {
		boton_continua.SetActive(true);
	}



	void Comienza() {
		introtext.SetActive(false);
		boton_continua.SetActive(false);



		mymusic.Play();
		primeraanimationcam.Play();


		if (mycreatemutantes) {
			mycreatemutantes.activarZombies();
		}


		myautofirecs = GameObject.FindObjectOfType(typeof(AutoFireCS)) as AutoFireCS;
		if (myautofirecs) {
			Debug.Log("OCULTA ARMAS");
			myautofirecs.weapon_models.SetActive(false);
			myautofirecs.desactivaButtonsTutorial();
		}
		
		// Polls every 0.1 s, starting after 0.5 s.
		InvokeRepeating("Updating", 0.5f, 0.1F);
		Invoke("start_cars",1.5f);

	}

	void addbotonsaltar() {
		boton_saltar.SetActive(true);
	}

	void start_cars() {

		
		if (cutscene_cars) {
			cutscene_cars.Play();
		}
	}

	
	void start_humo() {
		if (humo) {
			humo.SetActive(true);
		}
	}

	void start_zombieCar() {

		GameObject myobj = GameObject.Find("person18");
		if (myobj) {
			myobj.transform.position=linkcar.position;
			// Positioning first and then parenting keeps the character at the link point as the
			// car moves.
			myobj.transform.parent=linkcar;

			PersonControl2 mypersoncontrol2 = myobj.GetComponent<PersonControl2>();
			if (mypersoncontrol2) {
				Animator myanimator = mypersoncontrol2.GetComponent<Animator>();
				if (myanimator) {
					myanimator.SetTrigger("bitgrounddown");
				}
			}
		}

		GameObject myobj2 = GameObject.Find("person19");
		if (myobj2) {
			// Kept so cae_zombiecar can later detach this character.
			zombiecar_quesecaera=myobj2;
			myobj2.transform.position=linkcar2.position;
			myobj2.transform.parent=linkcar2;
			
			PersonControl2 mypersoncontrol2 = myobj2.GetComponent<PersonControl2>();
			if (mypersoncontrol2) {
				Animator myanimator = mypersoncontrol2.GetComponent<Animator>();
				if (myanimator) {
					myanimator.SetTrigger("bitgrounddown");
				}
			}
		}


	}

	GameObject zombiecar_quesecaera;
	bool iszombiecarcae=false;
	void cae_zombiecar() {
		if (zombiecar_quesecaera) {
			PersonControl2 mypersoncontrol2 = zombiecar_quesecaera.GetComponent<PersonControl2>();
			if (mypersoncontrol2) {

				zombiecar_quesecaera.transform.parent=null;
				mypersoncontrol2.activaBody(1000.0f,0.1f,new Vector3(0.0f,0.0f,-2.1f),mypersoncontrol2.pecho,mypersoncontrol2.pecho.position+new Vector3(0.0f,0.0f,2.0f),3);
				// Cancels any pending desactivaBody call on that character.
				mypersoncontrol2.CancelInvoke("desactivaBody");


			}
		}
	}

	void ralentizaZombie() {
		GameObject findobj = GameObject.Find("person7");
		if (findobj) {
			PersonControl2 pc2 = findobj.GetComponent<PersonControl2>();
			if (pc2) {
				pc2.actualspeed=0.5f;
			}
		}
	}
	
	void Updating() {

		// Once the path reaches 75%, polling stops so final is scheduled only once.
		if (ultimaanimation.percentage>=0.75f) {
			Invoke("final",0.1f);
			CancelInvoke("Updating");
		}
	}
	


	/// <summary>
	/// Cancels pending steps first so final cannot be scheduled a second time.
	/// </summary>
	void saltar_intro() {
		CancelInvoke("Updating");
		CancelInvoke("start_humo");
		CancelInvoke("final");
		final();
	}
	

	void final() {
		

		camblack = GameObject.Find("CameraBlack");
		
		if (camblack) {
			camblack.SendMessage("activar_SLOW",SendMessageOptions.RequireReceiver);
		}
		
		// From a call to final, the fade-in starts at 0.9 s and the handover to gameplay follows
		// at 1.1 s.
		Invoke("final2", 0.9f);
		
		Invoke("final1b",1.1f);
	}
	
	void final1b() {
		
		
		// activaUI keeps end_cutscene_02 and startgame to one call even if final runs twice.
		if (mycreatemutantes&&activaUI==false) {
			mycreatemutantes.autofirecs.end_cutscene_02();
			activaUI=true;
			
			
			CameraGUI.SetActive(false);
			
			mycreatemutantes.autofirecs.startgame();
		}

		if (myautofirecs) {
			myautofirecs.weapon_models.SetActive(true);
			myautofirecs.ReactivaButtonsTutorial();
		}
		
		this.enabled=false;
		
		CameraTrailer.SetActive(false);
		
	}

	void final2() {
		if (camblack) {
			camblack.SendMessage("activarfromblackSLOW",SendMessageOptions.RequireReceiver);
		}
		
		CancelInvoke("Updating");
		
	}
}
