/*
 * Offers the current mission's recommended weapon. When one is set, Start shows its spinning menu
 * model and name. "View" opens the shop with that weapon preselected after 0.3 s. "No thanks",
 * also run at once when no weapon is recommended, hides the popup and calls reiniciar on the
 * ui_resultado object when present.
 */
using UnityEngine;

public class ui_offer_weapon : MonoBehaviour {

	public Transform arma_ref_pos;
	public tk2dTextMesh textoarma;
	int id_arma_ofertada;
	// Use this for initialization
	void Start () {
		
		// A value of 0 means there is no recommendation, so the popup closes before the window
		// flag is set.
		if(LoadMission.mission_recomended_weapon!=0){
		}else{
			press_nothanks();
			return;
		}
		
		
		id_arma_ofertada = LoadMission.mission_recomended_weapon;
		
		DeadHunter.is_ui_window_opened=true;
		string nombre_prefab = "Prefabs/"+Weapon.arma_prefab_name[id_arma_ofertada]+"_menu";
		GameObject armaup = Instantiate(Resources.Load(nombre_prefab),arma_ref_pos.transform.position,Quaternion.Euler(new Vector3(9,223,16))) as GameObject;
		armaup.transform.parent = arma_ref_pos;		
		// The spawned root and every child are moved to layer 10; the model turns 360° every 15 s.
		foreach(Transform t in armaup.GetComponentsInChildren<Transform>()) t.gameObject.layer = 10;
		armaup.layer = 10;
		
		iTween.RotateAdd(armaup,iTween.Hash("y", 360, "time", 15, "easetype", "linear", "looptype", iTween.LoopType.loop));
		updatetext();
	}
	
	void updatetext(){
		textoarma.text = Weapon.arma_name[id_arma_ofertada];
		textoarma.Commit();
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void press_viewsale(){
	
		//entrar en recomendar
		DeadHunter.shop_show_id_weapon = id_arma_ofertada;	
		Invoke("go_to_weapon_shop2",0.3f);
		
	}
	
	void go_to_weapon_shop2(){
		Application.LoadLevel("tienda");
	}
	
	void press_nothanks(){
		//no gracias
		DeadHunter.is_ui_window_opened=false;
		ui_resultado res = GameObject.FindObjectOfType<ui_resultado>();
		// The popup is deactivated rather than destroyed.
		gameObject.SetActive(false);
		if(res){
			res.reiniciar();
		}
	}

}
