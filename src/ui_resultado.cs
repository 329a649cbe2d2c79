/*
 * Builds and runs the end-of-mission result screen, then handles what the player picks next:
 * retry, leave, or watch a video for extra coins. Start registers the video-offer callbacks and,
 * after two short delays (Start01, then Start02), the result is built once. A local test mission
 * fills its own panel and returns early. A normal mission computes totalmoney and updates counters
 * and analytics, then a timed chain (paso1, paso2, paso4, paso5, paso6) reveals the amounts,
 * credits coins, shows the promos and finally enables the buttons. The video reward goes
 * go_video_reward → OnSPBrandEngageResponseReceived → OnMBEResultReceived, with requestingvideo
 * and extra_premio_unavez shared between those steps.
 */
using UnityEngine;
using System;
using System.Net.Mime;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class ui_resultado : MonoBehaviour {

	public  GameObject uiFINAL;														//Panel general que contiene todo el resultado
	
	public tk2dTextMesh final_text;													//Texto resultado
	public tk2dTextMesh description_mission_text;									//Texto de la descripción de la misión
	public tk2dTextMesh objetivo_text;												//Texto de objetivo cumplido
	public tk2dTextMesh zombiesdied_text;											//Texto de zombies muertos
	public tk2dTextMesh headshots_text;												//Texto de headshots
	public tk2dTextMesh safehumans_text;											//Texto de los humanos sanos
	public tk2dTextMesh total_text;													//Total ganado
	
	public moneycontrol mymoneycontrol;												//
	public HeartsControl heartscontrol;												// Accesos directos a otros scripts
	private goldcontrol mygoldcontrol;												//
	private rankcontrol myrankcontrol;												//
	
	/// <summary>
	/// Decided in Start02 but only applied in paso4, so the restart button stays disabled while the
	/// amounts are being revealed.
	/// </summary>
	private bool activara_btn_reiniciar = false;										//Booleano que indica si se activara el boton reiniciar
	public tk2dSlicedSprite btn_reiniciar;											//Boton Reiniciar
	public tk2dTextMesh txt_reiniciar;												//Texto del Boton Reiniciar
	public tk2dSlicedSprite btn_siguiente;											//Boton Siguiente
	public tk2dTextMesh txt_siguiente;												//Texto del Boton Siguiente
	
	/// <summary>
	/// Guards Start02 so the result is built, counted and paid only once per screen.
	/// </summary>
	private bool unavez = false;													//Booleano para que sólo se ejecute una vez
	/// <summary>
	/// Computed in Start02 and then read by contarmoney, paso4, paso5 and the metrics; it never
	/// includes the secret box money.
	/// </summary>
	private int totalmoney = 0;														//Dinero final ganado
	
	public GameObject uiuppermenu_prefab;											//Acceso al prefab del UpperMenu
	public GameObject panel_newmissiontypeunlocked_template;						//
	public GameObject panel_newregionunlocked_template;								//
	public GameObject ui_arma_cedida_prefab;										// Paneles de info informativa
	/// <summary>
	/// Set from LoadMission.temporal_arma_cedida_id when a lent weapon was used; go_to_weapon_shop
	/// passes it on to the shop.
	/// </summary>
	private int id_weapon = 0;														//
	
	public GameObject ui_doble_coins;												//
	
	private admobScript myadmob;													// Objecto de administración de anuncios
	
	public GameObject secretbox_obj;												//Caja secreta contenedor
	public tk2dTextMesh secretbox_text;												//Texto dinero que da la secretbox
	
	private bool isperfect = false;													//Bool de si has ganado la misión sin marcar
	public GameObject ui_resultado_perfect;											//Textos informativos para cuando ganas una misión sin marcar
	public tk2dTextMesh ui_resultado_perfect_zombies;								//
	public tk2dTextMesh ui_resultado_perfect_total;									//
	
	public GameObject ui_resultado_normal;											//Paneles resultado normal / modo test
	public GameObject ui_resultado_localmission;									//

	public tk2dTextMesh ui_levelname_txt;											//Texto titulo nivel local
	public tk2dTextMesh ui_zombies_txt;												//Texto zombies muertos
	public tk2dTextMesh ui_dinerolocal_txt;											//Texto dinero conseguido mapa local
	public GameObject ui_dinerolocal_obj;											//Panel de cancion estrenada
	public GameObject ui_result_icon_ok;											//Main del resultado (modo test) ok
	public GameObject ui_result_icon_nook;											//Main del resultado (modo test) nook
	public GameObject btn_comparte_fb;												//Boton para compartir el resultado en fb
	public GameObject replayvideo_obj;												//Boton para ver y compartir el ultimo video realizado
	
	public GameObject ui_result_main_icon_ok;										//Main del resultado modo normal ok
	public GameObject ui_result_main_icon_nook;										//Main del resultado modo normal nook
	
	public tk2dTextMesh doble_coins_text;											//Texto de doble conis
	public GameObject promo_doblecoins_obj;											//Contenedor de la promo de doble coins
	public GameObject extra_premio_obj;												//Contenedor de la opcion de evento
	public tk2dTextMesh extra_premio_text;											//Texto cantidad de coins del extra premio
	public tk2dTextMesh extra_premio_title_text;									//Texto Extra Premio title
	/// <summary>
	/// Set in paso6 to mission_map*100 (map 3 gives 300) and credited by OnMBEResultReceived after
	/// a video is watched.
	/// </summary>
	public int extra_coins = 0;														//Coins extra que le da opcional el admob / fyber
	
	/// <summary>
	/// Any value other than -1 suppresses the interstitial ads in Start02 and paso4, and enables
	/// the lent-weapon offer match.
	/// </summary>
	private int offertoshow = -1;													// Cuando hay pocos headshots, tratamos de dar una pues una oferta, -1 es que no hay ofertas
	
	SponsorPay.SponsorPayPlugin sponsorPayPlugin;									//Script de publicidad evento SponsorPay
	private string fyber_credentialsToken = string.Empty;							// token de sponsorpay
	/// <summary>
	/// True from StartBrandEngage until the result callback arrives; it blocks new requests and is
	/// the only way a result is accepted.
	/// </summary>
	private bool requestingvideo = false;											// Booleano que indica si estamos pidiendo un video
	/// <summary>
	/// Makes the extra reward payable once per result screen, even if several video results arrive.
	/// </summary>
	private bool extra_premio_unavez = false;										// Booleano para que solo se pueda coger una vez
	
	void Awake(){
	}
	/// <summary>
	/// Spawns the purchase UI at a fixed position and asks its DHStorekit component to preload
	/// store entry 4.
	/// </summary>
	private void go_double_pack() {
		GameObject clone3 = Instantiate(Resources.Load("Prefabs/uiIAPurchases"),new Vector3(-412.6f,14.27f,86.14f) , Quaternion.identity) as GameObject;
		var comodinbuy = clone3.GetComponent<DHStorekit>();
         if (comodinbuy)
         	comodinbuy.pre_load_store(4, null);
	}
	/// <summary>
	/// Starts the plugin and immediately requests offers; the flow continues in the response or
	/// error callbacks registered in Start.
	/// </summary>
	private void go_video_reward() {
		startFYBERSDK();
		show_video();
	}
	/// <summary>
	/// Starts the plugin with the app id, this device's unique id and the secret; a null or empty
	/// token resets fyber_credentialsToken.
	/// </summary>
	private void startFYBERSDK() {
		string token = sponsorPayPlugin.Start(DeadHunter.fyber_appId, SystemInfo.deviceUniqueIdentifier, DeadHunter.fyber_secret);
		
		if( String.IsNullOrEmpty(token) ) {
			fyber_credentialsToken = string.Empty;
		}
	}

	private void show_video() {
		// Skipped while a video is already running. Otherwise it requests offers and shows a
		// loading text, which the later callbacks replace.
		if( !requestingvideo) {
			sponsorPayPlugin.RequestBrandEngageOffers ("extra reward", true);
			extra_premio_title_text.text = LoadLanguage.gettext("LOADING VIDEO...");
			extra_premio_title_text.Commit();
			
			if( DeadHunter.ALLOW_LOGGER) ScreenCapture.logger_add_line("QUIERES VER UN VIDEO POR DINERO EXTRA");
		}
       
    }
	public void OnNativeExceptionReceivedFromSDK(string message){
		Debug.Log("ERROR EN FYBER:" + message);
		extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
		extra_premio_title_text.Commit();
		// Turning off the panel's collider stops further taps on the extra reward once no video
		// can be shown.
		if(extra_premio_obj.collider)
		extra_premio_obj.collider.enabled = false;

	}	
	// Called when we get back a MBE result from the SDK
	public void OnMBEResultReceived(string message){
		// Results are ignored unless a video was started by OnSPBrandEngageResponseReceived; the
		// flag is cleared first, so a repeated result is dropped.
		if( requestingvideo ){
        	requestingvideo = false;
			Debug.Log("OFERTA VISTA!:" + message);
			// Any message except CLOSE_ABORTED counts as watched. The coins are added through
			// moneycontrol and the panel is hidden.
			if( message != "CLOSE_ABORTED" && !extra_premio_unavez ) {
				extra_premio_unavez = true;
				if(mymoneycontrol){
					mymoneycontrol.sumacoins(extra_coins , false);
   				}
   				
   				extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
				extra_premio_title_text.Commit();
				extra_premio_obj.SetActive(false);
			}
		}
    }
	// Called when we get a positive response from the server for a brandengage request
	public void OnSPBrandEngageResponseReceived(bool offersAvailable){
		if( offersAvailable ){
       	
			// Starts the video only if none is running, and sets the flag that OnMBEResultReceived
			// needs before it will pay.
			if( !requestingvideo){
				Debug.Log("VER VIDEO OFERTA");
				sponsorPayPlugin.StartBrandEngage();
            	requestingvideo = true;
			}
       	}else{
			// With no offers, the panel stays visible but shows the no-video text and stops
			// reacting to taps.
			Debug.Log("OFERTA NO VISTA!");
			extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
			extra_premio_title_text.Commit();
			
			if(extra_premio_obj.collider)
			extra_premio_obj.collider.enabled = false;

       	}
    }
	// Called when there was an error getting the brandengage reponse from the server
	public void OnSPBrandEngageErrorReceived(string message){
		// Sets allow_temp_notifications before reporting that no video is available.
		DeadHunter.allow_temp_notifications = true;
		Debug.Log("Error Al recibir el video de fyber : "+message);
		extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
		extra_premio_title_text.Commit();
		
		if(extra_premio_obj.collider)
		extra_premio_obj.collider.enabled = false;

    }
	void Start()
    {
    	// The result is built later by Start01 and Start02. Both promo panels start hidden, and
    	// only paso5 and paso6 can show them.
    	Invoke("Start01",0.1f);
    	promo_doblecoins_obj.SetActive(false);
    	extra_premio_obj.SetActive(false);
    	
    	sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
    	// Each handler added here is removed in OnDisable so a disabled screen no longer receives
    	// plugin events.
    	sponsorPayPlugin.OnBrandEngageRequestResponseReceived += new SponsorPay.BrandEngageRequestResponseReceivedHandler(OnSPBrandEngageResponseReceived);
    	sponsorPayPlugin.OnBrandEngageRequestErrorReceived += new SponsorPay.BrandEngageRequestErrorReceivedHandler(OnSPBrandEngageErrorReceived);
    	sponsorPayPlugin.OnNativeExceptionReceived += new SponsorPay.NativeExceptionHandler(OnNativeExceptionReceivedFromSDK);
    	sponsorPayPlugin.OnBrandEngageResultReceived += new SponsorPay.BrandEngageResultHandler(OnMBEResultReceived);
    }
	void OnDisable(){
		// Removing a newly created delegate works because C# delegates compare equal when they
		// share the same target and method.
		sponsorPayPlugin.OnBrandEngageRequestResponseReceived -= new SponsorPay.BrandEngageRequestResponseReceivedHandler(OnSPBrandEngageResponseReceived);
		sponsorPayPlugin.OnBrandEngageRequestErrorReceived -= new SponsorPay.BrandEngageRequestErrorReceivedHandler(OnSPBrandEngageErrorReceived);
		sponsorPayPlugin.OnNativeExceptionReceived -= new SponsorPay.NativeExceptionHandler(OnNativeExceptionReceivedFromSDK);
		sponsorPayPlugin.OnBrandEngageResultReceived -= new SponsorPay.BrandEngageResultHandler(OnMBEResultReceived);
	}
    void Start01()
    {
    	// Creates the upper menu from its prefab only when no object named UIUpperMenu exists, so
    	// going back to this screen does not duplicate it.
    	GameObject uppermenu_ = GameObject.Find("UIUpperMenu");
    	if(!uppermenu_){
   			Debug.Log("create menu upper");
        	GameObject clone = Instantiate(uiuppermenu_prefab) as GameObject;
	    }
      	// Start02 runs 0.1 s later, about 0.2 s after Start.
      	Invoke("Start02",0.1f);

    }
   	void Start02() {
		
		if (!unavez){
			unavez = true;

			uiFINAL.SetActive(true);						// Activa el panel del resultado
			// A completed mission turns off cutscene mode; a failed one leaves it as it is.
			if(DeadHunter.MODE_CUTSCENE &&  DeadHunter.iscompleted){
				DeadHunter.MODE_CUTSCENE = false;
			}
			myadmob = FindObjectOfType<admobScript>();
			// The test-mode branch fills only the local panel and returns, so play counters,
			// metrics, rank and the timed reveal chain never run here.
			if(DeadHunter.MODE_TEST_LOCALMISSION){ // ver resultado modo test
				
				ui_resultado_normal.SetActive(false);
				ui_resultado_localmission.SetActive(true);
				// The reward is reset to 0 and is raised below only when an untested map that the
				// user did not create is passed.
				DeadHunter.money_objetivo = 0;
				ui_dinerolocal_obj.SetActive(false);
				
				ui_levelname_txt.text = LoadMission.mission_description;
				ui_levelname_txt.Commit();
				
				ui_zombies_txt.text = DeadHunter.zombies_died + "/" + LoadMission.mission_zombies_objetive;
				ui_zombies_txt.Commit();
				activar_boton_siguiente();
				final_text.text = LoadMission.mission_description;
				
				if (DeadHunter.iscompleted) {	
					// The share button appears only for maps the user did not create.
					if(!ServerMaps.local_map_selected.iscreatedbyuser){
   						btn_comparte_fb.SetActive(true);
   					}else{
   						btn_comparte_fb.SetActive(false);
   					}

					Debug.Log("isTested?" + LoadMission.localfilename);
					if(LoadMission.localfilename !=  string.Empty){
						// Records in PlayerPrefs, under the file name plus "_tested", that this
						// local map has been beaten.
						PlayerPrefs.SetInt(LoadMission.localfilename + "_tested",1);
					}
      	
					ui_result_icon_ok.SetActive(true);
					ui_result_icon_nook.SetActive(false);
					
					final_text.text = LoadLanguage.gettext("MISION COMPLETADA");
					
					desactivar_boton_reiniciar();
					
					// The local reward is paid only the first time a map passes its test, and
					// never for the user's own maps.
					if(!ServerMaps.local_map_selected.istestedOK && !ServerMaps.local_map_selected.iscreatedbyuser){
 
	 					ui_dinerolocal_obj.SetActive(true);
    
						if (!mymoneycontrol) {
							mymoneycontrol = FindObjectOfType<moneycontrol>();
						}

						int tipoperso = ServerMaps.local_map_selected.difficult;
						
						// Only these four difficulty values become the reward; for example
						// difficult 150 gives money_objetivo 150, and any other value leaves it at
						// 0.
						if(tipoperso == 50 || tipoperso == 100 || tipoperso == 150 || tipoperso == 200){
							DeadHunter.money_objetivo=tipoperso*1;
						}
						

      					if (mymoneycontrol) {
							ui_dinerolocal_obj.SetActive(true);
      						ui_dinerolocal_txt.text =  DeadHunter.money_objetivo.ToString() + string.Empty;
      						ui_dinerolocal_txt.Commit();
							totalmoney = DeadHunter.money_objetivo;
							// contarmoney credits totalmoney 0.25 s later through moneycontrol.
							Invoke("contarmoney",0.25f);
      					}
					}else{
						ui_dinerolocal_obj.SetActive(false);
					}

					
				} else {
					
					if (DeadHunter.has_disparado_humano) {
						btn_comparte_fb.SetActive(false);
						final_text.text = LoadLanguage.gettext("HAS DISPARADO A UN HUMANO");
					}else{
						btn_comparte_fb.SetActive(false);
						final_text.text = LoadLanguage.gettext("MISION FALLIDA");
					}
					
					activar_boton_reiniciar();
					ui_result_icon_ok.SetActive(false);
					ui_result_icon_nook.SetActive(true);
					
				}
				final_text.Commit();
				
				if (myadmob){
					// The interstitial is shown only when no one-time offer is pending and ads are
					// allowed.
					if(offertoshow == -1 && DeadHunter.show_admob){
						myadmob.show_instertitial();
					}
				}
				return;
			}else{
				
				ui_resultado_normal.SetActive(true);
			}
			
			if (!mymoneycontrol) {
				mymoneycontrol = FindObjectOfType<moneycontrol>();
			}

			if (!mygoldcontrol) {
				mygoldcontrol = FindObjectOfType<goldcontrol>();
			}

			if (!myrankcontrol) {
				myrankcontrol = FindObjectOfType<rankcontrol>();
			}
			
			if(!heartscontrol){
      			heartscontrol = FindObjectOfType<HeartsControl>().GetComponent<HeartsControl>();
			}
			
			// Play time is the current time minus the start time stored in Metricas when the
			// mission began.
			Metricas.played_tiempo_final = Time.time;
			Metricas.played_tiempousado = Metricas.played_tiempo_final - Metricas.played_tiempo_inicial;
			// Both buttons stay disabled during the reveal; paso6 enables Next, and paso4 enables
			// Restart if activara_btn_reiniciar is set.
			desactivar_boton_siguiente();
			desactivar_boton_reiniciar();
			
			// Increments the overall play counter and the counter for this map, both saved through
			// SaveLoadData.
			int val  = SaveLoadData.loadInt("partidasjugadas" , 0);
			SaveLoadData.saveInt("partidasjugadas" ,val + 1);
			int val_ = SaveLoadData.loadInt("partidasjugadas_" + LoadMission.mission_map ,0);
			SaveLoadData.saveInt("partidasjugadas_" + LoadMission.mission_map , val_ + 1);
			
			// Offers are loaded lazily; checkifShowOffers then chooses offertoshow, where -1 means
			// no offer.
			if(!LoadOneTimeOffer.OffersLoaded)
				LoadOneTimeOffer.Load_Offers();
			
      			
			if(LoadOneTimeOffer.OffersLoaded){
				offertoshow = LoadOneTimeOffer.checkifShowOffers();
      		}
      		
   			ui_resultado_localmission.SetActive(false);

      		if (DeadHunter.iscompleted) {							// Si has completado la misión
      			
				DeadHunter.money_objetivo = LoadMission.mission_reward;
				
				final_text.text = LoadLanguage.gettext("MISION COMPLETADA");					// Cambia el resultado de Mision Completada!
      			if(ui_result_main_icon_ok){
      				ui_result_main_icon_ok.SetActive(true);
					iTween.ScaleFrom(ui_result_main_icon_ok.gameObject, iTween.Hash("x",1.2f,"y",1.2f,"time",0.45f,"delay",0.05f,"easetype","spring"));
   				}
   				activara_btn_reiniciar = false;
      			Metricas.played_mission_completada = 1;
      			LoadMission.last_mission_completado_played = 1;
      			// With a lent weapon, the one-time offer panel replaces the lent-weapon panel only
      			// when the offered weapon at LoadOneTimeOffer.offerToShow is the same weapon.
      			if(DeadHunter.es_arma_cedida) {
					id_weapon = LoadMission.temporal_arma_cedida_id;
					// The later else belongs to this outer offertoshow test; the inner if has its
					// own else.
					if( offertoshow > -1 )
						if(LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow] == id_weapon) {
							GameObject clone = Instantiate(Resources.Load ("Prefabs/ui_ontimeoffer") ) as GameObject;
						} else {
							GameObject clone = Instantiate(ui_arma_cedida_prefab) as GameObject;
						}
					else {
	      				GameObject clone = Instantiate(ui_arma_cedida_prefab) as GameObject;
					}
    			}
      		} else {
				
				activara_btn_reiniciar = true;
				
				DeadHunter.money_objetivo = 0;
      			
      			
      			if(ui_result_main_icon_nook){
   		   			ui_result_main_icon_nook.SetActive(true);
   		   			iTween.ScaleFrom(ui_result_main_icon_nook.gameObject, iTween.Hash("x",1.2f,"y",1.2f,"time",0.45f,"delay",0.05f,"easetype","spring"));
    			}
   				
      			if(DeadHunter.es_arma_cedida){
      				activara_btn_reiniciar = false;
      			}
      			
      			// Completion codes used in the metrics: 1 is completed, 2 is a human was shot, 3
      			// is any other failure.
      			if (DeadHunter.has_disparado_humano) {
      				final_text.text = LoadLanguage.gettext("HAS DISPARADO A UN HUMANO");
      				Metricas.played_mission_completada = 2;
      				LoadMission.last_mission_completado_played = 2;
      			}else{
      				final_text.text = LoadLanguage.gettext("MISION FALLIDA");
      				Metricas.played_mission_completada = 3;
      				LoadMission.last_mission_completado_played = 3;
      			}
      			

      			if(DeadHunter.es_arma_cedida) {
					id_weapon = LoadMission.temporal_arma_cedida_id;
					if( offertoshow > -1 )
						if(LoadOneTimeOffer.OneTime_arma_ofertada_IDs[LoadOneTimeOffer.offerToShow] == id_weapon) {
							GameObject clone = Instantiate(Resources.Load ("Prefabs/ui_ontimeoffer") ) as GameObject;
						} else {
							GameObject clone = Instantiate(ui_arma_cedida_prefab) as GameObject;
						}
					else {
	      				GameObject clone = Instantiate(ui_arma_cedida_prefab) as GameObject;
					}
    			}
    			
      		}
			
			
			final_text.Commit();
			
			description_mission_text.text = LoadLanguage.gettext(LoadMission.mission_description);
			description_mission_text.Commit();
			
			// Only the objective amount is shown right away; the other amounts are blanked here
			// and filled by paso1, paso2 and paso4.
			objetivo_text.text = DeadHunter.money_objetivo.ToString () + string.Empty;
			objetivo_text.Commit();
  			
  			zombiesdied_text.text = string.Empty;
			zombiesdied_text.Commit();

			headshots_text.text = string.Empty;
			headshots_text.Commit();

			safehumans_text.text = string.Empty;
			safehumans_text.Commit();
			
			// Example: objective 100, 10 zombies at 5 and 4 headshots at 10 give 100+50+40 = 190;
			// with multiplier_coins 2 that becomes 380.
			totalmoney = DeadHunter.money_objetivo + (DeadHunter.zombies_died * DeadHunter.money_for_each_extra) + (DeadHunter.headshots * DeadHunter.money_for_headshot);
			totalmoney = totalmoney * DeadHunter.multiplier_coins;
			
			// A perfect result needs a completed mission with no more shots than the zombie
			// objective. It adds 20% and truncates, so 380 becomes 456.
			if(DeadHunter.disparos <= LoadMission.mission_zombies_objetive && DeadHunter.iscompleted){
				isperfect = true;
				totalmoney =(int)(totalmoney * 1.2f);
				ui_resultado_perfect.SetActive(true);
				ui_resultado_perfect_zombies.text = LoadMission.mission_zombies_objetive + " " + LoadLanguage.gettext("zombies")+ " "+ DeadHunter.disparos +" "+ LoadLanguage.gettext("shots") + "!";
				ui_resultado_perfect_zombies.Commit();
				ui_resultado_perfect_total.text = totalmoney + (string.Empty);
				ui_resultado_perfect_total.Commit();
			}

			
			
			total_text.text = string.Empty;							// Accede al texto del dinero final 
			total_text.Commit();

			// The secret box money is shown only when it is not zero. It is added to the displayed
			// total in paso4 but never to totalmoney, so contarmoney does not credit it.
			if (DeadHunter.secretbox_dinero_conseguido != 0) {
				
				if(secretbox_obj){
					secretbox_obj.SetActive(true);
				}
				secretbox_text.text = DeadHunter.secretbox_dinero_conseguido + (string.Empty);
				secretbox_text.Commit();
				
			}

			// Coins are credited at 0.25 s, while the reveal that starts at 0.2 s is still
			// running.
			Invoke("paso1",0.2f);
			Invoke("contarmoney",0.25f);
			
			
			Metricas.played_monedas_ganadas = totalmoney;
			Metricas.sendMissionToFlurry();
			Metricas.add_datos_to_file();
			
			string missionname_ = Metricas.formatMission(Metricas.played_region,Metricas.played_type_mission,Metricas.played_mission_number);
			if(DeadHunter.sendGA){
				// Reports the saved money plus totalmoney. It is read here, before contarmoney
				// runs, because that call is delayed by Invoke.
				int moneyfinal = SaveLoadData.loadInt("money" , 0) + totalmoney;
				if (DeadHunter.iscompleted) {
						GA_Design.NewEvent("MisionFinish:"+missionname_+":win:Oro", SaveLoadData.loadInt("gold", 0));
						GA_Design.NewEvent("MisionFinish:"+missionname_+":win:Billetes", moneyfinal);
						
						// Completed missions also log the current in-game day, once keyed by
						// mission and once keyed by day.
						GA_Design.NewEvent("MisionFinishedOnDay:byMission:"+missionname_+":dayCompleted"+DeadHunter.actualday);
						GA_Design.NewEvent("MisionFinishedOnDay:byday:"+ DeadHunter.actualday +":"+missionname_);
						
				} else {
					if (DeadHunter.has_disparado_humano) {
						// Losses are split into a human shot (with the last human hit) and a human
						// bitten (with the last zombie).
						GA_Design.NewEvent("MisionFinish:"+missionname_+":lose:humanshot:"+DeadHunter.ultimo_humanodisparado+":Oro", SaveLoadData.loadInt("gold", 0));
						GA_Design.NewEvent("MisionFinish:"+missionname_+":lose:humanshot:"+DeadHunter.ultimo_humanodisparado+":Billetes", moneyfinal);
					}else{
						GA_Design.NewEvent("MisionFinish:"+missionname_+":lose:humanbitted:"+DeadHunter.ultimo_zombie+":Oro", SaveLoadData.loadInt("gold", 0));
						GA_Design.NewEvent("MisionFinish:"+missionname_+":lose:humanbitted:"+DeadHunter.ultimo_zombie+":Billetes", moneyfinal);
					}
				}
			}
			// The whole if/else below is nested under ALLOW_LOGGER because there are no braces.
			if(DeadHunter.ALLOW_LOGGER)
			if (DeadHunter.iscompleted) {
				ScreenCapture.logger_add_line("MISION COMPLETADA " + missionname_);
			} else {
				if (DeadHunter.has_disparado_humano) {
					ScreenCapture.logger_add_line("MISION NO COMPLETADA HUMANO DISPARADO " + missionname_);
				}else{
					ScreenCapture.logger_add_line("MISION NO COMPLETADA HUMANO MORDIDO " + missionname_);
				}
			}
			// Reports the energy state through HeartsControl after the result has been recorded.
			if (heartscontrol) {
				heartscontrol.check_energy_flurry();
			}
			
		}
	}
	/// <summary>
	/// The rank rises by aumento_rank only for completed normal missions. It then shows the zombie
	/// amount and schedules paso2.
	/// </summary>
	void paso1() {

		if (DeadHunter.iscompleted && !DeadHunter.MODE_TEST_LOCALMISSION) {
			myrankcontrol.suma(LoadMission.aumento_rank, 0.5f);
		}
		zombiesdied_text.text = (DeadHunter.zombies_died * DeadHunter.money_for_each_extra) + (string.Empty);
		zombiesdied_text.Commit();
		
		Invoke("paso2",0.2f);
	}
	/// <summary>
	/// Shows the headshot amount, then goes straight on to paso4.
	/// </summary>
	void paso2() {
		headshots_text.text = (DeadHunter.headshots * DeadHunter.money_for_headshot) + (string.Empty);
		headshots_text.Commit();
		
		Invoke("paso4",0.2f);
	}
	/// <summary>
	/// Shows the safe-humans amount, paid at the same rate as extra zombies, then schedules paso4.
	/// </summary>
	void paso3() {
		safehumans_text.text = (DeadHunter.safehumans * DeadHunter.money_for_each_extra) + (string.Empty);
		safehumans_text.Commit();
		
		Invoke("paso4",0.2f);
	}
	void paso4() {
		// The displayed total includes the secret box money, e.g. 456 + 50 shows 506.
		total_text.text = (totalmoney + DeadHunter.secretbox_dinero_conseguido)  + (string.Empty);
		total_text.Commit();
		
		if (LoadMission.unblock_next_type != 0) {
		}
		
		// The double-coins badge appears when a multiplier above 1 was applied.
		if (DeadHunter.multiplier_coins > 1) {
			ui_doble_coins.SetActive(true);
		}
		
		
		Metricas.estadisticas_save_to_file();
		
		
		// The interstitial is shown only when no one-time offer is pending. The firstInterstitial
		// flag is set to 1 the first time this branch runs.
		if (myadmob && offertoshow == -1 ) {
			if(DeadHunter.show_admob){
				myadmob.show_instertitial();
			}
			
			if (PlayerPrefs.GetInt("firstInterstitial", 0) == 0) {
				PlayerPrefs.SetInt("firstInterstitial", 1);
			}
		}
		
		
		if (activara_btn_reiniciar) {
			activar_boton_reiniciar();
		}

		// A non-zero unblock_next_map counts as completing the region and is logged with the map
		// number.
		if (LoadMission.unblock_next_map != 0) {
			Metricas.flurry_logRegionCompletada(LoadMission.mission_map.ToString());
			if(DeadHunter.sendGA){
				string mapname = LoadMission.mission_map.ToString()+"_";
				GA_Design.NewEvent("RegionCompletada"+mapname);
			}
			if(DeadHunter.enviarAdjust){
			}
			
		}

      	// An unblock_next_type of 99 logs the extreme mode event.
      	if(LoadMission.unblock_next_type == 99) {
			Metricas.flurry_logScene("ModoExtreme");
			if(DeadHunter.sendGA)
			GA_Design.NewEvent("ModoExtreme");
			
		}
		
		
		
		Invoke("paso5",0.2f);
	}
	void paso5(){
		
		// Map 1, type 1, missions up to 4 count as the tutorial; mission 4 is still tutorial and
		// mission 5 is not.
		bool tutorialPassed = true;
		if(LoadMission.mission_map == 1 && LoadMission.mission_type == 1 && LoadMission.number_mission <= 4){
			tutorialPassed = false;
		}
		
		// The double-coins promo appears only without a multiplier and after the tutorial.
		// Otherwise paso6 runs at once, with no delay.
		if(DeadHunter.multiplier_coins == 1 && tutorialPassed){
			promo_doblecoins_obj.SetActive(true);
		}else{
			paso6();
			return;
		}
		if(promo_doblecoins_obj.activeSelf){
			// Shows what doubling would give, e.g. totalmoney 190 displays "(380)".
			doble_coins_text.text = "("+(totalmoney*2)+")";
			doble_coins_text.Commit();
		}
		
		Invoke("paso6",0.2f);
	}
	void paso6(){
		// The extra-reward panel needs network access, mission type 1 or 3, a visible double-coins
		// promo and a completed mission; the nested ifs have no braces.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		if(LoadMission.mission_type == 1 || LoadMission.mission_type == 3){
			if(promo_doblecoins_obj.activeSelf && DeadHunter.iscompleted){
				extra_premio_obj.SetActive(true);
			}
		}
		
		
		
		if(extra_premio_obj.activeSelf){
			
			// For example, map 2 offers +200 coins for watching a video.
			extra_coins = LoadMission.mission_map*100;
			extra_premio_title_text.text = LoadLanguage.gettext("SEE VIDEO AND GET");
			extra_premio_title_text.Commit();
			extra_premio_text.text = "+"+extra_coins+(string.Empty);
			extra_premio_text.Commit();
		}
		
		// The last step of the chain, and the only one that makes Next usable in normal mode.
		activar_boton_siguiente();
		
		
		
		
	}
	void contarmoney(){
		// Called from both the normal and the local test branches, so each result pays out once
		// through moneycontrol.
		mymoneycontrol.sumacoins(totalmoney , false);
	}
	
	/// <summary>
	/// The disabled look is alpha 60 of 255 on the sprite and its text; turning off the BoxCollider
	/// is what actually blocks taps.
	/// </summary>
	void desactivar_boton_reiniciar() {
		btn_reiniciar.color = new Color32(255, 255, 255, 60);
		txt_reiniciar.color = new Color32(255, 255, 255, 60);
		BoxCollider box_collider_2 = btn_reiniciar.GetComponent<BoxCollider>();
	    if (box_collider_2)
	        box_collider_2.enabled = false;

	}
	void activar_boton_reiniciar() {
		btn_reiniciar.color = new Color32(255, 255, 255, 255);
		txt_reiniciar.color = new Color32(255, 255, 255, 255);
		BoxCollider box_collider_2 = btn_reiniciar.GetComponent<BoxCollider>();
	    
	    if (box_collider_2)
	        box_collider_2.enabled = true;
	}
	void desactivar_boton_siguiente() {
		btn_siguiente.color = new Color32(255, 255, 255, 60);
		txt_siguiente.color = new Color32(255, 255, 255, 60);
		BoxCollider box_collider_2 = btn_siguiente.GetComponent<BoxCollider>();
	    if (box_collider_2)
	        box_collider_2.enabled = false;

	}
	void activar_boton_siguiente() {
		btn_siguiente.color = new Color32(255, 255, 255, 255);
		txt_siguiente.color = new Color32(255, 255, 255, 255);
		BoxCollider box_collider_2 = btn_siguiente.GetComponent<BoxCollider>();
	    
	    if (box_collider_2)
	        box_collider_2.enabled = true;
	}
	
	void Update() {
	}
	
	void comparte_en_facebook() {
	} 
	
	void go_to_main_menu() {
	
		// Test mode returns to ServerMaps. Level test mode goes back to the editor scene with
		// MODE_LEVEL_EDITOR set. Otherwise main loads after 0.3 s.
		if(DeadHunter.MODE_TEST_LOCALMISSION){
			DeadHunter.MODE_TEST_LOCALMISSION = false;
			Application.LoadLevel("ServerMaps");
		}
		if (!DeadHunter.MODE_LEVEL_TEST) {
			Invoke("go_to_main_menu2",0.3f);		
		} else {
			DeadHunter.MODE_LEVEL_TEST = false;
			DeadHunter.MODE_LEVEL_EDITOR = true;
			Application.LoadLevel(LoadMission.scenename);
		}
	
	}
	
	void go_to_main_menu2() {
		Application.LoadLevel("main");
	}
	
	void go_to_weapon_shop() {
		// The shop reads shop_show_id_weapon to open on the lent weapon.
		DeadHunter.shop_show_id_weapon = id_weapon;
		Invoke("go_to_weapon_shop2",0.3f);
	}
	
	void go_to_weapon_shop2() {
		Application.LoadLevel("tienda");
	}
	
	void go_to_improve_weapon() {
		Application.LoadLevel("improveweapon");		
	}
	
	public void reiniciar() {

		// Every third call (the counter reaches 3 and resets to 0) may show a power-up offer
		// instead of restarting.
		DeadHunter.counter_show_offer_powerups ++;
		
		if(DeadHunter.counter_show_offer_powerups > 2){
			DeadHunter.counter_show_offer_powerups = 0;
			if (DeadHunter.spankys_usados == 0 || DeadHunter.hollowbullets_usados == 0 || DeadHunter.radarcells_usados == 0 || DeadHunter.not_recomended_requeriments_weapon > 0) {
				// Each unused power-up adds its own entry, and the pack (5) is added four times,
				// so with one unused power-up the pack is picked 4 times out of 5. Entry 4 is
				// added when the weapon was below the recommended requirements for a mission that
				// has one.
				List<int> offers_powerups = new List<int>();
				if (DeadHunter.spankys_usados == 0) {
					offers_powerups.Add(1);
				}
				if (DeadHunter.hollowbullets_usados == 0) {
					offers_powerups.Add(2);
				}
				if (DeadHunter.radarcells_usados == 0) {
					offers_powerups.Add(3);
				}
				if(DeadHunter.spankys_usados == 0 || DeadHunter.hollowbullets_usados == 0 || DeadHunter.radarcells_usados == 0){
					offers_powerups.Add(5);
					offers_powerups.Add(5);
					offers_powerups.Add(5);
					offers_powerups.Add(5);
				}
				if (DeadHunter.not_recomended_requeriments_weapon > 0 && LoadMission.mission_recomended_weapon != 0) {
					offers_powerups.Add(4);
				}
				int last_map_unblock_app = SaveLoadData.loadInt("last_map_unblocked", 1);
				int last_type_unblock_app = SaveLoadData.loadInt("last_type_mission_unblocked", 1);
				int mission_number_unblocked_app = SaveLoadData.loadInt("last_mission_number_unblocked", 1);
				

				bool ispassedTutorial = true;
				// The tutorial check uses saved unlock progress: map 1, type 1, mission below 6
				// still counts as tutorial, and then no offer is shown.
				if(last_map_unblock_app == 1 && last_type_unblock_app == 1 && mission_number_unblocked_app < 6){
					ispassedTutorial = false;
				}
				
				if (offers_powerups.Count > 0 && ispassedTutorial) {
					int offerrandom = UnityEngine.Random.Range(0,offers_powerups.Count);
					int uioffer =offers_powerups[offerrandom];
					bool offershow = true;
					
					
					switch(uioffer){
						case 1:
							GameObject clone = Instantiate(Resources.Load ("Prefabs/ui_offer_powerups_spankys") ) as GameObject;
							offershow = true;
							break;
						case 2:
							GameObject clone2 = Instantiate(Resources.Load ("Prefabs/ui_offer_powerups_bullets") ) as GameObject;
							offershow = true;
							break;
						case 3:
							GameObject clone3 = Instantiate(Resources.Load ("Prefabs/ui_offer_powerups") ) as GameObject;
							break;
						case 4:
							GameObject clone4 = Instantiate(Resources.Load ("Prefabs/ui_offer_powerups_weapon") ) as GameObject;
							break;
						case 5:
							GameObject clone5 = Instantiate(Resources.Load ("Prefabs/ui_offer_powerups_iappack") ) as GameObject;
							offershow = true;
							break;
					}
					// While an offer panel is open both buttons are disabled, and the early return
					// means no heart is spent.
					if(offershow){
						desactivar_boton_reiniciar();
	    				desactivar_boton_siguiente();
	    			}
					
					return;
				}
			}
		}	
		
		if (!heartscontrol) {
      			heartscontrol = FindObjectOfType<HeartsControl>().GetComponent<HeartsControl>();
		}
		
		// presstoplay blocks a second press from spending another heart. One heart is spent and
		// the scene loads 0.5 s later; with no hearts the energy panel opens and both buttons are
		// enabled again.
		if (!heartscontrol.presstoplay){
			if (heartscontrol.actual_hearts > 0) {
				heartscontrol.presstoplay = true;
				heartscontrol.delete_heart();
				Invoke("load_game_scene",0.5f);
				if(myadmob){
					myadmob.check_if_show_instertitial();
					if(DeadHunter.show_admob)
						myadmob.request_instertitial();
				}
			} else {
				heartscontrol.show_more_energy();
				activar_boton_reiniciar();
				activar_boton_siguiente();
			}
			
		}
	}
	
	void load_game_scene() {
		// Falls back to the room scene when the mission has no scene name, whether it is null or
		// empty.
		string escena = "room";
		if (LoadMission.scenename != string.Empty && LoadMission.scenename != null) {
			escena = LoadMission.scenename;
		}
		Application.LoadLevel(escena);
	}
	void replay_video(){
	}
	void share_video(){
	}
}
