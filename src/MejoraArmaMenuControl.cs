using UnityEngine;
using System.Collections.Generic;
using System;
using GameAnalyticsSDK;

public class MejoraArmaMenuControl : MonoBehaviour
{
	public GameObject arma_primaria;
	public Transform arma_pos_ref;
	public Transform arma_pos_ref_canon;
    public Transform arma_pos_ref_mira;

    public iTween.EaseType default_ease;

    public tk2dTextMesh ui_weapon_name;

    
    public tk2dTextMesh ui_power_value;
    public tk2dTextMesh ui_maxzoom_value;
    public tk2dTextMesh ui_stability_value;
	public tk2dTextMesh ui_capacity_value;
    public tk2dTextMesh ui_infrared_value;

    public tk2dTextMesh ui_max_power_value;
    public tk2dTextMesh ui_max_capacity_value;
    public tk2dTextMesh ui_max_stability_value;
    public tk2dTextMesh ui_max_zoom_value;
    
    public tk2dTextMesh ui_upgrade_power_text;
    public tk2dTextMesh ui_upgrade_capacity_text;
    public tk2dTextMesh ui_upgrade_stability_text;
    public tk2dTextMesh ui_upgrade_zoom_text;


	public ProgressBar ui_bar_power;
	public ProgressBar ui_bar_capacity;
	public ProgressBar ui_bar_stability;
	public ProgressBar ui_bar_zoom;


	public tk2dTextMesh bt_upgrade_power;
	public tk2dTextMesh bt_upgrade_stability;
	public tk2dTextMesh bt_upgrade_zoom;
	public tk2dTextMesh bt_upgrade_capacity;

	public GameObject ui_power;
	public GameObject ui_capacity;
	public GameObject ui_stability;
	public GameObject ui_zoom;
	public GameObject ui_wait_power;
	public GameObject ui_wait_capacity;
	public GameObject ui_wait_stability;
	public GameObject ui_wait_zoom;

    private int status_upgrade_power = 0;
	private int status_upgrade_stability = 0;
	private int status_upgrade_zoom = 0;
	private int status_upgrade_capacity = 0;

	public moneycontrol moneycontroller;
	public GameObject uiuppermenu_prefab;

	private CheckUpgradeWeapons checkupgradeweapons;

	public GameObject ui_wait;
	public tk2dTextMesh waittimetext;
	public tk2dTextMesh upgradegoldnowtext;

	public tk2dTextMesh txttime_power, txttime_capacity , txttime_stability, txttime_zoom;
	public tk2dTextMesh txtcountergold_power, txtcountergold_capacity , txtcountergold_stability, txtcountergold_zoom;

    public changeTextconditional texto_change;

    public GameObject ui_iap_prefab;
	void Awake ()
	{
		if(!Metricas.estadisticas_fileloaded)
		{
			Metricas.estadisticas_load_from_file();
		}
		LoadLanguage.check_language ();

		DeadHunter.is_ui_window_opened = false;
	}

    float xDeg = 9f;
    float yDeg = 223f;

    
    private static Dictionary<string, int> vc = new Dictionary<string, int>
    {
        {"OneHandMachineGun", 1},
        {"Magnum", 2},
#if CW_UITest
        {"mira", 7},
#else
        {"desert_eagle", 7},
#endif  

#if CW_UITest
        {"wuzi", 8},
#else
        {"mp5", 8},
#endif

		{"ak74", 9},
    };

	void Start ()
	{
		checkupgradeweapons = FindObjectOfType< CheckUpgradeWeapons > ();
		DeadHunter.ultima_pantalla_visitada = "ImproveWeapon Screen";
        DeadHunter.hasupdateeweapon = true;

		GameObject uiuppermenu_ = GameObject.Find("UIUpperMenu");
		if (!uiuppermenu_){
			Instantiate(uiuppermenu_prefab);
		}
		
		if (!moneycontroller)
		{
			moneycontroller = FindObjectOfType<moneycontrol>();
		}



		if (!Weapon.weapons_loaded || Weapon.id_arma_selected==-1){
			Weapon.Load_armas();
			Weapon.id_arma_selected = SaveLoadData.loadInt("id_arma_selected",1);

		} 

		int arma_h = SaveLoadData.loadInt("weapon_"+Weapon.id_arma_selected+"_unlocked", 0);
		if(arma_h == 0){
			Weapon.id_arma_selected = Weapon.id_arma_primaria;

		}

        Debug.Log("arma cargada:"+ Weapon.id_arma_selected +"  -  "+Weapon.arma_name[Weapon.id_arma_selected]);

        string path_arma_menu = "Prefabs/"+Weapon.arma_prefab_name[Weapon.id_arma_selected]+"_menu";

        
        arma_primaria = Instantiate(Resources.Load(path_arma_menu), arma_pos_ref.position, Quaternion.Euler(new Vector3(xDeg,yDeg,16))) as GameObject; 
        iTween.MoveTo(arma_primaria, iTween.Hash("x", arma_pos_ref.position.x,"time", 1, "delay", 0.1f, "easetype", default_ease));

        
        update_show_hide_buttons();

        updateWeaponTexts();

		check_tutorial();
        if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("MENU MEJORAR ARMA"); }
	}

    void check_tutorial()
    {
        if (SaveLoadData.exist("show_improve_tutorial"))
        {
            GameObject go_tutorial = Instantiate(Resources.Load("Prefabs/MODE_TUTORIAL")) as GameObject;
            go_tutorial.name = "MODE_TUTORIAL";
            ModeTutorial mt_script = go_tutorial.GetComponent<ModeTutorial>();
            if (mt_script)
            {
                SaveLoadData.deleteKey("show_improve_tutorial", false);
                mt_script.ActivarTutorialImprove();
            }
        }
    }

	void Update()
	{}
	
    public void show_firstweapon()
    {
        iTween.MoveTo(arma_primaria, iTween.Hash("x", arma_pos_ref.position.x,"time", 1, "delay", 0.1f, "easetype", default_ease));
        updateWeaponTexts();
    }
	 public void updateWeaponTexts()
    {
		ui_weapon_name.text = Weapon.arma_name[Weapon.id_arma_selected]+string.Empty;
		ui_weapon_name.Commit();		
		
		
        Weapon.update_parameters_selected();

        texto_change.UpdateText();
	
		//coste
		bt_upgrade_power.text = Weapon.mejora_power_selected(Weapon.selected_status_upgrade_power) + string.Empty;
		bt_upgrade_power.Commit();


		bt_upgrade_stability.text = Weapon.mejora_stability_selected(Weapon.selected_status_upgrade_stability) + string.Empty;
		bt_upgrade_stability.Commit();

		bt_upgrade_zoom.text = Weapon.mejora_zoom_selected(Weapon.selected_status_upgrade_zoom) + string.Empty;
		bt_upgrade_zoom.Commit();

		bt_upgrade_capacity.text = Weapon.mejora_capacity_selected(Weapon.selected_status_upgrade_capacity) + string.Empty;
		bt_upgrade_capacity.Commit();

		if(Weapon.selected_status_upgrade_power >= DeadHunter.num_max_status){ 
			bt_upgrade_power.transform.parent.gameObject.SetActive(false);
		}

		if(Weapon.selected_status_upgrade_stability >= DeadHunter.num_max_status){ 
			bt_upgrade_stability.transform.parent.gameObject.SetActive(false);
		}

		if(Weapon.selected_status_upgrade_zoom >= DeadHunter.num_max_status){
			bt_upgrade_zoom.transform.parent.gameObject.SetActive(false);
		}

		if(Weapon.selected_status_upgrade_capacity >= DeadHunter.num_max_status){ 
			bt_upgrade_capacity.transform.parent.gameObject.SetActive(false);
		}



		ui_power_value.text = Weapon.selected_actual_power + string.Empty;
		ui_power_value.Commit();		
		 
		ui_bar_power.updateBar(Weapon.selected_status_upgrade_power);

		if(Weapon.id_arma_selected == Weapon.id_arma_secundaria && LoadMission.mission_type != 3){
			ui_bar_power.updateBarYellow(0);
		}else{
			ui_bar_power.updateBarYellow(Weapon.status_power_needed());	
		}
		 

        ui_max_power_value.text = string.Empty + Weapon.damageShoot_max[Weapon.id_arma_selected] + string.Empty;
        ui_max_power_value.Commit();

        float zoom_ui_selected = (DeadHunter.zoom_max_value - Weapon.selected_actual_zoom) * 0.5f;
        ui_maxzoom_value.text = zoom_ui_selected.ToString("n1")+"x";
        ui_maxzoom_value.Commit();


		ui_bar_zoom.updateBar(Weapon.selected_status_upgrade_zoom);
		if(LoadMission.mission_recomended_zoom != 0){

			if(Weapon.id_arma_selected == Weapon.id_arma_secundaria && LoadMission.mission_type != 3){
				ui_bar_zoom.updateBarYellow(0);
			}else{
				ui_bar_zoom.updateBarYellow(Weapon.status_zoom_needed());
			}
		}
            

        float zoom_weapon_max = (DeadHunter.zoom_max_value - Weapon.zoom_max[Weapon.id_arma_selected]) * 0.5f;
        ui_max_zoom_value.text = string.Empty + zoom_weapon_max.ToString("n1")+"x";
        ui_max_zoom_value.Commit();

        ui_stability_value.text = (100 - Mathf.CeilToInt(( Weapon.selected_actual_stability / DeadHunter.stability_max_value ) *  100)) + "%";
        ui_stability_value.Commit();


		ui_bar_stability.updateBar(Weapon.selected_status_upgrade_stability);

		if(Weapon.id_arma_selected == Weapon.id_arma_secundaria && LoadMission.mission_type != 3){
			ui_bar_stability.updateBarYellow(0);
		}else{
			ui_bar_stability.updateBarYellow(Weapon.status_stability_needed());	
		}

        ui_max_stability_value.text = string.Empty + (100 - Mathf.CeilToInt(( Weapon.stability_amplitude_max[Weapon.id_arma_selected].x / DeadHunter.stability_max_value ) *  100)) + "%";
        ui_max_stability_value.Commit();

		ui_capacity_value.text = Weapon.selected_actual_capacity + string.Empty;
		ui_capacity_value.Commit();


		ui_bar_capacity.updateBar(Weapon.selected_status_upgrade_capacity);

		if(Weapon.id_arma_selected == Weapon.id_arma_secundaria && LoadMission.mission_type != 3){
			ui_bar_capacity.updateBarYellow(0);
		}else{
			ui_bar_capacity.updateBarYellow(Weapon.status_capacidad_needed());	
		}

        ui_max_capacity_value.text = string.Empty + Weapon.bullets_max_max[Weapon.id_arma_selected] + string.Empty;
        ui_max_capacity_value.Commit();

    }



    public void update_show_hide_buttons()
    {
		ui_wait_power.SetActive(false);
		ui_wait_capacity.SetActive(false);
		ui_wait_stability.SetActive(false);
		ui_wait_zoom.SetActive(false);

		ui_power.SetActive(true);
		ui_stability.SetActive(true);
		ui_zoom.SetActive(true);
		ui_capacity.SetActive(true);

		for (int i = 0; i < checkupgradeweapons.weapon_id.Count; i++){

			if (checkupgradeweapons.weapon_id[i] == Weapon.id_arma_selected){
				switch(checkupgradeweapons.weapon_mejora[i]){
					case "power":
					ui_wait_power.SetActive(true);
					ui_power.SetActive(false);

					txtcountergold_power.text = golds_now( checkupgradeweapons.weapon_future_status[i], "power") + string.Empty; 
					txtcountergold_power.Commit();		



					break;
					case "stability":
					ui_wait_stability.SetActive(true);
					ui_stability.SetActive(false);

					txtcountergold_stability.text = golds_now( checkupgradeweapons.weapon_future_status[i], "stability") + string.Empty; 
					txtcountergold_stability.Commit();		


					break;
					case "zoom":
					ui_wait_zoom.SetActive(true);
					ui_zoom.SetActive(false);

					txtcountergold_zoom.text = golds_now( checkupgradeweapons.weapon_future_status[i], "zoom") + string.Empty; 
					txtcountergold_zoom.Commit();		


					break;
					case "capacity":
					ui_wait_capacity.SetActive(true);
					ui_capacity.SetActive(false);

					txtcountergold_capacity.text = golds_now( checkupgradeweapons.weapon_future_status[i], "capacity") + string.Empty; 
					txtcountergold_capacity.Commit();		


					break;

				}
			}
		}
    }

	void add_future_update(int futurestatus,string mejora)
	{
		int gettime = (int)ConvertTime.convert_seconds(System.DateTime.Now);
		int timefuture = upgrade_time(futurestatus);

		int timestampfuture = gettime + timefuture;

		Debug.Log("future_weapon_"+Weapon.id_arma_selected+"_"+mejora+"_timestamp"+timestampfuture);
		SaveLoadData.saveInt("future_weapon_"+Weapon.id_arma_selected+"_"+mejora+"_timestamp", timestampfuture , false);
		SaveLoadData.saveInt("future_weapon_"+Weapon.id_arma_selected+"_"+mejora+"_futurestatus", futurestatus , false);


		checkupgradeweapons.updateCheckings();
		update_show_hide_buttons();
        updateWeaponTexts();


		// PONEMOS LAS NOTIFICACIONES //
		int time = upgrade_time(futurestatus);

		string wname = Weapon.arma_name[Weapon.id_arma_selected];
		string idnotif = wname+""+mejora;
		
		if(!DeadHunter.notif_id.Contains(idnotif)){

			int notif_time = time+(int)Time.realtimeSinceStartup;

			DeadHunter.notif_upgrade_weapon.Add(notif_time);
			DeadHunter.notif_upgrade_mejoraname.Add(LoadLanguage.gettext( mejora ) );
			DeadHunter.notif_upgrade_mejoraarmaname.Add(wname);
			DeadHunter.notif_id.Add(idnotif);
			

		}
		// : END PONEMOS LAS NOTIFICACIONES //







		Metricas.flurry_logMejoraArma(Weapon.arma_name[ Weapon.id_arma_selected], mejora , futurestatus.ToString());

		
		if(DeadHunter.sendGA)
		{
			string namesendga = Weapon.arma_name[Weapon.id_arma_selected]+"_"+mejora;
			GA_Design.NewEvent("MejoraArma:"+namesendga);
		}
		
	}
    private void upgrade_power(){
		string webar = "status_weapon_" + Weapon.id_arma_selected + "_power";

		int coste = Weapon.mejora_power_selected( Weapon.selected_status_upgrade_power );

		int actualmoney =  SaveLoadData.loadInt ("money");

        int actual_status = Weapon.selected_status_upgrade_power;
        print("actual_status:" + actual_status);
		if ( actualmoney >= coste  && actual_status < DeadHunter.num_max_status ){

			actualmoney -= coste;
			actual_status = Mathf.Min(DeadHunter.num_max_status, actual_status + 1);
			
			add_future_update(actual_status , "power");

			moneycontroller.restacoins (coste);

            if(DeadHunter.REGISTRY_METRICAS_LOCALLY)
            {
                Metricas.add_mejora_to_file(Weapon.arma_name[ Weapon.id_arma_selected] , "power" , actual_status, coste);
            }
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("MEJORAS POTENCIA DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + actual_status); }
		} else {
            open_IAP(1);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes dinero para comprar este articulo");
		}
	}
	void upgrade_power_now(){
		int golds =  SaveLoadData.loadInt ("gold");
        int next_status = Weapon.selected_status_upgrade_power;
        next_status = Mathf.Min(DeadHunter.num_max_status, next_status + 1);
        int coste = golds_now(next_status, "power");

		if (golds >= coste ){
			checkupgradeweapons.upgrade_now(Weapon.id_arma_selected, "power");
			goldcontrol gc = FindObjectOfType< goldcontrol >();
			gc.restacoins (coste);
			
			Metricas.flurry_logMejoraArmaNow(Weapon.arma_name[ Weapon.id_arma_selected] , "power" , next_status.ToString(), coste.ToString());
			
			if(DeadHunter.sendGA)
			{
				string namesendga = Weapon.arma_name[Weapon.id_arma_selected]+"_power";
				GA_Design.NewEvent("MejoraArmaConOro:"+namesendga);
			}
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("CONSUMES ORO PARA POTENCIA DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + next_status); }
		} else {
            open_IAP(2);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes gold");
		}
	}

	void upgrade_stability_now(){
		int golds =  SaveLoadData.loadInt ("gold");
        int next_status = Weapon.selected_status_upgrade_stability;
        next_status = Mathf.Min(DeadHunter.num_max_status, next_status + 1);
        int coste = golds_now(next_status, "stability");
		if (golds >= coste ){
			checkupgradeweapons.upgrade_now(Weapon.id_arma_selected, "stability");

			goldcontrol gc = FindObjectOfType< goldcontrol >();
			gc.restacoins (coste);
			Metricas.flurry_logMejoraArmaNow(Weapon.arma_name[ Weapon.id_arma_selected] , "stability" , next_status.ToString(), coste.ToString());
				
			if(DeadHunter.sendGA)
			{
				string namesendga = Weapon.arma_name[Weapon.id_arma_selected]+"_stability";
				GA_Design.NewEvent("MejoraArmaConOro:"+namesendga);
			}
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("CONSUMES ORO PARA ESTABILIDAD DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + next_status); }
		} else {
            open_IAP(2);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes gold");
		}
	}
	void upgrade_stability()
    {
		string webar = "status_weapon_" + Weapon.id_arma_selected + "_stability";

		int coste = Weapon.mejora_stability_selected( Weapon.selected_status_upgrade_stability );
		int actualmoney =  SaveLoadData.loadInt ("money");
        int actual_status = Weapon.selected_status_upgrade_stability;

        if ( actualmoney >= coste && actual_status < DeadHunter.num_max_status)
        {

            actualmoney -= coste;
            actual_status = Mathf.Min(DeadHunter.num_max_status, actual_status + 1);
            add_future_update(actual_status, "stability");
			moneycontroller.restacoins (coste);
			updateWeaponTexts();

			
			
            if (DeadHunter.REGISTRY_METRICAS_LOCALLY)
            {
                Metricas.add_mejora_to_file(Weapon.arma_name[Weapon.id_arma_selected], "stability", actual_status, coste);
            }
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("MEJORAS ESTABILIDAD DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + actual_status); }
        } else {
            open_IAP(1);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes dinero para comprar este articulo");
		}
	}

	void upgrade_zoom()
    {
		string webar = "status_weapon_" + Weapon.id_arma_selected + "_zoom";

		int coste = Weapon.mejora_zoom_selected( Weapon.selected_status_upgrade_zoom );
		int actualmoney =  SaveLoadData.loadInt ("money");
        int actual_status = Weapon.selected_status_upgrade_zoom;

        if ( actualmoney >= coste && actual_status < DeadHunter.num_max_status )
        {

            actualmoney -= coste;
            actual_status = Mathf.Min(DeadHunter.num_max_status, actual_status + 1);
			
			add_future_update(actual_status , "zoom");
			
			moneycontroller.restacoins (coste);
			updateWeaponTexts();
			

            if (DeadHunter.REGISTRY_METRICAS_LOCALLY)
            {
                Metricas.add_mejora_to_file(Weapon.arma_name[Weapon.id_arma_selected], "zoom", actual_status, coste);
            }
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("MEJORAS ZOOM DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + actual_status); }
        } else {
            open_IAP(1);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes dinero para comprar este articulo");
		}
	}
	void upgrade_zoom_now(){
		int golds =  SaveLoadData.loadInt ("gold");


        int next_status = Weapon.selected_status_upgrade_zoom;
        next_status = Mathf.Min(DeadHunter.num_max_status, next_status + 1); //seria la mejora siguiente

        int coste = golds_now(next_status, "zoom");
		if (golds >= coste ) {
			checkupgradeweapons.upgrade_now(Weapon.id_arma_selected, "zoom");
			
			goldcontrol gc = FindObjectOfType< goldcontrol >();
			gc.restacoins (coste);
			Metricas.flurry_logMejoraArmaNow(Weapon.arma_name[ Weapon.id_arma_selected] , "zoom" , next_status.ToString(), coste.ToString());
				
			if (DeadHunter.sendGA)
			{
				string namesendga = Weapon.arma_name[Weapon.id_arma_selected]+"_zoom";
				GA_Design.NewEvent("MejoraArmaConOro:"+namesendga);
			}
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("CONSUMES ORO PARA ZOOM DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + next_status); }
        } else {
            open_IAP(2);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes gold");
		}
	}
	void upgrade_capacity()
	{
		string webar = "status_weapon_"+Weapon.id_arma_selected+"_capacity";

		int coste = Weapon.mejora_capacity_selected( Weapon.selected_status_upgrade_capacity );
		int actualmoney =  SaveLoadData.loadInt ("money");
        int actual_status = Weapon.selected_status_upgrade_capacity;

        
        if ( actualmoney >= coste  && actual_status < DeadHunter.num_max_status)
        {

            actualmoney -= coste;
            actual_status = Mathf.Min(DeadHunter.num_max_status, actual_status + 1);
			
			add_future_update(actual_status, "capacity");
			moneycontroller.restacoins (coste);
			updateWeaponTexts();
			

            if (DeadHunter.REGISTRY_METRICAS_LOCALLY)
            {
                Metricas.add_mejora_to_file(Weapon.arma_name[Weapon.id_arma_selected], "capacity", actual_status, coste);
            }
            if (DeadHunter.ALLOW_LOGGER) {ScreenCapture.logger_add_line("MEJORAS CAPACIDAD DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + actual_status);}
        } else {
            open_IAP(1);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes dinero para comprar este articulo");
		}
			
	}
	void upgrade_capacity_now()
	{
		int golds =  SaveLoadData.loadInt ("gold");

        int next_status = Weapon.selected_status_upgrade_capacity;
        next_status = Mathf.Min(DeadHunter.num_max_status, next_status + 1);

        int coste = golds_now(next_status, "capacity");
		if (golds >= coste ){
			checkupgradeweapons.upgrade_now(Weapon.id_arma_selected, "capacity");

			goldcontrol gc = FindObjectOfType< goldcontrol >();
			gc.restacoins (coste);
			Metricas.flurry_logMejoraArmaNow(Weapon.arma_name[ Weapon.id_arma_selected] , "capacity" , next_status.ToString(), coste.ToString());

			if(DeadHunter.sendGA )
			{
				string namesendga = Weapon.arma_name[Weapon.id_arma_selected]+"_capacity";
				GA_Design.NewEvent("MejoraArmaConOro:"+namesendga);
			}
            if (DeadHunter.ALLOW_LOGGER) { ScreenCapture.logger_add_line("CONSUMES ORO PARA CAPACIDAD DEL ARMA " + Weapon.arma_name[Weapon.id_arma_selected] + " A NIVEL " + next_status); }
		} else {
            open_IAP(2);
			//ENSEÑAR PANTALLA DE COMPRAR MAS DINERO
			Debug.Log("no tienes gold");
		}
			
	}

	int upgrade_time(int thisstatus){
		switch(thisstatus){
			case 1: return Weapon.upgrade_times_1[Weapon.id_arma_selected];
			case 2: return Weapon.upgrade_times_2[Weapon.id_arma_selected];
			case 3: return Weapon.upgrade_times_3[Weapon.id_arma_selected];
			case 4: return Weapon.upgrade_times_4[Weapon.id_arma_selected];
			default: return 0;
		}
	}
	int golds_now(int thistatus, string mejoraname){

		long timeremain = checkupgradeweapons.timeRemain(Weapon.id_arma_selected, mejoraname);

		int gold1 = 0;
		int time1 = 0;

		switch(thistatus){
		case 1: gold1 = Weapon.upgrade_gold_1[Weapon.id_arma_selected]; time1 = Weapon.upgrade_times_1[Weapon.id_arma_selected]; break;
		case 2: gold1 = Weapon.upgrade_gold_2[Weapon.id_arma_selected]; time1 = Weapon.upgrade_times_2[Weapon.id_arma_selected]; break;
		case 3: gold1 = Weapon.upgrade_gold_3[Weapon.id_arma_selected]; time1 = Weapon.upgrade_times_3[Weapon.id_arma_selected]; break;
		case 4: gold1 = Weapon.upgrade_gold_4[Weapon.id_arma_selected]; time1 = Weapon.upgrade_times_4[Weapon.id_arma_selected]; break;
		default: gold1 = 0; break;
		}

		Debug.Log(mejoraname+" tiempototal:" + time1+"      Time Remain:"+timeremain);
		if (time1 == 0) time1 = 1;
		
		int numtimes_1 = Mathf.CeilToInt((float)timeremain*gold1/time1);
		
		int goldtopay1 = Mathf.Min(gold1,numtimes_1);
		Debug.Log(mejoraname+" orototal:" + gold1+"       Oro Recalculado:"+goldtopay1);
		return goldtopay1;
	}
	void update_goldnow_text(int golds)
	{
		upgradegoldnowtext.text = golds + string.Empty;
		upgradegoldnowtext.Commit();
	}



	void upgrade_now()
	{
		int golds =  SaveLoadData.loadInt ("gold");
		if (golds > 2)
		{
		}
		
	}

	void load_main_scene()
    {
		Application.LoadLevel("main");
	}

    void open_IAP(int tipomoneda)
    {
        GameObject obj = Instantiate(ui_iap_prefab) as GameObject;
        DHStorekit iap = obj.GetComponent<DHStorekit>();
        if (iap)
        {
            iap.pre_load_store(tipomoneda, null);
        }
    }
}
