/*
 * Runs the weapon shop screen, where the player picks a category (primary, secondary or
 * consumables), browses its items one at a time, then buys or equips the one shown. Start sorts
 * the linear indices of the static Weapon tables into three per-category lists in display order.
 * Each select_* method opens a category at position 0, and show_next_weapon and
 * show_previous_weapon move through it, sliding 3D models in and out with iTween. Every move ends
 * in update_weapon_texts, which redraws prices, buttons, stats and any one-time offer for
 * ID_WEAPON. Purchases go through a confirmation step and then purchase_weapon_2, which charges
 * money or gold, writes the unlock or item count through SaveLoadData and opens the in-app store
 * when funds are short.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponShopControl : MonoBehaviour {

	public iTween.EaseType default_ease;
	
	private moneycontrol moneycontroller;
	private goldcontrol goldcontroller;

	public GameObject uiuppermenu_prefab;
	
	public GameObject ui_select_category;
	public GameObject ui_weapon_description;
	/// <summary>
	/// Category being browsed, using the same codes as Weapon.is_primary: 1 is primary, 0 is
	/// secondary and 2 is consumables.
	/// </summary>
	public int isselectprimary=0;
	
	/// <summary>
	/// Menu models for the category, instantiated lazily in browsing order, so entry i is the model
	/// for weapons_primary_loaded_idpos[i].
	/// </summary>
	public List<GameObject> weapons_primary_loaded;
	/// <summary>
	/// Linear indices into the Weapon tables for every primary, arranged in display order by Start.
	/// </summary>
	public List<int> weapons_primary_loaded_idpos;
	
	public List<GameObject> weapons_secundary_loaded;
	public List<int> weapons_secundary_loaded_idpos;
	
	public List<GameObject> weapons_consumibles_loaded;
	public List<int> weapons_consumibles_loaded_idpos;
	
	public GameObject ui_container_weapon_descrp;
	public GameObject ui_container_consumibles_descrp;
	/// <summary>
	/// Model currently centred on arma_pos_ref. It is the one that slides away on the next move and
	/// the one that rotate_weapon spins.
	/// </summary>
	public GameObject selected_weapon;
	/// <summary>
	/// Index into the current category's idpos list. It runs from 0 to that list's Count-1.
	/// </summary>
	public int pos_from_list_weapon_selected;
	/// <summary>
	/// Used both to build the "weapon_&lt;id&gt;_unlocked" save key and to index the Weapon arrays.
	/// </summary>
	public int ID_WEAPON=0;

	public Transform arma_pos_ref;
	public Transform arma_pos_ref_Left;
	public Transform arma_pos_ref_Right;

	public GameObject btn_comprar;
	public GameObject btn_seleccionar;
	public GameObject estuseleccion;

	public tk2dTextMesh buy_btn_text;
	public GameObject btn_money_icon;
	public GameObject btn_gold_icon;

	public tk2dTextMesh buy_btn_text2;
	public GameObject btn_money_icon2;
	public GameObject btn_gold_icon2;

	public tk2dTextMesh weapon_name;
	public tk2dTextMesh weapon_description;
	public tk2dTextMesh weapon_money;
	public tk2dTextMesh weapon_money2;
	public tk2dTextMesh weapon_description2;

	/// <summary>
	/// Set once the offered weapon has been viewed. atras reads it to ask the player one last time
	/// before leaving the category.
	/// </summary>
	public bool ofertalanzada;
	/// <summary>
	/// Recomputed by every update_weapon_texts call. It is true only while the weapon shown is the
	/// current one-time offer and no purchase has been accepted yet.
	/// </summary>
	public bool isoferta;
	/// <summary>
	/// Price charged when isoferta is set: either the offer's own fixed price or the discounted
	/// list price.
	/// </summary>
	public int preciofinalconoferta;
	public GameObject oneTimesaleOBJ;
	
	public tk2dTextMesh weapon_money_before_sale;
	public tk2dTextMesh porcentaje_descuento_text;
	public tk2dTextMesh upgrade_level_text;
	public GameObject ObjectoPrecioAntiguo;

	/// <summary>
	/// Set by any successful purchase in purchase_weapon_2. After that, update_weapon_texts stops
	/// flagging the offer.
	/// </summary>
	public bool aceptastelaoferta;

	// PONER EN MODO 2 SI EL ARMA NO TIENE DESCRIPCIONES 

	public tk2dTextMesh power_value;
	public tk2dTextMesh power_min;
	public tk2dTextMesh power_max;

	public tk2dTextMesh zoom_value;
	public tk2dTextMesh zoom_min;
	public tk2dTextMesh zoom_max;

	public tk2dTextMesh stability_value;
	public tk2dTextMesh stability_min;
	public tk2dTextMesh stability_max;

	public tk2dTextMesh capacity_value;
	public tk2dTextMesh capacity_min;
	public tk2dTextMesh capacity_max;
	
	public tk2dTextMesh infrared_value;
	public tk2dTextMesh infrared_max;

	public tk2dTextMesh reload_time_value;
	public tk2dTextMesh fire_rate_value;
	public tk2dTextMesh criticalhitrate_value;

	public tk2dTextMesh consumibles_actual_value;
	public tk2dTextMesh consumibles_description;

	public GameObject consumible_icon_spankys;
	public GameObject consumible_icon_bullets;
	public GameObject consumible_icon_missiles;
	public GameObject consumible_icon_radar;

	public changeTextconditional texto_change;

	//es el primer itween fire (tween baja de la cantidad de balas dampiendo el planel a 0, al llegar a 0 hay una recarga de las balas)
	private bool first_itween;
	
	//botones de next y previous
	public GameObject btn_next_weapon;
	public GameObject btn_previous_weapon;

	public GameObject ui_iap_prefab;
	public GameObject ui_confirmar_compra;

	public tk2dTextMesh ui_confirmar_compra_text;

	public GameObject ui_bg_metal;

	public Transform fireexplosion_weaponpoint;
	public Transform fireexplosion_consumiblepoint;
	
	public tk2dTextMesh weapon_region_asociada_text;
	public GameObject weapon_region_asociada_obj;
	
	public GameObject getfreeoncomplete_obj;
	public tk2dTextMesh getfreeoncomplete_t;

	/// <summary>
	/// Runs before Start. It loads local metrics once per session and checks the language setting,
	/// so later gettext calls have a language to use.
	/// </summary>
	void Awake()
	{
		if (!Metricas.estadisticas_fileloaded){
			Metricas.estadisticas_load_from_file();
		}

		LoadLanguage.check_language();

		// Clears any window flag left open by another scene. While it is set, OnSwipe would ignore
		// every swipe.
		DeadHunter.is_ui_window_opened = false;
	}

	// Use this for initialization
	void Start () {
	
		// Records this screen as the last one visited.
		DeadHunter.ultima_pantalla_visitada = "WeaponShop Screen";
		
		//crear barra de dinero y gemas, sino se ha creado
		
		GameObject uiuppermenu = GameObject.Find("UIUpperMenu");
		// The money and gems bar is found by name. A new one is created only if no object called
		// UIUpperMenu exists yet.
		if(!uiuppermenu){
			GameObject.Instantiate(uiuppermenu_prefab);
		}
		
		// Both controllers must exist after the bar above is created. purchase_weapon_2 charges
		// through them.
		moneycontroller = FindObjectOfType<moneycontrol>().GetComponent<moneycontrol>();
		goldcontroller = FindObjectOfType<goldcontrol>();
		
		// The screen opens on the category picker. The description panel and metal background stay
		// hidden until a select_* call.
		ui_select_category.SetActive(true);
		ui_weapon_description.SetActive(false);
		ui_bg_metal.SetActive(false);
		
		// cargando armas en caso de no cargarse de algun modo anoterior (parece que siempre se cargan desde antes, pero por si acaso)
		
		if(!Weapon.weapons_loaded || Weapon.id_arma_selected==-1){
			// Reloads the weapon tables if they are missing or no weapon is selected. The saved
			// choices fall back to 0, 0 and 1 when nothing was stored.
			Weapon.Load_armas();
			
			Weapon.id_arma_selected = SaveLoadData.loadInt("id_arma_selected",0);
			Weapon.id_arma_primaria = SaveLoadData.loadInt("id_arma_primaria",0);
			Weapon.id_arma_secundaria = SaveLoadData.loadInt("id_arma_secundaria",1);
			
		}
		
		Debug.Log("armas cargadas:" + Weapon.id_arma.Count + " priamrias:" + Weapon.armas_primarias_total);
		
		// The model lists start empty. instantiate_weapon fills them as the player browses.
		weapons_primary_loaded = new List<GameObject>();
		weapons_secundary_loaded = new List<GameObject>();
		
		weapons_primary_loaded_idpos = new List<int>();
		weapons_secundary_loaded_idpos = new List<int>();
		
		weapons_consumibles_loaded = new List<GameObject>();
		weapons_consumibles_loaded_idpos = new List<int>();
		
		// relleanddo las posiciones temporales para establecer los id de las armas, estas estan aun en orden secuencial (no tiene en cuenta e Orden)
		// las armas
		for(int i=0; i< Weapon.is_primary.Count; i++){
			
			// First pass: sorts each linear index into the list for its category code, so each
			// list ends with exactly one slot per weapon of that kind. Codes other than 0, 1 or 2
			// are skipped.
			if(Weapon.is_primary[i]==1){
				
				weapons_primary_loaded_idpos.Add(i);
				
			}else if(Weapon.is_primary[i]==0){
				
				weapons_secundary_loaded_idpos.Add(i);
				
			}else if(Weapon.is_primary[i]==2){
				
				weapons_consumibles_loaded_idpos.Add(i);
				
			}
			
		}

		// Second pass: moves each index to the slot given by its display order. For example,
		// primaries at linear 0, 3 and 5 with orders 2, 0 and 1 produce [3, 5, 0]. The orders
		// within a category must cover 0..n-1 exactly, or stale entries remain or the assignment
		// goes out of range.
		for(int i=0; i< Weapon.is_primary.Count; i++){
			
			// Display position of weapon i within its own category.
			int actualorden = Weapon.orden_listado_arma[i];
			
			if(Weapon.is_primary[i]==1){
				
				weapons_primary_loaded_idpos[actualorden] = i;
							
			}else if(Weapon.is_primary[i]==0){
				
				weapons_secundary_loaded_idpos[actualorden] = i;
				
			}else if(Weapon.is_primary[i]==2){

				weapons_consumibles_loaded_idpos[actualorden] = i;
				
			}
				
		}
		// se han reordenado los id de las armas en el listado (por ejemplo si se va a ir a la ultima arma 

		
		if(DeadHunter.shop_show_id_weapon!=0){
			
			// Another screen can ask for a specific weapon. The request is cleared right after
			// use, so it applies on one visit only.
			go_directly(DeadHunter.shop_show_id_weapon);
			
			DeadHunter.shop_show_id_weapon = 0;
			
		}
		
		if(DeadHunter.shop_show_best_weapon){
			
			// Jumps to the weapon suggested for the last mission. The flag is reset so it fires
			// once.
			go_best_weapon();
			
			DeadHunter.shop_show_best_weapon = false;
			
		}

		// -------------------------------------------------------------------------
		
		string actual_selected_level = LoadMission.last_map_played + 
								"" + 
								LoadMission.last_type_mission_played +
								"" +
								LoadMission.last_number_mission_played;
		
		
		
		// Adds a line to the screen-capture log, and only when logging is enabled.
		if(DeadHunter.ALLOW_LOGGER)ScreenCapture.logger_add_line("MENU TIENDA ARMAS");
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Opens the category of the given weapon id, then steps forward through it until the id's
	/// display position is reached. Each step instantiates the next model as needed.
	/// </summary>
	public void go_directly(int idshow){
		
		
		Debug.Log("ir a producto:" + idshow);
		
		// si se recibe un id, ir directamente a esa primaria o secundaria
		// buscar su posición en el arsenal
		int linear_pos =Weapon.id_arma.IndexOf(idshow);
		
		// The position of idshow in Weapon.id_arma selects the category through is_primary.
		switch(Weapon.is_primary[linear_pos]){
			case 1:
				select_primary();
				break;
			case 0:
				select_secundary();
				break;
			case 2:
				select_consumibles();
				break;
		}
		ID_WEAPON = idshow;
		
		// The number of show_next_weapon calls needed. For example, a display order of 3 means
		// three steps from position 0.
		int pos = Weapon.orden_listado_arma[linear_pos];
		
		
		// Going through show_next_weapon keeps the lazy model list, the buttons and ID_WEAPON in
		// step with the position.
		for(int i=0; i< pos; i++){
			show_next_weapon();
		}

	}

	/// <summary>
	/// Asks Weapon for a weapon that meets the last mission's recommended power, stability,
	/// capacity and zoom, then shows it.
	/// </summary>
	public void go_best_weapon(){

		float recomended_power = 0;
		float recomended_zoom = 0;
		int recomended_capacity = 0;
		float recomended_stability = 0;

		// Only non-zero recommendations are copied. Any left at 0 are passed as 0.
		if(LoadMission.mission_recomended_power != 0){
			recomended_power = LoadMission.mission_recomended_power;
		}
		if(LoadMission.mission_recomended_capacity != 0){
			recomended_capacity = LoadMission.mission_recomended_capacity;
		}
		if(LoadMission.mission_recomended_stability != 0){
			recomended_stability = LoadMission.mission_recomended_stability;
		}
		if(LoadMission.mission_recomended_zoom != 0){
			recomended_zoom = LoadMission.mission_recomended_zoom;
		}

		// A result of 0 is treated as no match, and the shop stays on the category picker.
		int id_weapon = Weapon.idweapon_minimum_requeriments (recomended_power,recomended_stability,recomended_capacity,recomended_zoom);

		if(id_weapon!=0){
			go_directly(id_weapon);
		}
	}
	/// <summary>
	/// Opens the primary list at position 0. It shows the weapon panel, creates the first model at
	/// the right reference point and slides it to the centre.
	/// </summary>
	private void select_primary(){

		isselectprimary=1;
		ui_select_category.SetActive(false);
		ui_weapon_description.SetActive(true);
		
		ui_container_weapon_descrp.SetActive(true);
		ui_container_consumibles_descrp.SetActive(false);
		
		ui_bg_metal.SetActive(true);

		// instanciar Objeto a la izq
		pos_from_list_weapon_selected = 0;
		// The model list is empty at this point, so this creates entry 0, and the lookup on the
		// next line finds it.
		instantiate_weapon(weapons_primary_loaded_idpos[pos_from_list_weapon_selected]);
		selected_weapon = weapons_primary_loaded[pos_from_list_weapon_selected];

		// mover este arma hasta el ref_arma
		iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
		//ID de arma
		ID_WEAPON = weapons_primary_loaded_idpos[pos_from_list_weapon_selected];
		
		// update botones next y btn previous
		check_btn_next_previous();
		
		// update texts
		update_weapon_texts();
		
		//rotar automatico del arma
		rotate_weapon();
		
	}
	
	
	/// <summary>
	/// Same flow as select_primary, using the secondary lists.
	/// </summary>
	private void select_secundary(){
		isselectprimary=0;
		ui_select_category.SetActive(false);
		ui_weapon_description.SetActive(true);
		
		ui_container_weapon_descrp.SetActive(true);
		ui_container_consumibles_descrp.SetActive(false);

		ui_bg_metal.SetActive(true);
		
		// instanciar Objeto a la izq
		pos_from_list_weapon_selected = 0;
		instantiate_weapon(weapons_secundary_loaded_idpos[pos_from_list_weapon_selected]);
		selected_weapon = weapons_secundary_loaded[pos_from_list_weapon_selected];
		
		// mover este arma hasta el ref_arma
		iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
		
		// id del arma
		
		ID_WEAPON = weapons_secundary_loaded_idpos[pos_from_list_weapon_selected];
		
		// update botones next y btn previous
		check_btn_next_previous();
		
		// update texts
		update_weapon_texts();
		
		//rotar automatico del arma
		rotate_weapon();
		
	}


	/// <summary>
	/// Same flow as select_primary, but it shows the consumables panel instead of the stat panel.
	/// </summary>
	private void select_consumibles(){
		isselectprimary=2;


		// The one-time sale banner is hidden, because consumables never show offer pricing.
		if (oneTimesaleOBJ.activeSelf) {	
			oneTimesaleOBJ.SetActive (false);
		}

		ui_select_category.SetActive(false);
		ui_weapon_description.SetActive(true);
		
		ui_container_weapon_descrp.SetActive(false);
		ui_container_consumibles_descrp.SetActive(true);

		ui_bg_metal.SetActive(true);
		
		// instanciar Objeto a la izq
		pos_from_list_weapon_selected = 0;
		instantiate_weapon(weapons_consumibles_loaded_idpos[pos_from_list_weapon_selected]);
		selected_weapon = weapons_consumibles_loaded[pos_from_list_weapon_selected];
		
		// mover este arma hasta el ref_arma
		iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
		
		// id del arma
		
		ID_WEAPON = weapons_consumibles_loaded_idpos[pos_from_list_weapon_selected];
		
		// update botones next y btn previous
		check_btn_next_previous();
		
		// update texts
		update_weapon_texts();
		
		//rotar automatico del arma
		rotate_weapon();
		
	}
	
	
	/// <summary>
	/// Loads "Prefabs/&lt;prefab name&gt;_menu" and places it at the right reference point with a
	/// fixed tilt.
	/// </summary>
	private void instantiate_weapon(int idpos){

		GameObject myobject = GameObject.Instantiate(
			   	Resources.Load("Prefabs/"+Weapon.arma_prefab_name[idpos]+"_menu"),
				this.arma_pos_ref_Right.position, 
			  	Quaternion.Euler(new Vector3(9,223,16))
			) as GameObject;
			
		// The model is appended to the list of its own category. This keeps model index equal to
		// display position only while models are created in increasing position order.
		if(Weapon.is_primary[idpos]==1){
			weapons_primary_loaded.Add(myobject);
		}else if(Weapon.is_primary[idpos]==0){
			weapons_secundary_loaded.Add(myobject);
		}else if(Weapon.is_primary[idpos]==2){
			weapons_consumibles_loaded.Add(myobject);
		}
			
	}
	
	
	
	private void rotate_weapon(){
		
		//si existe weapon girar esta
		
		if(this.selected_weapon!=null){
			// Adds a looping linear spin of 360 degrees every 15 seconds to the centred model,
			// under the tween name "rotateweapon".
			iTween.RotateAdd(selected_weapon, iTween.Hash("name","rotateweapon","y",360,"time",15,"easetype","linear","looptype",iTween.LoopType.loop));
		}
		
	}
	
	/// <summary>
	/// Hides Previous at position 0 and Next at the last position. A category with one item hides
	/// both.
	/// </summary>
	public void check_btn_next_previous(){
		
		//actualizar btn_next y btn_prev
		if(pos_from_list_weapon_selected==0){
			//ocultar el boton previous
			btn_previous_weapon.SetActive(false);
		}else{
			//mostrar el boton previous
			btn_previous_weapon.SetActive(true);
		}
		// The list length depends on isselectprimary. An unknown code leaves it at 0, so Next is
		// hidden only at position -1.
		int total_list=0;
		switch(isselectprimary){
			case 1:
				total_list = weapons_primary_loaded_idpos.Count;
				break;
			case 0:
				total_list = weapons_secundary_loaded_idpos.Count;
				break;
			case 2:
				total_list = weapons_consumibles_loaded_idpos.Count;
				break;
		}
		// For example, with 4 primaries, position 3 hides the Next button.
		if(pos_from_list_weapon_selected==(total_list-1)){
			btn_next_weapon.SetActive(false);
		}else{
			btn_next_weapon.SetActive(true);
		}
	}
	
	/// <summary>
	/// Swipe handler. A right swipe goes to the previous item and a left swipe goes to the next
	/// one.
	/// </summary>
	void OnSwipe(SwipeGesture gesture){
		
		// Swipes do nothing while the category picker is showing.
		if(ui_select_category.activeSelf){
			return;
		}
		
		// Swipes are blocked while a window such as the purchase confirmation is open.
		if(DeadHunter.is_ui_window_opened){
			return;
		}
		
		if(gesture.Direction == FingerGestures.SwipeDirection.Right){
			//ir a la arma anterior en el arsenal
			this.show_previous_weapon();
		}else if(gesture.Direction == FingerGestures.SwipeDirection.Left){
			//ir a la siguiente arma en el arsenal
			this.show_next_weapon();
		}
		
	}
	
	/// <summary>
	/// Advances one position if one exists. The current model slides to the left reference point
	/// and the next one slides into the centre. At the last position nothing moves, but the texts
	/// and buttons are still refreshed.
	/// </summary>
	public void show_next_weapon(){
		
		
		if(isselectprimary==1){

			// Bounds check. With 3 items, positions 0 and 1 can advance and position 2 cannot.
			if(pos_from_list_weapon_selected+1 <= weapons_primary_loaded_idpos.Count-1){
				
				pos_from_list_weapon_selected = pos_from_list_weapon_selected + 1;
				
				// A model is created only the first time a position is reached. Going back and
				// forward again reuses the same object.
				if(pos_from_list_weapon_selected > (weapons_primary_loaded.Count-1)){
					instantiate_weapon(weapons_primary_loaded_idpos[pos_from_list_weapon_selected]);
				}
				
				//mover arma seleccionada a la izquierda
				if(this.selected_weapon != null){
					// The outgoing model goes left, because the incoming one arrives from the
					// right.
					iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref_Left.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				}
				
				//colocar nueva arma seleccionada
				selected_weapon = weapons_primary_loaded[pos_from_list_weapon_selected];
				// mover este arma hasta el ref_arma
				iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				//ID de arma
				ID_WEAPON = weapons_primary_loaded_idpos[pos_from_list_weapon_selected];
				
			}
			
			
			
		}else if(isselectprimary==0){

			if(pos_from_list_weapon_selected+1 <= weapons_secundary_loaded_idpos.Count-1){
				
				pos_from_list_weapon_selected = pos_from_list_weapon_selected + 1;
				
				if(pos_from_list_weapon_selected > (weapons_secundary_loaded.Count-1)){
					instantiate_weapon(weapons_secundary_loaded_idpos[pos_from_list_weapon_selected]);
				}
				
				//mover arma seleccionada a la izquierda
				if(this.selected_weapon != null){
					iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref_Left.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				}
				
				//colocar nueva arma seleccionada
				selected_weapon = weapons_secundary_loaded[pos_from_list_weapon_selected];
				// mover este arma hasta el ref_arma
				iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				//ID de arma
				ID_WEAPON = weapons_secundary_loaded_idpos[pos_from_list_weapon_selected];
				
			}
			
		}else if(isselectprimary==2){
			if(pos_from_list_weapon_selected+1 <= weapons_consumibles_loaded_idpos.Count-1){
				
				pos_from_list_weapon_selected = pos_from_list_weapon_selected + 1;
				
				if(pos_from_list_weapon_selected > (weapons_consumibles_loaded.Count-1)){
					instantiate_weapon(weapons_consumibles_loaded_idpos[pos_from_list_weapon_selected]);
				}
				
				//mover arma seleccionada a la izquierda
				if(this.selected_weapon != null){
					iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref_Left.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				}
				
				//colocar nueva arma seleccionada
				selected_weapon = weapons_consumibles_loaded[pos_from_list_weapon_selected];
				// mover este arma hasta el ref_arma
				iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				//ID de arma
				ID_WEAPON = weapons_consumibles_loaded_idpos[pos_from_list_weapon_selected];
				
			}
		}
		
		
		//update texts
		
		update_weapon_texts();
		
		
		//rotar automatico del arma
		rotate_weapon();
		
		//actualizar btn_next y btn_prev
		check_btn_next_previous();
		
	}
	
	/// <summary>
	/// Steps back one position. The models at lower positions always exist already, so nothing is
	/// instantiated here. The outgoing model slides right.
	/// </summary>
	public void show_previous_weapon(){
		
		
		if(isselectprimary==1){
			
			// At position 0 nothing moves, but the buttons and texts still refresh.
			if(pos_from_list_weapon_selected>0){
				
				pos_from_list_weapon_selected = pos_from_list_weapon_selected - 1;
				
				//mover arma seleccionada a la derecha
				if(this.selected_weapon != null){
					// The outgoing model returns to the right, ready for a later show_next_weapon.
					iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref_Right.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				}
				
				//colocar nueva arma seleccionada
				
				selected_weapon = weapons_primary_loaded[pos_from_list_weapon_selected];
				// mover este arma hasta el ref_arma
				iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				//ID de arma
				ID_WEAPON = weapons_primary_loaded_idpos[pos_from_list_weapon_selected];
				
			}
			
		}else if(isselectprimary==0){
			
			if(pos_from_list_weapon_selected>0){
				
				pos_from_list_weapon_selected = pos_from_list_weapon_selected - 1;
				
				
				//mover arma seleccionada a la derecha
				if(this.selected_weapon != null){
					iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref_Right.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				}
				
				//colocar nueva arma seleccionada
				
				selected_weapon = weapons_secundary_loaded[pos_from_list_weapon_selected];
				// mover este arma hasta el ref_arma
				iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				//ID de arma
				ID_WEAPON = weapons_secundary_loaded_idpos[pos_from_list_weapon_selected];
				
			}
			
		}else if(isselectprimary==2){
			
			if(pos_from_list_weapon_selected>0){
				
				pos_from_list_weapon_selected = pos_from_list_weapon_selected - 1;
				
				
				//mover arma seleccionada a la derecha
				if(this.selected_weapon != null){
					iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref_Right.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				}
				
				//colocar nueva arma seleccionada
				
				selected_weapon = weapons_consumibles_loaded[pos_from_list_weapon_selected];
				// mover este arma hasta el ref_arma
				iTween.MoveTo(selected_weapon, iTween.Hash("x",arma_pos_ref.position.x,"time",1,"delay",0.1f,"easetype",default_ease));
				//ID de arma
				ID_WEAPON = weapons_consumibles_loaded_idpos[pos_from_list_weapon_selected];
				
			}
		}

		//actualizar btn_next y btn_prev
		check_btn_next_previous();
		
		//update texts
		update_weapon_texts();
		
		//rotar automatico del arma
		rotate_weapon();
		
		
	}
	
	
	/// <summary>
	/// Equips the shown weapon, but only if its unlock flag is 1. It saves it as the primary or
	/// secondary slot and as the selected weapon.
	/// </summary>
	private void select_weapon(){
		
		// The unlock flag defaults to 0 (locked) when the key has never been saved.
		int unlocked = SaveLoadData.loadInt("weapon_"+this.ID_WEAPON+"_unlocked",0);
	
		if(unlocked == 1){
			if(isselectprimary ==1){
				Weapon.id_arma_primaria = ID_WEAPON;
				SaveLoadData.saveInt("id_arma_primaria",ID_WEAPON,false);
				SaveLoadData.saveInt("id_arma_selected",ID_WEAPON,true);
				
			}else if(isselectprimary==0){
				Weapon.id_arma_secundaria = ID_WEAPON;
				SaveLoadData.saveInt("id_arma_secundaria",ID_WEAPON,false);
				SaveLoadData.saveInt("id_arma_selected",ID_WEAPON,true);

			}
			
			// For consumables no slot is written. Only the in-memory selection changes.
			Weapon.id_arma_selected = ID_WEAPON;
			
			//update texts
			update_weapon_texts();
		}
	}
	
	/// <summary>
	/// Opens the purchase confirmation and sets the window flag, which blocks swipes until it is
	/// closed or confirmed.
	/// </summary>
	private void purchase_weapon(){
		DeadHunter.is_ui_window_opened = true;
		
		ui_confirmar_compra.SetActive(true);
		if(isselectprimary!=2){
			ui_confirmar_compra_text.text = LoadLanguage.gettext("Do you want to buy the weapon ") +" "+Weapon.arma_name[ID_WEAPON] + "?";
		}else{
			// For consumables the question states the pack size. It is 20 for id 14 and
			// shop_pack_consumibles_count otherwise, the same amounts purchase_weapon_2 credits.
			ui_confirmar_compra_text.text = LoadLanguage.gettext("Do you want to buy ") + (ID_WEAPON != 14 ? DeadHunter.shop_pack_consumibles_count : 20) + " " + LoadLanguage.gettext("items of") + " " + Weapon.arma_name[ID_WEAPON]+"?";
		}
		ui_confirmar_compra_text.Commit();
		
				if(DeadHunter.ALLOW_LOGGER)ScreenCapture.logger_add_line("QUIERES COMPRAR EL ARMA "+Weapon.arma_name[ID_WEAPON]+"?");
	}
	/// <summary>
	/// Dismisses the confirmation and lets swipes through again.
	/// </summary>
	private void close_purchase_question(){
		
		ui_confirmar_compra.SetActive(false);
		DeadHunter.is_ui_window_opened = false;
	}
	
	
	/// <summary>
	/// Runs the confirmed purchase. It picks the wallet and price, charges the player if funds
	/// allow and the item isn't owned yet, then writes the unlock or adds items, logs metrics and
	/// plays an explosion effect. When funds are short it opens the store instead.
	/// </summary>
	private void purchase_weapon_2(){
		
		// si se ha comprado el arma, pasarla a estado comprada y seleccionarla
		
		int unlocked = SaveLoadData.loadInt("weapon_"+this.ID_WEAPON+"_unlocked",0);
		int price = Weapon.price[ID_WEAPON];
		
		
		int total_moneys = SaveLoadData.loadInt("money",0);

		// Balances are read straight from the saved "money" or "gold" keys. ismoneyorgold 1 means
		// gold.
		if(Weapon.ismoneyorgold[this.ID_WEAPON]==1){
			total_moneys = SaveLoadData.loadInt("gold",0);
		}
		
		ui_confirmar_compra.SetActive(false);
		DeadHunter.is_ui_window_opened = false;
		
		// Consumables are forced to count as not owned, so they can be bought again and again.
		if(isselectprimary==2){
			unlocked=0;
		}
		
		// An active offer replaces the price. An offer in its own currency can also switch which
		// balance is checked.
		if(isoferta){
			price = this.preciofinalconoferta;
			Debug.Log("oferta con moneda propia:"+LoadOneTimeOffer.OneTime_monedapropia[LoadOneTimeOffer.offerToShow]);
			if(LoadOneTimeOffer.OneTime_monedapropia[LoadOneTimeOffer.offerToShow]==1){
				
				if(LoadOneTimeOffer.OneTime_tipoMoneyOrGold[LoadOneTimeOffer.offerToShow]==0){
					total_moneys = SaveLoadData.loadInt("money",0);
				}else{
					total_moneys = SaveLoadData.loadInt("gold",0);
				}
				
				
			}
		}
		
		// Currency used for the charge: 0 goes to moneycontroller, and any other value goes to
		// goldcontroller.
		int tipomoneda=0;
		if(!isoferta){
			tipomoneda = Weapon.ismoneyorgold[this.ID_WEAPON];
		}else{
			if(LoadOneTimeOffer.OneTime_monedapropia[LoadOneTimeOffer.offerToShow]==1){
				tipomoneda = LoadOneTimeOffer.OneTime_tipoMoneyOrGold[LoadOneTimeOffer.offerToShow];
			}else{
				tipomoneda = Weapon.ismoneyorgold[this.ID_WEAPON];
			}
		}
		
		
		
		// For example, a price of 750 with 800 in the wallet succeeds. With 700, or when the
		// weapon is already unlocked, the else branch opens the store.
		if(total_moneys>=price && unlocked==0){
			
			//restar el dinero de la cartera
			total_moneys = total_moneys - price;
			this.aceptastelaoferta=true;
				if(tipomoneda==0){
					// The deduction goes through the controller for that currency.
					this.moneycontroller.restacoins(price, false);
				}else{
					this.goldcontroller.restacoins(price, false);
				}
			
			if(isoferta){
				// An upgrade-level offer sets the saved power, stability, capacity and zoom levels
				// of the offered weapon to the offer's level.
				if(LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow] > 0){
					
					string k = "status_weapon_"+LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow]+"_power";
					string w = "status_weapon_"+LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow]+"_stability";
					string x = "status_weapon_"+LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow]+"_capacity";
					string y = "status_weapon_"+LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow]+"_zoom";
					
					SaveLoadData.saveInt(k,LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow],true);
					SaveLoadData.saveInt(w,LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow],true);
					SaveLoadData.saveInt(x,LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow],true);
					SaveLoadData.saveInt(y,LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow],true);

				}

				//offer pack nueva arma
				
				string iap_purchased = "";
				// If the store was opened from this offer and something was bought there, that
				// purchase is logged with the offer.
				if(DeadHunter.openIAPforOffer && DeadHunter.lastIAPPurchased != string.Empty)iap_purchased = DeadHunter.lastIAPPurchased;
				Metricas.flurry_logOfertaOneTime(Weapon.arma_name[ID_WEAPON],LoadOneTimeOffer.OneTime_porcentage_ofertado[LoadOneTimeOffer.offerToShow] + "","OfertaComprada",iap_purchased);
				if(DeadHunter.sendGA){
					string tienda_nombre_arma =  Weapon.arma_name[ID_WEAPON]+"_"+
						LoadOneTimeOffer.OneTime_porcentage_ofertado[LoadOneTimeOffer.offerToShow]+"";
					GameAnalyticsSDK.GA_Design.NewEvent("OfertaOneTime:"+Weapon.arma_name[ID_WEAPON]+":Comprada:"+tienda_nombre_arma);
				}
			}
			
			
			// The effect spawns at the weapon point, unless a consumable purchase moves it to the
			// consumable point.
			Vector3 instancia_fireexplosion_pos = fireexplosion_weaponpoint.position;
			// A primary purchase unlocks the weapon and also makes it the equipped primary and the
			// selected weapon.
			if(isselectprimary ==1){
				Weapon.id_arma_primaria = ID_WEAPON;
				SaveLoadData.saveInt("id_arma_primaria",ID_WEAPON,false);
				SaveLoadData.saveInt("id_arma_selected",ID_WEAPON,false);
				
				Weapon.id_arma_selected = ID_WEAPON;
				
				unlocked = 1;
				SaveLoadData.saveInt("weapon_"+this.ID_WEAPON+"_unlocked",unlocked,false);
				
			}else if(isselectprimary==0){
				Weapon.id_arma_secundaria = ID_WEAPON;
				SaveLoadData.saveInt("id_arma_secundaria",ID_WEAPON,false);
				SaveLoadData.saveInt("id_arma_selected",ID_WEAPON,false);
				
				unlocked = 1;
				SaveLoadData.saveInt("weapon_"+this.ID_WEAPON+"_unlocked",unlocked,false);
				
			}else if(isselectprimary==2){

				//comprar un pack de consumibles de X items
				int actual_consumibles = SaveLoadData.loadInt(Weapon.arma_prefab_name[ID_WEAPON],0);
				//a todos los items se le suma el shop_pack_consumibles_count
				if(ID_WEAPON != 14){
					// Adds one pack to the saved count, which is keyed by prefab name: 20 items
					// for id 14, otherwise shop_pack_consumibles_count.
					actual_consumibles+=DeadHunter.shop_pack_consumibles_count;
				}else{
					actual_consumibles+=20;	
				}

				SaveLoadData.saveInt(Weapon.arma_prefab_name[ID_WEAPON],actual_consumibles,false);
				instancia_fireexplosion_pos = fireexplosion_consumiblepoint.position;
			}
			
			// Buying id 5 also adds a pack to the saved "missiles" count.
			if(ID_WEAPON==5){
				//comprar un pack de consumibles de X items
				int actual_consumibles = SaveLoadData.loadInt("missiles",0);
				actual_consumibles+=DeadHunter.shop_pack_consumibles_count;
				SaveLoadData.saveInt("missiles",actual_consumibles,false);
			}

			// Fire explosion effect at the chosen point.
			GameObject fire = GameObject.Instantiate(Resources.Load("Prefabs/fireExplosionFX"),instancia_fireexplosion_pos,Quaternion.identity) as GameObject;
			
			
			//update texts
			update_weapon_texts();
			
			
				if(DeadHunter.REGISTRY_METRICAS_LOCALLY){
					Metricas.add_compra_arma_to_file(Weapon.arma_name[ID_WEAPON],price); //metricas locales
				}
				Metricas.flurry_logCompraArma(Weapon.arma_name[ID_WEAPON], Weapon.is_primary[ID_WEAPON]);
				
				
				if(DeadHunter.sendGA)
				{
					string tienda_nombre_arma =  Weapon.arma_name[ID_WEAPON] ;
						GameAnalyticsSDK.GA_Design.NewEvent("CompraArma:"+tienda_nombre_arma);
					
					string last_level_played = LoadMission.last_map_played + 
						"" + 
						LoadMission.last_type_mission_played +
						"" +
						LoadMission.last_number_mission_played;
					
					string actualsession = PlayerPrefs.GetInt("sesiones").ToString();
					
					GameAnalyticsSDK.GA_Design.NewEvent("CompraArma:ByDay:"+DeadHunter.actualday+":"+tienda_nombre_arma);
					GameAnalyticsSDK.GA_Design.NewEvent("CompraArma:BySession:"+actualsession+":"+tienda_nombre_arma);
					GameAnalyticsSDK.GA_Design.NewEvent("CompraArma:ByLastMissionPlayed:"+tienda_nombre_arma+":"+last_level_played);
				}
				
				// The offer is used up, and the next update_weapon_texts will not restore it
				// because aceptastelaoferta is now set.
				if(this.isoferta){isoferta= false;}

				if(DeadHunter.ALLOW_LOGGER)ScreenCapture.logger_add_line("HAS COMPRADO EL ARMA "+Weapon.arma_name[ID_WEAPON]);
			
		}else{
				Debug.Log("no tienes dinero para comprar este articulo");
			
			// Gold shortage opens the store on type 2. Any other currency opens type 1.
			if(tipomoneda==1){
				open_IAP(2);
			}else{
				open_IAP(1);
			}
		}
	}

	/// <summary>
	/// Redraws the whole panel for ID_WEAPON: buttons by owned or equipped state, price and offer
	/// block, currency icons, stat rows or consumable details, region label and the id 26 progress
	/// note. The order matters, because isoferta is recomputed here before it is used for the
	/// currency and stats.
	/// </summary>
	private void update_weapon_texts(){
		
		// Lets the conditional text component switch its content for this weapon.
		texto_change.UpdateText(ID_WEAPON);
		
		int unlocked = SaveLoadData.loadInt("weapon_"+this.ID_WEAPON+"_unlocked",0);
		// Weapons and consumables use different buttons and price labels. Consumables have no
		// owned state.
		if(Weapon.is_primary[ID_WEAPON]!=2){
			if(unlocked==1){
				// An unlocked weapon in either equipped slot shows the "selected" marker. Any
				// other unlocked one shows the Select button.
				if(this.ID_WEAPON==Weapon.id_arma_primaria || this.ID_WEAPON==Weapon.id_arma_secundaria){
					estuseleccion.SetActive(true);
					btn_seleccionar.SetActive(false);
					btn_comprar.SetActive(false);
				}else{
					estuseleccion.SetActive(false);
					btn_seleccionar.SetActive(true);
					btn_comprar.SetActive(false);
				}
			}else{
				estuseleccion.SetActive(false);
				btn_seleccionar.SetActive(false);
				btn_comprar.SetActive(true);
			}
			
			buy_btn_text.text = LoadLanguage.gettext("COMPRAR");
			buy_btn_text.Commit();
			
			// Reset on every call, so moving away from the offered weapon drops the offer state.
			isoferta=false;
			if(LoadOneTimeOffer.OffersLoaded && LoadOneTimeOffer.offerToShow>=0 && !aceptastelaoferta){
				if(this.ID_WEAPON==LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow]){
					isoferta=true;
					ofertalanzada=true;
				}
			}
			
			// Once accepted (after any purchase), the offer no longer applies: list price shown and charged.
			if(!isoferta || aceptastelaoferta){
				oneTimesaleOBJ.SetActive(false);
			
				// The list price is shown when no offer applies.
				weapon_money.text = Weapon.price[ID_WEAPON] + "";
				weapon_money.Commit();
			}else if(isoferta){
				//hay que mostrar los datos de esta oferta con descuento y todo eso
				oneTimesaleOBJ.SetActive(true);
				int labelpercentage = LoadOneTimeOffer.OneTime_porcentage_ofertado[LoadOneTimeOffer.offerToShow];
				
				// Offer in its own currency: the old price is hidden and the offer table supplies
				// a fixed final price.
				if(LoadOneTimeOffer.OneTime_monedapropia[LoadOneTimeOffer.offerToShow]==1){
					// si es moneda propia booooo chuza (el id es de moneda nada a mostrar)
					ObjectoPrecioAntiguo.SetActive(false);
					preciofinalconoferta = LoadOneTimeOffer.OneTime_precioofertapropia[LoadOneTimeOffer.offerToShow];
					
				}else{
					//si no es moneda jugador precio antiguo de la mosca le mostramos descuento y precio final
					ObjectoPrecioAntiguo.SetActive(true);
					// Discounted offer: the list price stays visible and the final price is
					// rounded up. For example, 999 at 25% gives CeilToInt(749.25), which is 750.
					weapon_money_before_sale.text = Weapon.price[ID_WEAPON] + "";
					
					// precio final
					preciofinalconoferta = Mathf.CeilToInt(Weapon.price[ID_WEAPON] * (100 - labelpercentage) * 0.01f);
					weapon_money_before_sale.Commit();
				}
				
				
				// The final offer price replaces the normal price label.
				weapon_money.text = preciofinalconoferta + "";
				weapon_money.Commit();
				
				porcentaje_descuento_text.text = labelpercentage + "%";
				porcentaje_descuento_text.Commit();
				
				// The upgrade level in the offer is shown plus one.
				upgrade_level_text.text = LoadLanguage.gettext("WEAPON")+"+"+LoadLanguage.gettext("FREE UPGRADE LEVEL") +" "+(LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow]+1);
				upgrade_level_text.Commit();
				
			}

		}else{
		
			// Consumables always show only the Buy button.
			estuseleccion.SetActive(false);
			btn_seleccionar.SetActive(false);
			btn_comprar.SetActive(true);
			
			Debug.Log("tipo 2");
			
			// The pack label uses 20 for id 14 and the shared pack size otherwise.
			if(ID_WEAPON != 14){
				buy_btn_text2.text = LoadLanguage.gettext("COMPRAR") + " " + DeadHunter.shop_pack_consumibles_count + " " + LoadLanguage.gettext("ITEMS");
			}else{
				buy_btn_text2.text = LoadLanguage.gettext("COMPRAR") + " " + 20 + " " + LoadLanguage.gettext("ITEMS");
			}
			buy_btn_text2.Commit();

			weapon_money2.text = Weapon.price[ID_WEAPON]+"";
			weapon_money2.Commit();
			
			weapon_description2.text = Weapon.arma_name[ID_WEAPON]+"";
			weapon_description2.Commit();
			
		}
		weapon_name.text = Weapon.arma_name[ID_WEAPON]+"";
		weapon_name.Commit();
		
		weapon_description.text = LoadLanguage.gettext(Weapon.weapon_description[ID_WEAPON]) + "";
		weapon_description.Commit();
		
		// Same currency rule as in purchase_weapon_2, so the icon always matches the wallet that
		// will be charged.
		int tipomoneda=0;
		if(!isoferta){
			tipomoneda = Weapon.ismoneyorgold[ID_WEAPON];
		}else{
			if(LoadOneTimeOffer.OneTime_monedapropia[LoadOneTimeOffer.offerToShow]==1){
				tipomoneda = LoadOneTimeOffer.OneTime_tipoMoneyOrGold[LoadOneTimeOffer.offerToShow];
			}else{
				tipomoneda = Weapon.ismoneyorgold[ID_WEAPON];
			}
		}
		
		// Currency 0 shows the money icon with gradient 0, 1 shows the gold icon with gradient 2,
		// and 2 shows no icon with gradient 5, on both price labels.
		if(tipomoneda==0){
			btn_money_icon.SetActive(true);
			btn_gold_icon.SetActive(false);

			weapon_money.textureGradient = 0;
			
			btn_money_icon2.SetActive(true);
			btn_gold_icon2.SetActive(false);
			
			weapon_money2.textureGradient = 0;
		}else if(tipomoneda==1){
			btn_money_icon.SetActive(false);
			btn_gold_icon.SetActive(true);

			weapon_money.textureGradient = 2;
			
			btn_money_icon2.SetActive(false);
			btn_gold_icon2.SetActive(true);
			
			weapon_money2.textureGradient = 2;
		}else if(tipomoneda==2){
			btn_money_icon.SetActive(false);
			btn_gold_icon.SetActive(false);

			weapon_money.textureGradient = 5;
			
			btn_money_icon2.SetActive(false);
			btn_gold_icon2.SetActive(false);
			
			weapon_money2.textureGradient = 5;
		}
		
		// Fills Weapon.shop_actual_* for this weapon. The stat rows below read them, so this must
		// run first.
		Weapon.update_parameters_shop(ID_WEAPON);
		
		// An offer with an upgrade level overwrites those values with the upgraded ones, so the
		// preview shows the stats as offered.
		if(isoferta && LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow] > 0){
			Weapon.update_parameters_shop_for_offerts(LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow],
				LoadOneTimeOffer.OneTime_arma_nivel_Upgrade[LoadOneTimeOffer.offerToShow]);
		}
		
		//se cambiarían estos textos por cada textmesh usado y que se cambia en funcion del que esta activo, swipe esta en la descripcion larga, sino en la descripcion predeterminada
		
		if(ui_container_weapon_descrp.activeSelf){
			// Stat rows fill only while the weapon panel is active. Their values are committed
			// after the lock check further down.
			power_value.text = Weapon.shop_actual_power+"";
			
			power_min.text = ""+Weapon.damageShoot[ID_WEAPON]+"";
			power_min.Commit();
			
			power_max.text = ""+Weapon.damageShoot_max[ID_WEAPON]+"";
			power_max.Commit();
			
			//zoom inverso! maximo zoom es equivalente a minimo valor de variable (al reves)
			zoom_value.text = Mathf.Round( (10*( DeadHunter.zoom_max_value - Weapon.shop_actual_zoom) ) * 0.5f) * 0.1f +"x";
			
			// Zoom is shown reversed from the maximum: Round(10*(max-zoom)*0.5)*0.1. For example,
			// a max of 5 and a zoom of 2 give Round(15)*0.1, which is "1.5x".
			zoom_min.text = ""+Mathf.Round( (10*( DeadHunter.zoom_max_value - Weapon.zoom_min[ID_WEAPON]) ) * 0.5f) * 0.1f +"x";
			zoom_min.Commit();
			
			zoom_max.text = ""+Mathf.Round( (10*( DeadHunter.zoom_max_value - Weapon.zoom_max[ID_WEAPON]) ) * 0.5f) * 0.1f +"x";
			
			zoom_max.Commit();
			
			//estabilidad inversa (maxima estabilidad es igual a minimo valor)
			int valor = Mathf.CeilToInt( (100*(Weapon.shop_actual_stability / DeadHunter.stability_max_value)) );
			
			// Stability is shown as 100 minus the ceiling of its share of the maximum. For
			// example, 0.3 of 1 gives 30, shown as "70%".
			stability_value.text = (100-valor)+"%";
			
			int valor2 = Mathf.CeilToInt( (100*(Weapon.stability_amplitude[ID_WEAPON].x / DeadHunter.stability_max_value)) );
			
			
			stability_min.text = ""+(100-valor2)+"%";
			stability_min.Commit();
			
			int valor3 = Mathf.CeilToInt( (100*(Weapon.stability_amplitude_max[ID_WEAPON].x / DeadHunter.stability_max_value)) );
			stability_max.text = ""+(100-valor3)+"%";
			
			stability_max.Commit();
			
			
			capacity_value.text = Weapon.shop_actual_capacity+"";
			capacity_min.text = ""+Weapon.bullets_max[ID_WEAPON]+"";
			capacity_min.Commit();
			
			capacity_max.text = ""+Weapon.bullets_max_max[ID_WEAPON];
			capacity_max.Commit();
			
			
			infrared_value.text = Weapon.time_infrared_min[ID_WEAPON] +"s";
			infrared_value.Commit();
			
			infrared_max.text = ""+Weapon.time_infrared_max[ID_WEAPON] +"s";
			infrared_max.Commit();
			
			
			//velocidad fuego es inverso
			if(Weapon.tipo_recarga[ID_WEAPON]==1){
				// Reload type 1 multiplies the per-round time by capacity. For example, 0.5 with 6
				// rounds gives 3.
				reload_time_value.text = ""+ (Weapon.time_next_recarga[ID_WEAPON] * Weapon.shop_actual_capacity) +"";
			}else{
				reload_time_value.text = ""+Weapon.time_next_recarga[ID_WEAPON] +"";
			}
			
			reload_time_value.Commit();
			
			fire_rate_value.text = ""+Weapon.time_next_fire[ID_WEAPON]+"";
			fire_rate_value.Commit();
			
			// Critical hit rate is shown as a rounded-up percentage. For example, 0.125 gives 13.
			criticalhitrate_value.text = ""+Mathf.CeilToInt(Weapon.criticalhit_rate[ID_WEAPON]*100f)  +"";
			criticalhitrate_value.Commit();

			// A locked weapon with no active offer shows "-" instead of its current stat values.
			// An offer keeps them visible as a preview.
			if(Weapon.is_primary[ID_WEAPON]!=2){
				if(unlocked==0 && !isoferta){
					power_value.text="-";
					zoom_value.text="-";
					stability_value.text="-";
					capacity_value.text="-";
				}
			}
			// These four labels are committed only here, so the "-" replacement above is what gets
			// drawn.
			zoom_value.Commit();
			stability_value.Commit();
			capacity_value.Commit();
			power_value.Commit();
		}else{
			
			// mostrar descripcion breve en la otra escena (la de consumibles);
			// poner unidades de consumibles disponibles
			consumibles_actual_value.text = "" + SaveLoadData.loadInt(Weapon.arma_prefab_name[ID_WEAPON],0);
			// The owned count is read from the same prefab-name key that purchases add to.
			consumibles_actual_value.Commit();
			
			//description de consumible
			consumibles_description.text = LoadLanguage.gettext(Weapon.arma_prefab_name[ID_WEAPON]+"description");
			consumibles_description.Commit();
			
			
			//imagen mostrar
			consumible_icon_spankys.SetActive(false);
			consumible_icon_bullets.SetActive(false);
			consumible_icon_missiles.SetActive(false);
			consumible_icon_radar.SetActive(false);
			
			// Only ids 12, 13, 14 and 16 have an icon. Any other consumable shows none.
			switch(ID_WEAPON){
				case 12:
					//spankys
					consumible_icon_spankys.SetActive(true);
					break;
				case 13:
					//balas secundaria
					consumible_icon_bullets.SetActive(true);
					break;
				case 14:
					//misiles
					consumible_icon_missiles.SetActive(true);
					break;
				case 16:
					//radar
					consumible_icon_radar.SetActive(true);
					break;
			}
			
			// Consumables stop here and skip the region label and the id 26 note.
			return;
		}
		
		// A region value of "0" hides the region label.
		if(Weapon.region_asociada[ID_WEAPON] != "0"){
			weapon_region_asociada_text.text = Weapon.region_asociada[ID_WEAPON] +"";
			weapon_region_asociada_text.Commit();
			
			weapon_region_asociada_obj.SetActive(true);
		}else{
			//region asociada a ninguna zona en concreto
			weapon_region_asociada_obj.SetActive(false);
		}
		
		
		//si aun no se ha desbloqueado la zona de larana no puede comprarla
		
		if(ID_WEAPON==26 && !PlayerPrefs.HasKey("nIAP")){
			// The progress note for id 26 shows only while the "nIAP" key is missing and
			// MODE_EXTREMEv2 is off.
			if(!DeadHunter.MODE_EXTREMEv2){
				getfreeoncomplete_obj.SetActive(true);
				// Each of the five saved day counters is capped at 4 before summing. For example,
				// 4, 4, 2, 0 and 0 show "(10/18)".
				int superday1 = Mathf.Min(4, SaveLoadData.loadInt("last_zombie_day_unblocked_1",0) );
				int superday2 = Mathf.Min(4, SaveLoadData.loadInt("last_zombie_day_unblocked_2",0) );
				int superday3 = Mathf.Min(4, SaveLoadData.loadInt("last_zombie_day_unblocked_3",0) );
				int superday4 = Mathf.Min(4, SaveLoadData.loadInt("last_zombie_day_unblocked_4",0) );
				int superday5 = Mathf.Min(4, SaveLoadData.loadInt("last_zombie_day_unblocked_5",0) );
				int sumsuperzombies = superday1 + superday2 + superday3 + superday4 + superday5;
				getfreeoncomplete_t.text = LoadLanguage.gettext("GET FREE WHEN COMPLETE ALL SUPERZOMBIES") + " ("+sumsuperzombies+"/18)";
				getfreeoncomplete_t.Commit();
			}else{
				getfreeoncomplete_obj.SetActive(false);
			}
		}else{
			getfreeoncomplete_obj.SetActive(false);
		}

	}
	
	/// <summary>
	/// Destroys every instantiated menu model and starts fresh lists. The idpos lists are kept, so
	/// the next select_* rebuilds models from position 0.
	/// </summary>
	private void destroyArmas(){
		
		foreach(GameObject ARMA in weapons_primary_loaded){
			Destroy(ARMA);
		}
		
		foreach(GameObject ARMA in weapons_secundary_loaded){
			Destroy(ARMA);
		}
		
		foreach(GameObject ARMA in weapons_consumibles_loaded){
			Destroy(ARMA);
		}
		
		// New empty lists are needed because select_* relies on model index 0 being created on
		// entry.
		weapons_primary_loaded = new List<GameObject>();
		weapons_secundary_loaded = new List<GameObject>();
		weapons_consumibles_loaded = new List<GameObject>();
	}
	
	/// <summary>
	/// Opens the store prefab on the given currency tab, 1 for money and 2 for gold.
	/// </summary>
	private void open_IAP(int tipomoneda){
		GameObject store = GameObject.Instantiate(ui_iap_prefab) as GameObject;
		DHStorekit dhstoreScript = store.GetComponent<DHStorekit>();
		// Nothing is preloaded if the prefab has no DHStorekit.
		if(dhstoreScript){
			dhstoreScript.pre_load_store(tipomoneda,null);


			// During an offer, the last store purchase is cleared and the store is marked as
			// opened for the offer, so purchase_weapon_2 can tell whether the offer was paid for
			// through the store.
			if(isoferta){
				DeadHunter.lastIAPPurchased = "";
				DeadHunter.openIAPforOffer = true;
			}
		}
		if(DeadHunter.ALLOW_LOGGER)ScreenCapture.logger_add_line("NO TIENES MONEDA TIPO "+tipomoneda+" PARA COMPRAR EL ARMA "+Weapon.arma_name[ID_WEAPON]);
	}
	
	/// <summary>
	/// Sends an analytics event when the player declines the offer after seeing it, and only when
	/// GA sending is on.
	/// </summary>
	public void rechazarofertatrasverla(){
		if(DeadHunter.sendGA){
			//ruta: ArmaNombre:TipoCompraMiniIAPOMIniPack:CantidadMoneyAPrecio
			string tienda_nombre_arma = Weapon.arma_name[ID_WEAPON];
			GameAnalyticsSDK.GA_Design.NewEvent("OfertaOneTime:"+Weapon.arma_name[ID_WEAPON]+":RechazadaDespuesVerOferta:"+tienda_nombre_arma);
		}
	}
	
	/// <summary>
	/// Back button: from the category picker it loads the "main" scene, and from a category it
	/// returns to the picker.
	/// </summary>
	public void atras(){
	
		if(ui_select_category.activeSelf){
			Application.LoadLevel("main");
		}else{
			// An offer that was shown but not accepted brings up the last-question prefab instead
			// of leaving the category.
			if(ofertalanzada && !aceptastelaoferta){
				GameObject notif = GameObject.Instantiate(Resources.Load("Prefabs/ui_ontimeoffer_lastquestion")) as GameObject;
			}else{
			
				isoferta=false;
				DeadHunter.openIAPforOffer=false;
				
				// Leaving clears the offer flags, destroys the models and restores the category
				// picker.
				destroyArmas();
				ui_select_category.SetActive(true);
				ui_weapon_description.SetActive(false);
				ui_container_weapon_descrp.SetActive(false);
				ui_container_consumibles_descrp.SetActive(false);
				
				ui_bg_metal.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// Opens the store on pack tab 3, reusing the object named "uiIAPurchases" if one exists.
	/// </summary>
	private void open_purchasepacks(){
		//	comprar packs de oferta
		GameObject store = GameObject.Find("uiIAPurchases");
		// The new instance gets that exact name so the Find call above reuses it next time.
		if(!store){
			store = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			store.name = "uiIAPurchases";
		}
		
		DHStorekit dhstoreScript = store.GetComponent<DHStorekit>();
		if(dhstoreScript){
			dhstoreScript.pre_load_store(3,null);
		}
	}
}
