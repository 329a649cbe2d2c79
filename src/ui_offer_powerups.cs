/*
 * Power-up offer popup: it plays its sound at the effects volume when that is above zero. It can
 * open the shop on one of four fixed weapon ids, open the in-app store, or be declined, which
 * hides it and calls reiniciar on the ui_resultado object when present.
 */
using UnityEngine;

public class ui_offer_powerups : MonoBehaviour {

	public AudioSource myaudio;
	ui_resultado myui_resultado;
	// Use this for initialization
	void Start () {

		DeadHunter.is_ui_window_opened=true;
		if(myaudio){
			myaudio.volume=DeadHunter.effects_volumen;
			if(myaudio.volume>0){
				myaudio.Play();
			}
		}
		myui_resultado = GameObject.FindObjectOfType<ui_resultado>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void show_shop(){
		//random de arma
		int[] wp_okpowerups = new int[]{12,13,14,16};
		// Picks index 0 to 3, so each of the four ids is equally likely.
		int rndww = Random.Range(0,wp_okpowerups.Length);
		
		DeadHunter.shop_show_id_weapon = wp_okpowerups[rndww];
		Application.LoadLevel("tienda");
	}
	

	void rechazar_oferta(){

		DeadHunter.is_ui_window_opened=false;
		gameObject.SetActive(false);
		if(myui_resultado){
			myui_resultado.reiniciar();
		}

	}

	void show_iap(){
		gameObject.SetActive(false);

		// Reuses an existing uiIAPurchases object, or creates one from its prefab under that name
		// so later lookups find it.
		GameObject go = GameObject.Find("uiIAPurchases");
		if(!go){
			go = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			go.name = "uiIAPurchases";
		}
		DHStorekit storekit = go.GetComponent<DHStorekit>();
		if(storekit){
			storekit.pre_load_store(3,null);
		}
	}
}
