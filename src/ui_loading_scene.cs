/*
 * Persistent loading overlay. LoadScene picks a tip, shows the overlay and starts an async scene
 * load. Update shows the progress percentage while that load runs, and OnLevelWasLoaded hides the
 * overlay and resets the state for the next use.
 */
using UnityEngine;
using System.Collections;

public class ui_loading_scene : MonoBehaviour {

	private AsyncOperation async = null;
	public GameObject master;
	public tk2dTextMesh loading_text;
	bool isloading;
	public tk2dTextMesh consejo;
	float timetoload;
	public GameObject manos;

	void Start () {
		// DontDestroyOnLoad lets this object outlive the scene it loads from, so OnLevelWasLoaded
		// can hide the overlay afterwards.
		DontDestroyOnLoad(this);
		master.SetActive(false);
	}
	
	void Update () {
		if(async!=null && isloading){
			// Progress is rounded up: 0.421 shows as 43%.
			int progress = Mathf.CeilToInt(async.progress * 100);
			loading_text.text = LoadLanguage.gettext("LOADING")+"... "+progress+"%";
			loading_text.Commit();

			if(async.progress>= 0.8 && timetoload+3.0f>Time.realtimeSinceStartup){
			}
		}
	}
	/// <summary>
	/// Acts only while a load is pending; it ends the loading state and lets the loaded scene
	/// activate.
	/// </summary>
	void press_continue(){
		if(async!=null){
			isloading=false;
			async.allowSceneActivation = true;
			Load();
		}

	}
	void OnLevelWasLoaded(int level){
		async=null;
		isloading=false;
		master.SetActive(false);
		timetoload=0;
	}
	public void LoadScene(string scenename){
		loading_text.text = LoadLanguage.gettext("LOADING")+"... ";
		loading_text.Commit();
	
		// Random.Range excludes its upper bound, giving tips 0 to lastTipNumber-1. The first two
		// missions of map 1, type 1 force tip 18, and bonus mode then overrides to tip 2; the
		// hands object shows only for tip 18.
		int rndtip=Random.Range(0,DeadHunter.lastTipNumber);
		if(LoadMission.mission_map==1 && LoadMission.mission_type==1 && LoadMission.number_mission<=2){
			rndtip=18;
		}
		if(DeadHunter.MODE_BONUS){
			rndtip=2;
		}
		if(rndtip == 18 && manos){
			manos.SetActive(true);
		}else if(manos){
			manos.SetActive(false);
		}
		consejo.text = LoadLanguage.gettext("tip"+rndtip);

		// A zombie player in multiplayer gets one of three fixed hints instead, since
		// Random.Range(0,3) gives 0, 1 or 2.
		if(DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE){
			int rnd=Random.Range(0,3);
			switch(rnd){
			case 0:
				consejo.text = LoadLanguage.gettext("SE UN ZOMBIE")+": "+LoadLanguage.gettext("Ataca por detras para evitar que pidan ayuda al francotirador");
				break;
			case 1:
				consejo.text = LoadLanguage.gettext("SE UN ZOMBIE")+": "+LoadLanguage.gettext("Morder a un humano y usar las catapultas dan tiempo extra");
				break;
			case 2:
				consejo.text = LoadLanguage.gettext("SE UN ZOMBIE")+": "+LoadLanguage.gettext("Coge las cajas de velocidad para ir mas rapido");
				break;
			}
		}
		consejo.Commit();
		

		master.SetActive(true);
		isloading=true;
		timetoload=Time.realtimeSinceStartup;
		async = Application.LoadLevelAsync(scenename);
		Load();
	}

	IEnumerator Load()	{
		yield return async;
		
	}

}
