/*
 * Shows the one-time weapon offer chosen by LoadOneTimeOffer.offerToShow, which indexes the
 * parallel OneTime_* arrays; -1 means there is no offer. Start spawns a spinning menu model of the
 * weapon and fills the texts. "View" opens the shop with that weapon preselected. "No thanks" only
 * swaps in the last-question panel, while "expire" cancels the offer, records it and destroys the
 * window.
 */
using UnityEngine;

public class ui_exclusivesale : MonoBehaviour {

	public Transform arma_ref_pos;
	public tk2dTextMesh textooferta;
	public tk2dTextMesh textoarma;
	public tk2dTextMesh textolevel;
	public tk2dTextMesh textoporcentaje;
	public int id_OFERTA;
	/// <summary>
	/// Weapon id taken from the offer; it indexes Weapon.arma_name and Weapon.arma_prefab_name.
	/// </summary>
	int id_arma_ofertada;
	public GameObject circuloDescuento;
	public GameObject offer_obj;
	public GameObject offer_lastquestion;
	// Use this for initialization
	void Start () {
		// With no offer, control passes straight to the last-question panel, and the window flag
		// is never set.
		if(LoadOneTimeOffer.offerToShow==-1){
			press_nothanks();
			return;
		}

		if(offer_lastquestion){
			offer_lastquestion.SetActive(false);
		}
		if(offer_obj){
			offer_obj.SetActive(true);
		}


		id_arma_ofertada = LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow];

		DeadHunter.is_ui_window_opened=true;
		// The model comes from the prefab "Prefabs/<prefab name>_menu" of the offered weapon.
		string nombre_prefab = "Prefabs/"+Weapon.arma_prefab_name[id_arma_ofertada]+"_menu";
		GameObject armaup = Instantiate(Resources.Load(nombre_prefab),arma_ref_pos.transform.position,Quaternion.Euler(new Vector3(9,223,16))) as GameObject;
		armaup.transform.parent = arma_ref_pos;		
		// The spawned root and every child are moved to layer 10.
		foreach(Transform t in armaup.GetComponentsInChildren<Transform>()) t.gameObject.layer = 10;
		armaup.layer = 10;
		
		// Turns the model a full 360° every 15 s, looping.
		iTween.RotateAdd(armaup,iTween.Hash("y", 360, "time", 15, "easetype", "linear", "looptype", iTween.LoopType.loop));
		updatetext();

		if(DeadHunter.ALLOW_LOGGER){
			ScreenCapture.logger_add_line("OFERTA ONE TIME ID: "+LoadOneTimeOffer.offerToShow+" ARMA:"+Weapon.arma_name[id_arma_ofertada]);
		}
	}
	
	void updatetext(){
		// Only when OneTime_monedapropia is 0 does the text name the discount and show the circle;
		// for example, 30 reads "… is 30% off! Buy it now".
		if(LoadOneTimeOffer.OneTime_monedapropia[LoadOneTimeOffer.offerToShow]==0){
			textooferta.text = LoadLanguage.gettext("It's a great time to get this weapon")+": "+Weapon.arma_name[id_arma_ofertada]+" "+LoadLanguage.gettext("is")+" "+LoadOneTimeOffer.OneTime_porcentage_ofertado[LoadOneTimeOffer.offerToShow]+"% "+LoadLanguage.gettext("off!")+" "+LoadLanguage.gettext("Buy it now");
			circuloDescuento.SetActive(true);
		}else{
			textooferta.text = LoadLanguage.gettext("It's a great time to get this weapon")+": "+Weapon.arma_name[id_arma_ofertada];
			circuloDescuento.SetActive(false);
		}
		textooferta.Commit();
		
		textoarma.text = Weapon.arma_name[id_arma_ofertada];
		textoarma.Commit();
		
		// Shows the stored upgrade plus one: a stored 2 reads "UPGRADE TO LEVEL 3".
		textolevel.text = LoadLanguage.gettext("UPGRADE TO LEVEL")+" "+(1+LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow]);
		textolevel.Commit();
		
		textoporcentaje.text = LoadOneTimeOffer.OneTime_porcentage_ofertado[LoadOneTimeOffer.offerToShow]+"%";
		textoporcentaje.Commit();
		
	}
	// Update is called once per frame
	void Update () {
	
	}

	void press_viewsale(){
	
		// The shop scene reads shop_show_id_weapon to preselect the weapon; the scene loads 0.3 s
		// later.
		DeadHunter.shop_show_id_weapon = id_arma_ofertada;
		
		Invoke("go_to_weapon_shop2",0.3f);

		if(DeadHunter.ALLOW_LOGGER){
			ScreenCapture.logger_add_line("OFERTA ONE TIME VOY A VERLA");

		}
	}
	
	void go_to_weapon_shop2(){
		
		Application.LoadLevel("tienda");
		
	}
	/// <summary>
	/// Leaves the window flag set and keeps this object alive, so the last-question panel decides
	/// what happens next.
	/// </summary>
	void press_nothanks(){
		if(offer_lastquestion){
			offer_lastquestion.SetActive(true);
		}
		if(offer_obj){
			offer_obj.SetActive(false);
		}
		if(DeadHunter.ALLOW_LOGGER){
			ScreenCapture.logger_add_line("OFERTA ONE TIME NO GRACIAS");
		}
	}
	void press_expire_offer(){
		DeadHunter.is_ui_window_opened=false;
		LoadOneTimeOffer.cancelLastOffer();


		// The percentage label's text, such as "30%", is reused as the discount value in both
		// metrics calls.
		Metricas.flurry_logOfertaOneTime(Weapon.arma_name[id_arma_ofertada],textoporcentaje.text,"RechazadaDirecta",string.Empty);
		if(DeadHunter.sendGA){
			string tienda_nombre_arma = Weapon.arma_name[id_arma_ofertada] + "_" + textoporcentaje.text;
			GameAnalyticsSDK.GA_Design.NewEvent("OfertaOneTime:"+Weapon.arma_name[id_arma_ofertada]+":RechazoDirecto:"+tienda_nombre_arma);
		}

		Destroy(this.gameObject);
	}

}
