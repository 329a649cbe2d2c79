/*
 * Runs a timed bonus round. Start sets the countdown from consecutive login days, fills the
 * labels, keeps the autofire firing and drops 20 boxes. startbonus then spawns a box every 0.25 s
 * and ticks the clock every second. addpremio adds prizes to per-round counters until the clock
 * runs out, which ends the autofire and shows the finish and prize panels. salir adds the counters
 * to the saved totals and returns to main.
 */
using UnityEngine;

public class MODEBONUS : MonoBehaviour {

	private  AutoFireCS myautofire;
	

	public tk2dTextMesh timecrono_text;
	public GameObject secretbox_template;

	private int TimeCrono=30;


	public tk2dTextMesh diaslogueados_text;
	public tk2dTextMesh categoriapremios_text;


	public tk2dTextMesh money_text;
	public tk2dTextMesh gold_text;
	public tk2dTextMesh spankys_text;
	public tk2dTextMesh hollow_text;
	public tk2dTextMesh radar_text;
	public tk2dTextMesh dogs_text;

	int money=0;
	public int gold=0;
	int spankys=0;
	int hollow=0;
	int radar=0;
	int dogs=0;

	public int counter_specialitems=0;


	public GameObject panel_tiempo;
	public GameObject panel_premios;


	public GameObject obj_start;
	public GameObject obj_finish;
	public Transform pointB;

	// Use this for initialization
	void Start () {

		// The category is capped at 5. Day 0 gives category 1 and 30 s, 1 gives 35 s, and 2 or
		// more gives 40 s.
		int mycat = Mathf.Min(5, DeadHunter.dayslogged+1);
		switch(mycat) {
			case 1: 
				TimeCrono=30;
				break;
		case 2: 
			TimeCrono=35;
			break;
		case 3: 
			TimeCrono=40;
			break;
		case 4: 
			TimeCrono=40;
			break;
			case 5: 
				TimeCrono=40;
				break;
		}


		timecrono_text.text=TimeCrono+"";
		timecrono_text.Commit();


		diaslogueados_text.text=LoadLanguage.gettext("Dias consecutivos jugados")+": "+DeadHunter.dayslogged;
		diaslogueados_text.Commit();

		categoriapremios_text.text=LoadLanguage.gettext("Categoria de Premios")+": "+Mathf.Min(5, DeadHunter.dayslogged+1);
		categoriapremios_text.Commit();

		myautofire=GameObject.FindObjectOfType(typeof(AutoFireCS)) as AutoFireCS;
		if (myautofire) {
			myautofire.isfiring=true;
		}



		// Boxes placed before the round starts.
		for(int j=0; j<20; j++) {
			createCaja();
		}






		money_text.text=money+"";
		money_text.Commit();
		gold_text.text=gold+"";
		gold_text.Commit();
		spankys_text.text=spankys+"";
		spankys_text.Commit();
		hollow_text.text=hollow+"";
		hollow_text.Commit();
		radar_text.text=radar+"";
		radar_text.Commit();
		dogs_text.text=dogs+"";
		dogs_text.Commit();
	}

	public void startbonus() {
		InvokeRepeating("createCaja",0.25f,0.25f);
		InvokeRepeating("pasaTiempo",1f,1f);
		obj_start.SetActive(false);

		if (myautofire) {
			myautofire.isfiring=false;
			myautofire.startgame();
		}
	}
	
	void createCaja() {

			
		// Integer Random.Range excludes its maximum, so x runs -43..64, y 10..19 and z -17..42.
		GameObject myobj = Instantiate(secretbox_template, new Vector3(Random.Range(-43,65), Random.Range(10,20), Random.Range(-17,43)), Random.rotation) as GameObject;
		myobj.SetActive(true);
	}

	void pasaTiempo() {
		TimeCrono-=1;
		// The round ends on the tick that goes below zero. Starting from 30, the display counts 29
		// down to 0, and the 31st tick, about 31 s after startbonus, ends it.
		if (TimeCrono<0) {
			CancelInvoke("pasaTiempo");
			CancelInvoke("createCaja");

			myautofire.final(true);
			myautofire.weapon_models.SetActive(false);
			myautofire.btn_fire.SetActive(false);
			myautofire.btn_zoom.SetActive(false);
			myautofire.btn_recargarmanual.SetActive(false);

			obj_finish.SetActive(true);

			panel_tiempo.SetActive(false);


			iTween.MoveTo(panel_premios,iTween.Hash("position",pointB.position,"time",1,"delay",0.1f,"easetype",iTween.EaseType.easeOutCubic));

		} else {
			timecrono_text.text=TimeCrono+"";
			timecrono_text.Commit();
		}
	}

	void salir() {

		// Each counter is added to its saved total. Dogs go to dogs_received.
		DeadHunter.MODE_BONUS = false;

		int actualmoney = SaveLoadData.loadInt("money",0);
		int newmoney = actualmoney+money;
		SaveLoadData.saveInt("money",newmoney);

		int actualgold = SaveLoadData.loadInt("gold",0);
		int newgold = actualgold+gold;
		SaveLoadData.saveInt("gold",newgold);


		int actual_spankys = SaveLoadData.loadInt("spankys",0);
		int new_spankys = actual_spankys+spankys;
		SaveLoadData.saveInt("spankys",new_spankys);

		int actualhollow = SaveLoadData.loadInt("bullets_hollow",0);
		int newhollow = actualhollow+hollow;
		SaveLoadData.saveInt("bullets_hollow",newhollow);

		int actualradar = SaveLoadData.loadInt("radarcells",0);
		int newradar = actualradar+radar;
		SaveLoadData.saveInt("radarcells",newradar);

		int actualdogs = SaveLoadData.loadInt("dogs_received",0);
		int newdogs = actualdogs+dogs;
		SaveLoadData.saveInt("dogs_received",newdogs);


		// Loads main through the loading-screen component if one exists, and directly otherwise.
		ui_loading_scene myui_loading_scene = GameObject.FindObjectOfType(typeof(ui_loading_scene)) as ui_loading_scene;
		if (myui_loading_scene) {
			myui_loading_scene.LoadScene("main");
		} else {
			Application.LoadLevel("main");
		}
	}

	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Types 1–6 are money, gold, spankys, hollow, radar and dogs. Other values are ignored.
	/// </summary>
	public void addpremio(int tipopremio,int cantidad) {
		switch(tipopremio) {
			case 1: 
				//PREMIO MONEY
				money+=cantidad;
				money_text.text=money+"";
				money_text.Commit();
				break;
			case 2: 
				//PREMIO GOLD
				gold+=cantidad;
				gold_text.text=gold+"";
				gold_text.Commit();
				break;
			case 3: 
				//PREMIO SPANKYS
				spankys+=cantidad;
				spankys_text.text=spankys+"";
				spankys_text.Commit();
				break;
			case 4: 
				//PREMIO HOLLOW
				hollow+=cantidad;
				hollow_text.text=hollow+"";
				hollow_text.Commit();
				break;
			case 5: 
				//PREMIO RADAR
				radar+=cantidad;
				radar_text.text=radar+"";
				radar_text.Commit();
				break;
			case 6: 
				//PREMIO DOGS
				dogs+=cantidad;
				dogs_text.text=dogs+"";
				dogs_text.Commit();
				break;
		}
	}
}
