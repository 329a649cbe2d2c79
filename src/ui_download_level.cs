/*
 * Lets the player fetch a community level by its code and then play it. DownloadLevel reuses a
 * copy under myLocalScenes or fetches one from the editor server, and a 10-second Invoke timeout
 * can abandon the request. play_downloadedlevel then checks region unlock, locked superzombies and
 * hearts before play_downloadedlevel_2 starts the scene load. The fields codename, isdownloading
 * and reload_mainscene are shared by the coroutine, the timeout, the error handlers and cancel. A
 * separate top-list file is refreshed in the background, and getRandomCode reads it to offer a
 * random code that is not already a local map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ui_download_level : MonoBehaviour {

	/// <summary>
	/// Found in the scene, or created from the UI_LOADING_SCENE prefab in Start when none exists.
	/// </summary>
	ui_loading_scene myloader;
	/// <summary>
	/// Base folder set by checkLocalPath; every path here is built only after that call.
	/// </summary>
	string filepath;
	/// <summary>
	/// Level code from the input field, the URL launch or getRandomCode; it names both the local
	/// file and the server file.
	/// </summary>
	string codename;
	public tk2dUITextInput textinput;
	public GameObject btn_download;
	public tk2dTextMesh ui_downloading_text;
	private AsyncOperation async = null;
	/// <summary>
	/// True while DownloadLevel waits on the server; TimeOutDownload acts only when this is true,
	/// and cancel will not close the window while it is.
	/// </summary>
	bool isdownloading;
	/// <summary>
	/// Once set, later calls to play_downloadedlevel cannot spend a second heart.
	/// </summary>
	bool pressplay;
	bool existerandomlist;
	public tk2dTextMesh inputtextmesh;
	/// <summary>
	/// getRandomCode accepts a code only when this lookup found a ServerMaps request object.
	/// </summary>
	ServerMapsRequest myservermaps;

	void Start () {
		ui_downloading_text.gameObject.SetActive(false);
		myloader = GameObject.FindObjectOfType<ui_loading_scene>();
		if(!myloader){
			GameObject go = Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
			myloader = go.GetComponent<ui_loading_scene>();
		}
		DeadHunter.is_ui_window_opened = true;

		// A level passed in by URL is downloaded at once; clearing both statics makes that request
		// one-shot, so reopening the window does not repeat it.
		if (DeadHunter.downloadFromURL && DeadHunter.URLLevel.Length>0) {
			codename=DeadHunter.URLLevel;
			textinput.Text=codename;
			DeadHunter.downloadFromURL=false;
			DeadHunter.URLLevel=string.Empty;
			press_download();
		}
		else{
			textinput.SetFocus();				
		}

		// The top-list refresh starts on both branches.
		StartCoroutine(DownloadTopLevelsFirst());


		myservermaps= GameObject.FindObjectOfType<ServerMapsRequest>();

	}
	
	void Update () {
	
	}

	/// <summary>
	/// Copies the typed code and, if an earlier attempt hid the download button, brings the button
	/// back and hides the status text.
	/// </summary>
	void update_codename(){
		codename = textinput.Text;
		if(btn_download.activeSelf == false){
			btn_download.SetActive(true);
			ui_downloading_text.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The button is hidden before the coroutine starts, so a second press cannot start a parallel
	/// download.
	/// </summary>
	void press_download(){
		btn_download.SetActive(false);
		ui_downloading_text.gameObject.SetActive(true);
		ui_downloading_text.text = LoadLanguage.gettext("DOWNLOADING")+"...";
		ui_downloading_text.Commit();
		StartCoroutine(DownloadLevel(codename));
	}

	public void play_downloadedlevel(){
		// A stored editorplus preference of "Z" skips both the region gate and the superzombie
		// gate below.
		bool playertester=false;
		string ed2 = PlayerPrefs.GetString("editorplus","A");
		if(ed2=="Z"){
			playertester=true;
		}

		// The mission info is loaded before the gates because they read region and superzombie
		// data from local_map_selected.
		ServerMaps.local_map_selected = ServerMaps.get_local_mission_info(codename);
		ServerMaps.carga_local_mision_inLoadMission(codename,1);

		DeadHunter.is_ui_window_opened=false;

		// Region 1 always passes; for example, region 3 with region_unlocked_3 stored as 0 is
		// blocked, and reload_mainscene makes a later cancel reload the ServerMaps scene.
		if(SaveLoadData.loadInt("region_unlocked_"+ServerMaps.local_map_selected.region,0)==0 && ServerMaps.local_map_selected.region!=1 && !playertester){
			//no tiene desbloqueada la region
			ui_downloading_text.text = LoadLanguage.gettext("UNLOCK REGION")+" "+ServerMaps.local_map_selected.region+" "+LoadLanguage.gettext("TO PLAY THIS LEVEL");
			ui_downloading_text.Commit();
			isdownloading = false;
			reload_mainscene = true;
			return;
		}
		// Builds a space-separated list of the included superzombies whose ids are not in the
		// permitted list.
		if(ServerMaps.local_map_selected.hasZombiesBlocked && !playertester){
			string tmpzombiesbloqueados="";
			foreach (int idarm in ServerMaps.local_map_selected.superzombies_included){
				if(!ServerMaps.superzombies_permitted.Contains(idarm)){

					int indexw = ServerMaps.list_zombies_id.IndexOf(idarm);
					// Ids missing from the list give -1 and are not named.
					if(indexw!=-1){
						string namew = ServerMaps.list_zombies_names[indexw];
						tmpzombiesbloqueados+=namew+" ";
						Debug.Log("zombies bloqueados:"+namew);
					}
					
				}
			}
			reload_mainscene=true;
			ui_downloading_text.text = LoadLanguage.gettext("CONTAINS A SUPERZOMBIE LOCKED")+":"+tmpzombiesbloqueados;
			ui_downloading_text.Commit();
			isdownloading=false;
			return;
		}

		// Acts only when presstoplay is unset. With hearts above zero it spends one heart and
		// schedules play_downloadedlevel_2 after 0.1 s. With no hearts it shows the energy offer
		// and calls cancel.
		HeartsControl hearts = GameObject.FindObjectOfType<HeartsControl>().GetComponent<HeartsControl>();
		if(!hearts.presstoplay){
			int heart=hearts.actual_hearts;
			if(heart>0){
				if(!pressplay){
					pressplay=true;
					hearts.presstoplay=true;
					hearts.delete_heart();
					Invoke("play_downloadedlevel_2",0.10f);
					DeadHunter.is_ui_window_opened=false;
				}
			}
			else{
				hearts.show_more_energy();
				cancel();
			}
		}
	}
	/// <summary>
	/// Repeats the mission load, switches to local-mission test mode rather than editor mode, and
	/// starts loading the mission scene asynchronously.
	/// </summary>
	void play_downloadedlevel_2(){
		ui_downloading_text.text = LoadLanguage.gettext("LOADING")+"...";
		ui_downloading_text.Commit();
		ServerMaps.local_map_selected = ServerMaps.get_local_mission_info(codename);
		ServerMaps.carga_local_mision_inLoadMission(codename,1);
		DeadHunter.MODE_TEST_LOCALMISSION=true;
		DeadHunter.MODE_LEVEL_LOCAL_EDITOR=false;
		async = Application.LoadLevelAsync(LoadMission.scenename);
		Load();
	}
	IEnumerator Load()	{
		yield return async;
	}


	/// <summary>
	/// Set by a failed region or superzombie check so that cancel returns to the ServerMaps scene.
	/// </summary>
	bool reload_mainscene;
	/// <summary>
	/// The scene reload happens whether or not a download is running. The window closes only when
	/// idle, and StopAllCoroutines also ends any top-list refresh still pending.
	/// </summary>
	void cancel(){

		if(reload_mainscene){
			 Application.LoadLevel("ServerMaps");
		}

		if(!isdownloading){
			DeadHunter.is_ui_window_opened=false;
			StopAllCoroutines();
			Destroy(this.gameObject); 
		}
	}

	/// <summary>
	/// Cancelling the pending timeout keeps it from firing later over this message; after 2 s,
	/// CodigoNoExiste2 brings back the download button.
	/// </summary>
	void CodigoNoExiste(){
		CancelInvoke("TimeOutDownload");
		isdownloading=false;
		ui_downloading_text.text = LoadLanguage.gettext("EL CODIGO NO EXISTE");
		ui_downloading_text.Commit();
		Invoke("CodigoNoExiste2",2.0f);
	}
	void CodigoNoExiste2(){
		isdownloading=false;
		btn_download.SetActive(true);
		ui_downloading_text.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same recovery path as CodigoNoExiste, with a connection message instead.
	/// </summary>
	void Nointernet(){
		CancelInvoke("TimeOutDownload");
		isdownloading=false;
		ui_downloading_text.text = LoadLanguage.gettext("NO SE PUEDE CONECTAR EN ESTE MOMENTO");
		ui_downloading_text.Commit();
		Invoke("CodigoNoExiste2",2.0f);
	}

	/// <summary>
	/// Current level request; TimeOutDownload disposes it and sets it to null, which DownloadLevel
	/// checks after resuming.
	/// </summary>
	WWW w ;
	/// <summary>
	/// Armed 10 s after a server request starts; it does nothing if the download already finished
	/// or failed.
	/// </summary>
	void TimeOutDownload(){
		if(isdownloading){
			if(w!=null){
				Debug.Log("Dispose www!");
				w.Dispose();
				w=null;
			}
			Nointernet();
		}
	}

	/// <summary>
	/// Tries, in order: a path check, the local copy, then the server. Every exit either plays the
	/// level or reports through CodigoNoExiste or Nointernet.
	/// </summary>
	public IEnumerator DownloadLevel (string filename) {
				isdownloading=true;
				checkLocalPath();
				string url = filepath +"myLocalScenes/"+ filename + ".txt";
				// For example, the code "../topbest" resolves to the top-list file outside
				// myLocalScenes/, so it is reported as a code that does not exist.
				if(!IsInsideFolder(url, filepath +"myLocalScenes/")){
					CodigoNoExiste();
					yield break;
				}
				// A local copy plays without any network traffic and without counting as a
				// download.
				if(System.IO.File.Exists(url)==true){
					Debug.Log("El archivo que quiere descargar ya existe en local");
					ui_downloading_text.text = LoadLanguage.gettext("ARCHIVO YA DESCARGADO ANTERIORMENTE");
					ui_downloading_text.Commit();
					isdownloading=false;
					play_downloadedlevel();
					yield break;
				}
				// The timeout is armed before the request so that a stalled request is still
				// abandoned.
				Invoke("TimeOutDownload",10.0f);
				string myurl = DeadHunter.ZHunterEditorURL+"levels/"+ filename + ".txt";
				Debug.Log("Downloading Web Map: " + myurl);

				w = new WWW(myurl);
				yield return w;
				// TimeOutDownload disposed and dropped the request: it has reported already.
				if (w == null) yield break;
		if (w.error != null) {
			
			// A failed request is reported as a missing code while the device has a network, and
			// as a connection problem otherwise.
			if(Application.internetReachability!=NetworkReachability.NotReachable){
				Debug.Log("Error attempting to load scene server txt: " + w.error);
				CodigoNoExiste();
			}
			else{
				Nointernet();
			}
		}
		else {
				// The file is saved first because play_downloadedlevel reads the mission back from
				// local storage by codename; the download counter and metrics run after it
				// returns.
				System.IO.File.WriteAllBytes(url, w.bytes);
				Debug.Log("Downloaded Succesfully: " + url);
				isdownloading=false;
				CancelInvoke("TimeOutDownload");
				play_downloadedlevel();
				int mapasdescargados = PlayerPrefs.GetInt("mapdescargados",0);
				PlayerPrefs.SetInt("mapdescargados",mapasdescargados+1);
				Metricas.flurry_logDownloadLevelEditor(filename);
				if(DeadHunter.sendGA){
					GameAnalyticsSDK.GA_Design.NewEvent("DownloadLevelEditor");
				}

		}
	}

	/// <summary>
	/// Both paths are made absolute, and a separator is added to the root so that a sibling such as
	/// myLocalScenesX does not match by prefix. The comparison is ordinal, and any exception from
	/// GetFullPath counts as outside.
	/// </summary>
	private bool IsInsideFolder(string path, string folder){
		try{
			string full = Path.GetFullPath(path);
			string root = Path.GetFullPath(folder);
			if(!root.EndsWith(Path.DirectorySeparatorChar.ToString())){
				root += Path.DirectorySeparatorChar;
			}
			return full.StartsWith(root, System.StringComparison.Ordinal);
		}
		catch(System.Exception){
			return false;
		}
	}

	public void linktoGenera(){
		Application.OpenURL("http://www.gamestudio.example/facebookgames/zhunter");
	}

	/// <summary>
	/// Reloads the top list and makes up to 30 random picks. A pick is accepted only if it is 4
	/// characters long, myservermaps exists and no local map has that path. With one or no codes
	/// every try fails, and the input stays unchanged.
	/// </summary>
	void getRandomCode(){
		btn_download.SetActive(true);
		ui_downloading_text.gameObject.SetActive(false);
		Load_TOPFILE_content();
		//escoger el code de la lista asignarle el nombre del edito a la variable del code
		bool founded = false;
		int maxtries=0;
		while(!founded){
			maxtries++;
			if(maxtries>30){
				Debug.Log("has BUSCADO DEMASIADO!");
				return;
			}
			if(toprandomcodes!=null && toprandomcodes.Count>1){
				int rndcode = Random.Range(0,toprandomcodes.Count);
				string code = toprandomcodes[rndcode];
				Debug.Log("radn code:"+code);
				if(code.Length==4 && myservermaps){
					bool in_local_range=false;
					foreach(ServerMaps.mapainfo map in myservermaps.local_mapainfos){
						if(map.path==code && !in_local_range){
							in_local_range=true;                                         
                        }
                    }
					if(in_local_range==false){
						founded=true;
						codename=code;
						// Writes the code to the label, the field and the mesh so the display
						// matches, then update_codename copies it back into codename.
						textinput.inputLabel.text = code;
						textinput.Text = code;
						inputtextmesh.text = code;
						update_codename();
						update_codename();
					}
				}
				
			}
		}
	}

	/// <summary>
	/// Phones use persistentDataPath, the Windows player uses dataPath, and every other platform
	/// uses dataPath/Resources; each result ends with "/".
	/// </summary>
	public void checkLocalPath(){		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			filepath = Application.persistentDataPath + "/";
		}else{			
			if (Application.platform == RuntimePlatform.WindowsPlayer){
				filepath = Application.dataPath + "/";
			}else{
				filepath = Application.dataPath + "/Resources/";
			}
		}
	}

	/// <summary>
	/// First field of each top-list line; null until Load_TOPFILE_content finds the file.
	/// </summary>
	List<string> toprandomcodes;

	/// <summary>
	/// StartCoroutine runs DownloadTopLevels until its request yields, so the existence check below
	/// sees the file as it was before this refresh.
	/// </summary>
	public IEnumerator DownloadTopLevelsFirst () {
		
		string filename = "topbest";
		checkLocalPath();
		
		
		string url = filepath +""+ filename + ".txt";
		Debug.Log("DownloadTopLevels topbest:"+url);

		StartCoroutine(DownloadTopLevels());

		if(System.IO.File.Exists(url)==true){
			Debug.Log("El archivo topbest que quiere descargar ya existe en local");
			existerandomlist=true;
			yield break;
			
		}

	}
	/// <summary>
	/// On success the top list file is overwritten with the server copy.
	/// </summary>
	public IEnumerator DownloadTopLevels () {
		
		string filename = "topbest";
		checkLocalPath();
		
		
		string url = filepath +""+ filename + ".txt";
		Debug.Log("DownloadTopLevels topbest:"+url);


		// On failure the old local file is kept; existerandomlist turns false only when a network
		// is reachable.
		string myurl = DeadHunter.ZHunterEditorURL+"levels/"+ filename + ".txt";
		Debug.Log("Downloading Top Levels: " + myurl);
		
		WWW wt = new WWW(myurl);
		yield return wt;
		if (wt.error != null) {
			
			if(Application.internetReachability!=NetworkReachability.NotReachable){
				Debug.Log("Error attempting to load topbest server txt: " + wt.error);
				existerandomlist=false;
			}

		}
		else {
			System.IO.File.WriteAllBytes(url, wt.bytes);
			Debug.Log("Downloaded Succesfully topbest: " + url);
			existerandomlist=true;
		}
	}

	/// <summary>
	/// A missing file leaves the previous list, or null, in place. Otherwise the list is rebuilt,
	/// keeping the text before the first ';': "ABCD;120" gives "ABCD", and an empty line gives an
	/// empty entry that getRandomCode's length check skips.
	/// </summary>
	private void Load_TOPFILE_content() {



		string namefile = "topbest";
		Debug.Log("LOAD topbest content");
		checkLocalPath();
		
		string filename = filepath + "" + namefile + ".txt";

		if (!System.IO.File.Exists(filename)==true) {
			return;
		}
		
		
		StreamReader theReader = new StreamReader(filename);
		toprandomcodes = new List<string> ();
		using(StreamReader sr = new StreamReader(filename)){
			string line;
			while((line = sr.ReadLine()) != null) {
				
				string[] parameters2 = line.Split (";" [0]);
				
				toprandomcodes.Add(parameters2 [0]);
				Debug.Log("code añadido:"+parameters2 [0]);
			}
		}
		theReader.Close();
		Debug.Log("hay "+toprandomcodes.Count+" random missions in the top file");		
		
	}

	/// <summary>
	/// Sends the contents of topbest_upload.txt, re-encoded as UTF-8, to uploader_simple.php as
	/// topbest.txt with overwrite set. The outcome is only logged.
	/// </summary>
	public IEnumerator UploadLevelTop () {
		
		string filename = "topbest";
		checkLocalPath();
		
		
		string fullnameeditor = filepath +""+ filename + "_upload.txt";
		Debug.Log("local upload topbest:"+fullnameeditor);


		StreamReader theReader = new StreamReader(fullnameeditor);
		
		byte[] levelData = System.Text.Encoding.UTF8.GetBytes(theReader.ReadToEnd());
		theReader.Close();
		
		WWWForm form = new WWWForm();
		MonoBehaviour.print("form created ");
		form.AddField("action", "level upload");
		form.AddField("MAX_FILE_SIZE","5000000");
		form.AddField("file","file");
		form.AddField("overwrite","yes");
		
		form.AddBinaryData("file", levelData,filename+".txt", "text/txt");
		MonoBehaviour.print("binary data added ");
		WWW w = new WWW(DeadHunter.ZHunterEditorURL +"uploader_simple.php", form);
		MonoBehaviour.print(w.url);
		MonoBehaviour.print("www created");
		yield return w;
		Debug.Log("Resultado subir top best:"+w.text);
		if (w.error!=null) {
			
			MonoBehaviour.print("error");
			MonoBehaviour.print(w.error);
			
		}
		else if(w.uploadProgress==1 || w.isDone){
			MonoBehaviour.print("Subido el top best");
		}	
	}

}
