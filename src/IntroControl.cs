/*
 * Boots the game from the loading scene. Start resolves the language, shows the loading label,
 * starts the metrics session and reads local server data, then hands off to Starting. Starting
 * picks graphics settings, applies stored options and seeds a fresh save on first install. It then
 * counts the session, loads weapons and, one second later, starts one of three asynchronous scene
 * loads held in async. Update turns that load's progress into a percentage on the label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CielaSpike;
using System.Timers;

public class IntroControl : MonoBehaviour
{


	/// <summary>
	/// Gate for nextDownloadScene and nexttutorial. While it is false they reschedule themselves
	/// every second instead of loading.
	/// </summary>
	bool yapuedespasardenivel = true;
		
	public Material[] mymaterials;
	public bool reset_textures = false;
	public Texture[] NormalResolution;
	public Texture[] SuperResolution;


	public tk2dTextMesh loading_text;
	


	/// <summary>
	/// Stays null until a next* method starts a load, so Update leaves the label alone until then.
	/// </summary>
	AsyncOperation async;

	/// <summary>
	/// True only when Starting found a fresh install. It selects the one-time mission setup and the
	/// tutorial path.
	/// </summary>
	bool resetvalues;
	
	void Awake() {
	}

	
	// Use this for initialization
	void Start () {

		// The language must be resolved before gettext builds the loading label below.
		LoadLanguage.check_language();

		loading_text.text=LoadLanguage.gettext("LOADING")+"...";
		loading_text.Commit();

		Metricas.flurry_start_session();

		ServerData.checkLocalPath();

		ServerData.getLocalData();

		yapuedespasardenivel=true;

		Starting();
	}

	/// <summary>
	/// RESTORE recovers backup data and continues only when backups are enabled. NO continues
	/// directly, and any other button text does nothing.
	/// </summary>
	void alertButtonClicked( string text ) {
		if(text == "RESTORE") {
			
			if (DeadHunter.doBackup) {
				Backup.Recovering_data();
				
				Starting();
			}
			
			
		} else if(text == "NO") {
			
			Starting();
		}
	}

	IEnumerator serverdata() {




		Invoke("forzarpasarnivel",10);

		yield return StartCoroutine(ServerData.GetServerData());

		Debug.Log("YA HA TERMINADO EL SERVERDATA");

		if (DeadHunter.doBackup) {
			Backup.Backup_load_from_file();
		}

		yapuedespasardenivel=true;

		bool debeempezar=true;


		if (PlayerPrefs.HasKey("money")==false&&PlayerPrefs.HasKey("gold")==false&&PlayerPrefs.HasKey("install_date")==false&&PlayerPrefs.HasKey("sesiones")==false) {

			if (DeadHunter.doBackup) {
				

				if (Backup.backup_loaded) {
					Backup.sample_data();
				}
				

			}
		}
		
		if (debeempezar) {
			Starting();
		}


	}


	void forzarpasarnivel() {
		Debug.LogWarning("FORZADO PASAR DE NIVEL!!!");
		yapuedespasardenivel=true;
	}

	void Starting() {



		if (Metricas.estadisticas_fileloaded==false) {
			Metricas.estadisticas_load_from_file();
		}

		

		Debug.Log("Screen_width:"+Screen.width);

		// Widths above 960 pixels get the maximum tier. A width of exactly 960 gets the medium
		// tier with glow turned off.
		if (Screen.width>960) {
			DeadHunter.resolucion=DeadHunter.calidad.maxima;

		} else {
			DeadHunter.resolucion=DeadHunter.calidad.media;
			DeadHunter.show_GLOW_EFFECTS=false;

		}


		//rendering de la escena muy costoso!
		QualitySettings.blendWeights=BlendWeights.TwoBones;
		if (Screen.width>960) {
			DeadHunter.show_shadows=true;
		} else {
			DeadHunter.show_shadows=false;
		}

		DeadHunter.show_shadows=false;



		DeadHunter.multiplier_cam_size_aditional=0.7f;


		// The stored allow_shadows choice has the last word on shadows. A missing key is written
		// as 0 and leaves them off, and a stored 1 turns them on.
		if (PlayerPrefs.HasKey("allow_shadows")==false) {
			PlayerPrefs.SetInt("allow_shadows",0);
		} else {
			if (PlayerPrefs.GetInt("allow_shadows",0)==1) {
				DeadHunter.show_shadows=true;
			}
		}
		
		// Missing fov_effect means off and is stored as 0. Only a stored 1 enables the high
		// effects.
		if (PlayerPrefs.HasKey("fov_effect")==false) {
			DeadHunter.show_HIGH_EFFECTS=false;
			PlayerPrefs.SetInt("fov_effect",0);
		} else {
			
			if (PlayerPrefs.GetInt("fov_effect",0)==1) {
				DeadHunter.show_HIGH_EFFECTS=true;
			} else {
				DeadHunter.show_HIGH_EFFECTS=false;
			}
		}

		DeadHunter.show_SpecialEffectsFX=false;

		
		// A saved sensitivity at or below the minimum, including one equal to it, is replaced by
		// the default.
		if (SaveLoadData.exist("move_sensibilidad")) {
			float actualmovesens = SaveLoadData.loadFloat("move_sensibilidad", DeadHunter.move_sensibilidad_default);
			if (actualmovesens<=DeadHunter.move_sensibilidad_min) {
				SaveLoadData.saveFloat("move_sensibilidad",DeadHunter.move_sensibilidad_default);
			}
		}

		if (DeadHunter.firstrun==false) {
			DeadHunter.firstrun=true;
		}

		
		Application.targetFrameRate=DeadHunter.maxFramesPerSecond;




		System.DateTime datenow = System.DateTime.Now;
		// Epoch seconds, used by both time checks below.
		int dateinseconds_now = (int)convert_seconds(datenow);
		
		int current_releasepirate_time = (int)1438600014;
		
		// The logger is turned off once the current time reaches the fixed threshold, or whenever
		// the pirate preference is 1.
		if (dateinseconds_now >= current_releasepirate_time || PlayerPrefs.GetInt ("pirate", 0) == 1) {
			DeadHunter.ALLOW_LOGGER=false;
		}
		
		Debug.Log("datenow:"+dateinseconds_now);


		System.DateTime datelimitdate = System.DateTime.ParseExact("01/09/2015", "dd/MM/yyyy",null);
		int dateinseconds_limitdate = (int)convert_seconds(datelimitdate);
		// The gift is withdrawn only strictly after the limit, so the limit's own second still
		// allows it.
		if (dateinseconds_now>dateinseconds_limitdate) {
			DeadHunter.ALLOW_M16GIFT=false;
		}


		// A fresh install means none of these four keys exists. Because sesiones is written on
		// every run further down, later launches skip this block unless all four keys are cleared.
		if (PlayerPrefs.HasKey ("money")==false&&PlayerPrefs.HasKey ("gold")==false&&PlayerPrefs.HasKey ("install_date")==false&&PlayerPrefs.HasKey ("sesiones")==false)
		{	
			Debug.Log("valores reseteados");
			
			EncryptedPlayerPrefs.SaveVersion();
			
			resetvalues = true;
			
			PlayerPrefs.SetInt("savePrefs", 1);
			PlayerPrefs.SetInt("nRev", 1);
			PlayerPrefs.SetInt("nPack", 1);
			PlayerPrefs.SetInt("nIAP", 1);
			PlayerPrefs.SetInt("nuevoFlurry", 1);
			PlayerPrefs.SetInt("nuevoRewards", 1);
			
			PlayerPrefs.SetInt("narmas", 1);
			PlayerPrefs.SetInt("gifm16", 1);
			
			
			

			SaveLoadData.saveInt("money",999999888);
			SaveLoadData.saveInt("gold",999999888);

			SaveLoadData.saveFloat("rank",0001.001f);

			SaveLoadData.saveInt("id_arma_selected",0);
			SaveLoadData.saveInt("id_arma_primaria",0);
			SaveLoadData.saveInt("id_arma_secundaria",1);

			SaveLoadData.saveInt("weapon_0_unlocked",1);
			SaveLoadData.saveInt("weapon_1_unlocked",1);


			SaveLoadData.saveInt("spankys",DeadHunter.initial_spankys);
			SaveLoadData.saveInt("bullets_hollow",DeadHunter.initial_bullets_hollow);
			SaveLoadData.saveInt("radarcells",DeadHunter.initial_radarcells);



			SaveLoadData.saveInt("tutorial_status",0);
			SaveLoadData.saveInt("show_improve_tutorial",1);

			SaveLoadData.saveInt("status_weapon_0_zoom",2);
			SaveLoadData.saveFloat("last_scrollzoom",0.0f);

			// -1 makes the weapon check below reload the weapon list and the selections just
			// saved.
			Weapon.id_arma_selected=-1; //forzar q se actualize en la variable de weapon

			
			EncryptedPlayerPrefs.SetInt("actual_hearts", 10);
			
			int currenttime = (int)convert_seconds(System.DateTime.Now);
			EncryptedPlayerPrefs.SetInt("install_date", currenttime);


			SaveLoadData.saveInt("lastday_reward",0);
			
			LoadLanguage.init_automatic_language();
			// Button positions are stored only for screens exactly 1024 or 2048 pixels wide. Other
			// widths get none here.
			if (Screen.width==1024||Screen.width==2048) {
				SaveLoadData.saveFloat("btn_fire_x",1.038f);
				SaveLoadData.saveFloat("btn_fire_y",-0.036f);

				SaveLoadData.saveFloat("btn_swap_x",1.004f);
				SaveLoadData.saveFloat("btn_swap_y",-0.0348f);

				SaveLoadData.saveFloat("btn_zoom_x",1.037f);
				SaveLoadData.saveFloat("btn_zoom_y",-0.0157f);
				

				SaveLoadData.saveFloat("btn_extras_x",0.4847f);
				SaveLoadData.saveFloat("btn_extras_y",-0.032f);


				SaveLoadData.saveFloat("ui_panelbalas_x",1.035f);
				SaveLoadData.saveFloat("ui_panelbalas_y",-0.026f);
			}
		}


		DeadHunter.tutorial_status=SaveLoadData.loadInt("tutorial_status",99);
		Debug.Log("TUTORIAL STATUS:"+DeadHunter.tutorial_status);


		// A missing key reads as 0, so the first run stores 1.
		int sesiones_actuales = PlayerPrefs.GetInt("sesiones");
		sesiones_actuales+=1;
		PlayerPrefs.SetInt("sesiones",sesiones_actuales);
		

		// Weapons load when they are not loaded yet, or when the fresh-install block set the
		// selection to -1.
		if (Weapon.weapons_loaded==false||Weapon.id_arma_selected==-1) {
			Weapon.Load_armas();

			Weapon.id_arma_selected=SaveLoadData.loadInt("id_arma_selected",0);
			Weapon.id_arma_primaria=SaveLoadData.loadInt("id_arma_primaria",0);
			Weapon.id_arma_secundaria=SaveLoadData.loadInt("id_arma_secundaria",1);
		}


		if (resetvalues) {

			SaveMissions.checkpath();

			// The copy runs once, because isCopyScenes becomes 1 afterwards. It is skipped
			// entirely while levels load from resources.
			int isCopy=SaveLoadData.loadInt("isCopyScenes",0);
			
			if (isCopy!=1) {
				
				if (!DeadHunter.MODE_LEVEL_LOADFROMRESOURCES) {
					SaveMissions.copyResourcesToDocuments();
					SaveLoadData.saveInt("isCopyScenes",1);
				}
				
			}
			
			LoadMission.check_available_regions();
			LoadMission.load_regions_names();
			
			LoadMission.busca_misiones_existentes(1);
			LoadMission.last_type_mission_selected=1;

			// A first run goes to the tutorial mission and any later run goes to the menu, or to the
			// community levels when a level link opened the app. All wait one second.
			Invoke ("nexttutorial",1);
		} else {
			// Unlike the other two targets, next loads main without waiting on
			// yapuedespasardenivel.
			Invoke (DeadHunter.downloadFromURL ? "nextDownloadScene" : "next",1);
		}

		EtceteraAndroid.cancelAllNotifications();
	}


	
	void next() {
		CancelInvoke("forzarpasarnivel");
		// The load starts right away; keeping the operation lets Update report its progress.
		async = Application.LoadLevelAsync("main");

		Load();
	}

	void nextDownloadScene() {

		if (!yapuedespasardenivel) {
			Invoke("nextDownloadScene",1.0f);
			return;
		}

		CancelInvoke("forzarpasarnivel");
		async = Application.LoadLevelAsync("ServerMaps");
		
		Load();
	}

	void nexttutorial() {
		
		if (!yapuedespasardenivel) {
			Invoke("nexttutorial",1.0f);
			return;
		}
		
		CancelInvoke("forzarpasarnivel");

		LoadMission.actual_map_title="JACKSONVILLE - 12 DAYS LATER";
		LoadMission.carga_mision(DeadHunter.description_name,1,1,1);
		DeadHunter.MODE_CUTSCENE=true;

		async = Application.LoadLevelAsync("room");
		Load();
	}
	
	IEnumerator Load() {
		yield return async;
	}



	void Update() {
		if (async!=null) {
			// Progress is rounded up to a whole percent. For example, 0.42 shows 42% and 0.901
			// shows 91%.
			int progress = Mathf.CeilToInt(async.progress * 100);
			loading_text.text=LoadLanguage.gettext("LOADING")+"... "+progress+"%";
			loading_text.Commit();
		}
	}

	long convert_seconds(System.DateTime mytime)
	{
		System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan diff = mytime - epoch;
		// Fractions of a second are dropped. For example, 1 day 2 h 3 min 4.9 s gives 86400 + 7200
		// + 180 + 4 = 93784.
		long date_in_secs = ((long) diff.Days * 24 * 60 * 60) + (diff.Hours * 60 * 60) + (diff.Minutes * 60) + diff.Seconds;
		return date_in_secs;
	}

}
