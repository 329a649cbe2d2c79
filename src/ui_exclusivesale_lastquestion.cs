/*
 * Confirms after a declined one-time offer. Expiring cancels the offer and, when a weapon shop is
 * present, clears its offer flags and backs out; continuing just closes the panel. Both clear the
 * window flag.
 */
using UnityEngine;

public class ui_exclusivesale_lastquestion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DeadHunter.is_ui_window_opened=true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void press_expireoffer(){
		LoadOneTimeOffer.flurryCancelLastOffer();
		LoadOneTimeOffer.cancelLastOffer();
		WeaponShopControl shopcontrol = GameObject.FindObjectOfType<WeaponShopControl>();
		if(shopcontrol){
			shopcontrol.isoferta=false;
			shopcontrol.ofertalanzada=false;
			shopcontrol.aceptastelaoferta=false;
			shopcontrol.rechazarofertatrasverla();
			shopcontrol.atras();
		}

		DeadHunter.is_ui_window_opened=false;
		Destroy(this.gameObject);
	}
	void press_continueoffer(){
		DeadHunter.is_ui_window_opened=false;
		Destroy(this.gameObject);
	}
}
