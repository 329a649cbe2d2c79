/*
 * Connects the game to Facebook: it starts the SDK, logs the player in, reads their profile, posts
 * their saved kill count as a score, loads the app leaderboard into FBParameters and builds a
 * scrollable list of player rows from it. Control runs as a chain of callbacks: FacebookInit,
 * FacebookSetInit, LoginCallback, OnLoggedIn, GetMeCallBack, UpdateScore, ScoresCallback, then
 * create_ui_list_players, GetAppRequest and onFBAppRequestComplete. Pending app requests then mark
 * rows as friends who asked for a dog or as the player's own row holding received dogs. Selecting
 * a row opens a panel for sending, requesting or collecting dogs, each limited by a cooldown
 * stored in PlayerPrefs or EncryptedPlayerPrefs and shown by one-second Invoke loops. Any failed
 * step calls NoConnection, which shows either the login panel or the no-connection panel depending
 * on the stored fb_publish flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;


/// <summary>
/// Scene component that owns the Facebook panels; rows created from player_template call back into
/// it through fb_player_info.myfacebook.
/// </summary>
public class DHFacebook : MonoBehaviour
{
	/// <summary>
	/// Even when set, Start logs in automatically only if the device is online and fb_publish was
	/// stored as 1 by an earlier successful login.
	/// </summary>
	public bool initOnStart;
	/// <summary>
	/// When set, NoConnection fills the list from FBParameters.sample_friends instead of leaving
	/// the player on the login panel.
	/// </summary>
	public bool sample_friends=false;
	/// <summary>
	/// When set, GetAppRequest loads FBParameters.sample_notifications instead of querying
	/// me/apprequests, and consumed dog requests are not deleted on the server.
	/// </summary>
	public bool sample_notifications=false;
	
	 string _userId = null;
	 bool _canUserUseFacebookComposer = false;
 bool _hasPublishPermission = false;
 bool _hasPublishActions = false;

  	/// <summary>
  	/// myfbstate holds one of these values so dialogCompletedEvent knows which app-request dialog
  	/// has just closed; it acts on SENDLIFE and REQUESTLIFE.
  	/// </summary>
  	public enum FACEBOOK_STATE{
	 	NONE=0,
		DISABLE=1,
		LOGIN=2,
		GETME=3,
		GETFRIENDS=4,
		GETSCORES=5,
		GETPICTURES=6,
		SENDLIFE=7,
		REQUESTLIFE=8,
		INVITEFRIENDS=9,
		LIFERECEIVED=10
	}
	
	FACEBOOK_STATE myfbstate=FACEBOOK_STATE.NONE;

	//Login Panel
	bool onepersession=false;
	
	int _bestScore = -1;
	public int bestScore { get { return _bestScore; } }
	string _currentId;
	public string currentId { get { return _currentId; } }
	
	public GameObject ui_container_login;
	public tk2dTextMesh ui_login_gold_value;
	public tk2dTextMesh ui_login_dogs_value;
	public GameObject ui_container_login_gold;
	public GameObject ui_container_players;
	public GameObject ui_container_login_noconection;
	
	public tk2dUIScrollableArea scrollableArea;
	public Transform content_list;
	public GameObject player_template;
	public GameObject more_friends_template;
	/// <summary>
	/// players_obj, players_ids, players_pos, players_names and players_scores are parallel lists
	/// that create_ui_list_players rebuilds together; index i in each is leaderboard entry i in
	/// FBParameters, and IndexOf on players_ids gives the row of a Facebook id.
	/// </summary>
	public List<GameObject> players_obj;
	public List<string> players_ids;
	public List<int> players_pos;
	public List<string> players_names;
	public List<double> players_scores;
	
	/// <summary>
	/// Indexed the same way as players_ids; its situation field drives the panel: 0 plain row, 1
	/// the friend asked for a dog, 2 the player's own row holding received dogs.
	/// </summary>
	public List<fb_player_info> players_info_scripts;
	
	/// <summary>
	/// Facebook id of the selected row, or "" after de_selected_player; it is also the suffix of
	/// the per-friend cooldown keys in PlayerPrefs and EncryptedPlayerPrefs.
	/// </summary>
	public string id_selected;
	public int id_selected_pos;
	
	public GameObject ui_panel;
	public GameObject ui_panel_standard;
	public GameObject ui_panel_received_dog;
	public GameObject ui_panel_requested_dog;
	public GameObject ui_panel_newfriends;
	public tk2dTextMesh ui_requested_title;
	public tk2dTextMesh ui_received_title;
	public tk2dTextMesh ui_btn_getnewfriends_reward;
	
	public GameObject ui_btn_getdog;
	public tk2dTextMesh ui_panel_newfriends_reward;
	/// <summary>
	/// Number of leaderboard entries beyond the stored maxfbfriends count; ScoresCallback sets it
	/// and aceptar_reward_newfriends pays it out and sets it back to 0.
	/// </summary>
	int newfriends=0;
	
	public tk2dTextMesh countertext;
	public tk2dTextMesh countertext2;
	public tk2dTextMesh countertext_request;
	
	public tk2dSlicedSprite btn_send_dog1;
	public tk2dSlicedSprite btn_send_dog2;
	public tk2dSlicedSprite btn_request_dog1;
	
	
	//Send dogs
	public long diference_inseconds;      // Number of seconds I have to wait to send next dog.
	int lastdog_sent_date=0;             
	public bool can_send_dogs=false;
	
	/// <summary>
	/// Set by counterdown_getdogs and check_can_get_dog from the global last_dog_get timestamp;
	/// getDogsFromRequests returns at once while it is false.
	/// </summary>
	public bool can_get_dogs=false;
	
	//request dogs
	public long diference_inseconds_request;      // Number of seconds I have to wait to request next dog.
	int lastdog_request_date=0;             
	public bool can_request_dogs=false;
	
	
	string btn_senddog_text;
	string btn_requestdog_text;
	
	/// <summary>
	/// Stays false until me/apprequests answers without error, and until then selected_player
	/// ignores taps, so no panel opens before row situations are known.
	/// </summary>
	bool isApprequestCompleted=false;
	
	public GameObject loading_player_obj;
	
	 bool getting_leaderboard_once=false;
	 
	 /// <summary>
	 /// Parallel lists rebuilt by update_notifications_ui: the id of each gift request sent to this
	 /// player by someone in the list, and that sender's name at the same index.
	 /// </summary>
	 public List<string> dog_received_requestids;
	 public List<string> dog_received_friendsnames;
	 
	 bool intentado_segunda_conexion_facebook=false;
	 
	AppExit appexit;
	
	private static Dictionary<string, string> profile = null;
	private static Dictionary<string, string> email;
	private static List<object> scores;
	bool admitounfallo;
	private static List<object> appRequests;
		
	public GameObject everyplayOBJ;
	

 public GameObject masterA; //Everything except the banners, a.k.a game objects
 public GameObject bannerA; //Currently active top banner
 public Transform pointA; //The location where we want the upper banner to be when it's visible
 public Transform pointB; // The location where we want the upper banner to be when it's hidden


	
	/// <summary>
	/// Logs the error when there is one, otherwise logs the result object through Utils.logObject.
	/// </summary>
	void completionHandler( string error, object result )
	{
		if( error != null )
			Debug.LogError( error );
		else
			Utils.logObject( result );
	}
		
	
	// Use this for initialization
	void Start () 
	{
		
		
		// Every panel starts hidden; the login or no-connection panel only appears later through
		// NoConnection.
		ui_container_login_noconection.SetActive(false);
		loading_player_obj.SetActive(false);
		ui_container_players.SetActive(false);
		ui_panel_newfriends.SetActive(false);
		ui_panel.SetActive(false);
		
		if(initOnStart){
			
			if(Application.internetReachability!=NetworkReachability.NotReachable){
				
				// A player who never finished a login has fb_publish 0 and gets the login panel
				// from NoConnection instead of an automatic login dialog.
				if(PlayerPrefs.GetInt("fb_publish")==1){
					FacebookInit();	}
				else{
					NoConnection();	}
			}else{NoConnection();	}
		}
		check_everyplay();
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		// Stops the pending counterdown ticks so they do not keep firing on a disabled component.
		CancelInvoke();
	}

	void check_everyplay()
	{
	
	}

	void open_everyplay()
	{
	
	}
	
	/// <summary>
	/// Clears the stored login flags and FBParameters, then starts the login chain again; since
	/// fb_publish is now 0, a later failure shows the login panel and not the no-connection panel.
	/// </summary>
	void Facebook_initiallogging()
	{
		PlayerPrefs.SetInt("fblogged",0);  
		PlayerPrefs.SetInt("fb_publish",0);  
		
		FBParameters.reset_values();
		
		Debug.Log("Facebook reset logout");
		
		onepersession=false;
	
	FacebookInit();
	}
	
	/// <summary>
	/// Moves the game objects to pointB and the top banner to pointA by setting positions directly;
	/// OnLoggedIn does the same move.
	/// </summary>
	void OpenUIFB()
	{
		// All objects are moved by updating their position
    masterA.transform.position = pointB.position; //Hide the game
    bannerA.transform.position = pointA.position; //Reveal the banner
	}
	
	
	/// <summary>
	/// Does nothing while offline. Otherwise: an uninitialised SDK goes through FB.Init with
	/// FacebookSetInit as its callback, an initialised SDK that is logged in goes straight to
	/// OnLoggedIn, and one that is logged out goes to FacebookSetInit to show the login dialog.
	/// </summary>
	void FacebookInit(){
		
		if(Application.internetReachability!=NetworkReachability.NotReachable)
		{
		if(ui_container_login)
		{
			// The login panel is hidden and the loading object shown while the callback chain
			// runs; ScoresCallback or NoConnection hides the loading object again.
			ui_container_login.SetActive(false);
		}
		if(loading_player_obj)
		{
			loading_player_obj.SetActive(true);
		}
			
		if(!FB.IsInitialized){
		FB.Init(FacebookSetInit, OnHideUnity);
		}
		else{
		if(FB.IsLoggedIn){
		OnLoggedIn();
		}else{
		FacebookSetInit();
		}
		}
		}
	}
	
	private void OnHideUnity(bool isGameShown)
    {
    }
	
	
	void FacebookSetInit()
	{
		
		Debug.Log("FacebookSetInit isloggedIn: "+ FB.IsLoggedIn);
		
		if(!FB.IsLoggedIn)
		{
	   // All three permissions are asked for in one comma-separated string; the outcome arrives in
	   // LoginCallback.
	   FB.Login("email,publish_actions,user_games_activity",LoginCallback);
	   
		}
		else
		{
			OnLoggedIn();	
		}
	}
	
	
	void LoginCallback(FBResult result)
	{
		Debug.Log("LoginCallback isloggedIn: "+ FB.IsLoggedIn);
		Debug.Log("LoginCallback isloggedIn Result: "+ result.Text);
		
		
		
		// On a cancelled or failed login NoConnection runs first, while fb_publish still has its
		// stored value, and then facebook_logout clears the flags and reloads the main scene.
		if(FB.IsLoggedIn){
		
		OnLoggedIn();
		} 
		else
		{
		NoConnection();
		
		facebook_logout();
		
		}
	}
	
	
	void OnLoggedIn()
	{
	Debug.Log("MI UserId DE FACEBOOK ES: "+FB.UserId);
	// The requested fields match the keys GetMeCallBack reads from the response.
	FB.API("/me?fields=id,first_name,email", Facebook.HttpMethod.GET, GetMeCallBack);
	
    masterA.transform.position = pointB.position;
    bannerA.transform.position = pointA.position;
	}
	
	void GetMeCallBack (FBResult result)
  	{
		Debug.Log("APICallback");
		
		// On an error nothing is stored and the chain stops here.
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			NoConnection();
			return;
		}
		
		// Every profile has "first_name"; a player who declined the email permission, or has no
		// email, answers none and is kept with an empty one.
		profile = Util.DeserializeJSONProfile(result.Text);
		email= Util.DeserializeJSONEmail(result.Text);
		if(!email.ContainsKey("email")){ email["email"]=""; }
	
		Debug.Log("MI NOMBRE DE FACEBOOK ES: "+profile["first_name"]);
		Debug.Log("MI EMAIL DE FACEBOOK ES: "+email["email"]);
		
		// userId is later compared with request recipients and list ids, and userName is put into
		// the dog dialog messages.
		FBParameters.userId=FB.UserId;
		FBParameters.userName= profile["first_name"];
		FBParameters.email=email["email"];
		
		
		// Marks a finished login, so the next Start logs in by itself and NoConnection shows the
		// no-connection panel instead of the login panel.
		PlayerPrefs.SetInt("fb_publish",1);
		
		//Checking logged for firsttime in order to get gold.
		check_premio_primerlogin();
		
		 // The saved kill count goes up as this player's score; the leaderboard is fetched only in
		 // UpdateScore, after this post has answered.
		 int zombieskilled=SaveLoadData.loadInt("zombies_killed",0);
		 Debug.Log("UpdateScore Send "+zombieskilled);
		 var qParams = new Dictionary<string, string>();
		 qParams["score"] =zombieskilled.ToString();
		 FB.API("/me/scores", Facebook.HttpMethod.POST,UpdateScore,qParams);
	}
	
	/// <summary>
	/// Pays the first-login reward once, kept by the persisted fbinitialgold flag: at 0 it becomes
	/// 1, the gold control gets gold_for_login_facebook coins and dogs_received grows by
	/// dogs_for_login_facebook; at 1 nothing is paid. Every ui_consumibles in the scene is then
	/// refreshed so the new totals show.
	/// </summary>
	void check_premio_primerlogin()
	{
		if(FB.IsLoggedIn){
		
		PlayerPrefs.SetInt("fblogged",1);  
		
		int fbinitialgold=SaveLoadData.loadInt("fbinitialgold",0);
		if(fbinitialgold==0){
			SaveLoadData.saveInt("fbinitialgold",1,false);
			// Requires a goldcontrol component in the loaded scene.
			goldcontrol gcontrol=FindObjectOfType<goldcontrol>();
			gcontrol.sumacoins(DeadHunter.gold_for_login_facebook);
			
			int dogs_received=SaveLoadData.loadInt("dogs_received",0);
			dogs_received+=DeadHunter.dogs_for_login_facebook;
			SaveLoadData.saveInt("dogs_received",dogs_received,false);
			
			can_send_dogs=true;
			can_request_dogs=true;
			
			ui_consumibles[] objs;
			objs=FindObjectsOfType<ui_consumibles>();
		foreach(ui_consumibles val in objs)
		{
			val.update_values();
		}
		}}
	}
	
	/// <summary>
	/// A failed score post only logs a warning; the leaderboard is still requested while the
	/// session is valid, otherwise NoConnection runs.
	/// </summary>
	void UpdateScore (FBResult result)
	{
	
	Debug.Log("UpdateScore Result"+result.Text);
	
	if (result.Error != null)
		{
			Debug.LogWarning("UpdateScore ERROR:"+result.Error);
		}
		
		if(FB.IsInitialized && FB.IsLoggedIn)
		{
		// Asks for each entry's score and user, at most 20 entries.
		FB.API("/app/scores?fields=score,user.limit(20)",Facebook.HttpMethod.GET,ScoresCallback,null);
		}
		else
		{
			NoConnection();
		}
	}
	
	
	
	// Gets the friend list of the player
	void ScoresCallback(FBResult result)
	{
		int zombieskilled=SaveLoadData.loadInt("zombies_killed",0);
		
		Debug.Log("ScoresCallback");
		Debug.Log(result.Text);
		
		if (result.Error != null)
		{
			Debug.LogError("ScoresCallback ERROR:"+result.Error);
			NoConnection();
			return;
		}
		
		// Get the list of registered users
		scores = new List<object>();
		List<object> scorelist = Util.DeserializeScores(result.Text);
		
		Debug.Log("ScoresCallback scorelist count:"+scorelist.Count);
		
		// With an empty leaderboard only the loading object is hidden; the FBParameters lists and
		// the row UI keep their previous contents.
		if(scorelist.Count==0)
		{
			if(loading_player_obj){loading_player_obj.SetActive(false);}
			return;
		}
		
		// The three lists are recreated and filled in response order, so index i in names, scores
		// and ids always describes the same entry.
		FBParameters.userListNames=new List<string>();
		FBParameters.userListScores=new List<double>();
		FBParameters.userListIDs=new List<string>();
		
		FBParameters.leaderboardTotal=scorelist.Count;
		FBParameters.leaderboardCount=0;
		
		foreach(object score in scorelist)
		{
			// Each entry is cast and read by key, so it needs a "user" object with "id" and "name"
			// and a "score" value.
			var entry = (Dictionary<string, object>) score;
			var user = (Dictionary<string, object>) entry["user"];          
			
				string userId        = (string) user["id"];
		    	string userFirstName = (string) user["name"];
				
				int newscore=getScoreFromEntry(entry);
		
					Debug.Log("Facebook Friend:" +userFirstName + "  score:" +newscore);
								
				FBParameters.userListNames.Add(userFirstName);
				FBParameters.userListScores.Add(newscore);
				FBParameters.userListIDs.Add(userId);
				
				scores.Add(entry);
		}
	
	
	
	if(ui_container_login)
	{
		if(ui_container_login!=null){
		ui_container_login.SetActive(false);
		}
	}
	
	if(ui_container_login_noconection)
	{
		if(ui_container_login_noconection!=null){
		ui_container_login_noconection.SetActive(false);
		}
	}
		
	
	// The leaderboard data is stored in every scene, but the panels and rows are only touched in
	// the scene named "main".
	if(Application.loadedLevelName=="main"){
		
		// With the default of 1, a leaderboard of 4 entries gives newfriends 3 and the reward
		// panel shows "+" money_for_each_fb_friend times 3; the list itself is then built only
		// after the reward is accepted.
		int maxfriends=SaveLoadData.loadInt("maxfbfriends",1);
		
		if(FBParameters.userListScores.Count>maxfriends)
		{
			newfriends=FBParameters.userListScores.Count-maxfriends;
			ui_panel_newfriends.SetActive(true);
			ui_panel_newfriends_reward.text="+"+(DeadHunter.money_for_each_fb_friend*newfriends);
			ui_panel_newfriends_reward.Commit();
		}
		else
		{
			// With no new friends the reward button just shows the per-friend amount and the list
			// is built at once.
			ui_btn_getnewfriends_reward.text="+"+DeadHunter.money_for_each_fb_friend;
			ui_btn_getnewfriends_reward.Commit();
			ui_panel_newfriends.SetActive(false);
			
			ui_container_players.SetActive(true);
			create_ui_list_players();
		}
		
		if(loading_player_obj)
		{loading_player_obj.SetActive(false);}
	}

	}
	
	/// <summary>
	/// Convert.ToInt32 takes whatever numeric type the JSON parser boxed; a value outside the int
	/// range throws OverflowException.
	/// </summary>
	int getScoreFromEntry(object obj) {
	Dictionary<string,object> dict = (Dictionary<string,object>) obj;
	return Convert.ToInt32(dict["score"]);
	}
		
		
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	/// <summary>
	/// If fb_publish is 1, the player has logged in before, so only the no-connection panel is
	/// shown. Otherwise the login panel appears, the loading object is hidden and the first-login
	/// reward amounts are shown unless fbinitialgold says the reward was already paid.
	/// </summary>
	void NoConnection()
	{
		if(PlayerPrefs.GetInt("fb_publish")==1)
		{
			
			if(ui_container_login_noconection)
			{
				ui_container_login_noconection.SetActive(true);
			}
			
			return;
		}
		
		if(ui_container_login)
		{
			ui_container_login.SetActive(true);
		}
		if(loading_player_obj)
		{
			loading_player_obj.SetActive(false);
		}
		
		
		int bongold=SaveLoadData.loadInt("fbinitialgold",0);
		if(bongold==1)
		{
			if(ui_container_login_gold)
			{
				ui_container_login_gold.SetActive(false);
			}
		}
		else
		{
			ui_login_gold_value.text="+"+DeadHunter.gold_for_login_facebook;
			ui_login_gold_value.Commit();
			ui_login_dogs_value.text="+"+DeadHunter.dogs_for_login_facebook;
			ui_login_dogs_value.Commit();
			ui_container_login_gold.SetActive(true);
		}
		
		
		
		
		// Sample mode swaps the login panel for a list built from sample data.
		if(sample_friends)
		{	
			FBParameters.sample_friends();
			ui_container_login.SetActive(false);	
			create_ui_list_players();
			ui_container_players.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Sets both publish flags to true, so the branch taken is the call to
	/// OnEventFacebookReauthorizationSucceeded.
	/// </summary>
	void sessionOpenedEvent() 
	{
		onepersession=false;
		if(onepersession==true){
		return;
		}
		
		if(ui_container_login)
		{
			ui_container_login.SetActive(false);
		}
		
		_hasPublishPermission=true;
		
		_hasPublishActions=true;
		
		Debug.Log("OnEventFacebookLogin  _hasPublishPermission: "+_hasPublishPermission + "     _hasPublishActions: "+_hasPublishActions);
		
		if(!_hasPublishActions)
		{
			string[] permissions = new string[]{ "publish_actions", "publish_stream"};
		}
		else
		{
			OnEventFacebookReauthorizationSucceeded();
		}
	}
	
	/// <summary>
	/// Stores fb_publish 1 and, when fblogged is 0, sets it to 1 and pays the same one-time
	/// first-login reward as check_premio_primerlogin, guarded by fbinitialgold; then it hides the
	/// login panel.
	/// </summary>
	void OnEventFacebookReauthorizationSucceeded()
	{
		onepersession=false;
		
		if(onepersession==true){
		return;
		}
		
		
		
		bool islogged=true;
		
		if(!islogged)
		{
			Debug.Log( "OnEventFacebookReauthorizationSucceeded SESION NO VALIDA" );
			return;
		}
		
		_hasPublishPermission=true;
		_hasPublishActions=true;
		
		
		bool hasUserGamesActivity=true;
	
		Debug.Log( "OnEventFacebookReauthorizationSucceeded  _hasUserGamesActivity: "+hasUserGamesActivity + "     _hasPublishActions: "+_hasPublishActions);

		if(_hasPublishActions){
		PlayerPrefs.SetInt("fb_publish",1);  
		}
		
		if(hasUserGamesActivity){
		PlayerPrefs.SetInt("fb_publish",1);  
		}
		
		int fblogged=PlayerPrefs.GetInt("fblogged");
		if(fblogged==0 && hasUserGamesActivity)
		{
			
			
			PlayerPrefs.SetInt("fblogged",1);  
			fblogged=1;
			
			int fbinitialgold=SaveLoadData.loadInt("fbinitialgold",0);
			if(fbinitialgold==0){
			
			SaveLoadData.saveInt("fbinitialgold",1,false);
			goldcontrol gcontrol=FindObjectOfType<goldcontrol>();
			gcontrol.sumacoins(DeadHunter.gold_for_login_facebook);
			
			int dogs_received=SaveLoadData.loadInt("dogs_received",0);
			dogs_received+=DeadHunter.dogs_for_login_facebook;
			SaveLoadData.saveInt("dogs_received",dogs_received,false);
			
			can_send_dogs=true;
			can_request_dogs=true;
			
			ui_consumibles[] objs;
			objs=FindObjectsOfType<ui_consumibles>();
		foreach(ui_consumibles val in objs)
		{
			val.update_values();
		}
		
			}
		}
		
		Debug.Log("OnEventFacebookReauthorizationSucceeded: fblogin:"+fblogged +"    _hasPublishActions:"+_hasPublishActions);
		
		if(fblogged==0 || !hasUserGamesActivity)
		{
			NoConnection();
		}
	else{
	
	Debug.Log( "OnEventFacebookReauthorizationSucceeded: Facebook reautorizacion con exito" );
	
	if(ui_container_login)
	{
		ui_container_login.SetActive(false);
	}
	
		if(onepersession==false){
		onepersession=true;
		}
	}

	}
	
	
	/// <summary>
	/// Sets both flags to true and stores fb_publish and fblogged as 1.
	/// </summary>
	void OnEventFacebookReauthorizationFailed()
	{
		_hasPublishPermission=true;
		_hasPublishActions=true;
		
		Debug.Log("OnEventFacebookReauthorizationFailed  _hasPublishPermission: "+_hasPublishPermission + "     _hasPublishActions: "+_hasPublishActions);
		
		if(_hasPublishActions){
		PlayerPrefs.SetInt("fb_publish",1);  
		}
		
		int fblogged=PlayerPrefs.GetInt("fblogged");
		if(fblogged==0 && _hasPublishActions){
			PlayerPrefs.SetInt("fblogged",1);  
			fblogged=1;
		}
		
		if(!_hasPublishPermission && !_hasPublishActions)
		{
				
				if(intentado_segunda_conexion_facebook==false)
				{
					Debug.Log("Facebook SEGUNDO INTENTO!!");
				}
				
		}
	}
	
	void OnEventFacebookGraphRequestSucceeded(object obj)
    {
        Debug.Log("OnEventFacebookGraphRequestSucceeded");
    }
	
	// Regoge la informacion del formulario
	void dialogCompletedEvent( FBResult result)
	{
		// A dialog closed without sending answers no request id: nothing was sent.
		if(result.Error!=null || !result.Text.Contains("\"request\"")){
			// On an error, or with no request id in the answer, myfbstate goes back to NONE and no
			// cooldown starts.
			myfbstate=FACEBOOK_STATE.NONE;
			return;
		}
		// The state is cleared before acting, so each dialog is handled once; a send starts the
		// per-friend cooldown and consumes a matching request, and a request restarts the request
		// cooldown.
		if(myfbstate==FACEBOOK_STATE.SENDLIFE){
			myfbstate=FACEBOOK_STATE.NONE;
			sendDogFromRequests();
		}
		
		if(myfbstate==FACEBOOK_STATE.REQUESTLIFE){
			myfbstate=FACEBOOK_STATE.NONE;
			reset_request_dogs();
		}
	}

	
	
	void alertButtonClicked( string text )
	{
		Debug.Log( "alert button clicked: " + text );
	}
	
	/// <summary>
	/// Example: maxfbfriends 1, a leaderboard of 4, newfriends 3 and max_friends_rewards 2 pays 2
	/// times money_for_each_fb_friend and stores 4, so those friends are not paid again. Without a
	/// moneycontrol in the scene nothing is paid and the panel stays open.
	/// </summary>
	void aceptar_reward_newfriends()
	{
		moneycontrol mycontrol=FindObjectOfType<moneycontrol>();
		if(mycontrol)
		{
			int fb_max_friends=SaveLoadData.loadInt("maxfbfriends",1);
			
			int new_max_friends=Mathf.Max(fb_max_friends, FBParameters.userListScores.Count);
			SaveLoadData.saveInt("maxfbfriends",new_max_friends,false);
			
			int paid_newfriends=Mathf.Min(DeadHunter.max_friends_rewards, newfriends);
			mycontrol.sumacoins(paid_newfriends*DeadHunter.money_for_each_fb_friend);
			
			newfriends=0;
			ui_panel_newfriends.SetActive(false);
			
			ui_btn_getnewfriends_reward.text="+"+DeadHunter.money_for_each_fb_friend;
			ui_btn_getnewfriends_reward.Commit();
			
			ui_container_players.SetActive(true);
			create_ui_list_players();
		}
		Debug.Log( "aceptar reward new friends final" );
	}
	
	
	/// <summary>
	/// Finds the tapped row by id, starts that friend's request countdown, refreshes every row's
	/// highlight and then opens the panel under the row for the row's situation. The player's own
	/// row opens nothing unless it holds received dogs (situation 2).
	/// </summary>
	public void selected_player(string idselected)
	{
		if(isApprequestCompleted==false)
		{
			return;
		}
		
		id_selected=idselected;
		
		id_selected_pos=players_ids.IndexOf(idselected);
		
		check_player_request_dogs();
		
		//Activamos o no la jugador seleccionado
		foreach(fb_player_info info in players_info_scripts)
		{
			if(info.ui_id_string!=id_selected)
			{
				info.isselected=false;
			}
			info.update_info();
		}
		
		//Mi player no salgo nada.
		if(id_selected==FBParameters.userId && players_info_scripts[id_selected_pos].situation!=2)
		{
			ui_panel.SetActive(false);
			return;
		}
		
		ui_panel.SetActive(true);
		// The panel is parented to the row so it scrolls with the list.
		ui_panel.transform.parent=players_obj[id_selected_pos].transform;
		ui_panel.transform.position=players_obj[id_selected_pos].transform.position;
		
		
		switch(players_info_scripts[id_selected_pos].situation)
		{
			case 0:
			
			ui_panel_standard.SetActive(true);
			ui_panel_received_dog.SetActive(false);
			ui_panel_requested_dog.SetActive(false);
			
			counterdown();
			
			break;
			
			case 1:
			ui_panel_standard.SetActive(false);
			ui_panel_received_dog.SetActive(false);
			ui_panel_requested_dog.SetActive(true);
			
			ui_requested_title.text=players_names[id_selected_pos]+" "+LoadLanguage.gettext("wants a dog");
			ui_requested_title.Commit();
			
			break;
			
			case 2:
			ui_panel_standard.SetActive(false);
			ui_panel_received_dog.SetActive(true);
			ui_panel_requested_dog.SetActive(false);
			
			// With at least one received gift the collect countdown starts; with more than one,
			// appexit.namesfromdogs gets one message per sender.
			int dogscount=dog_received_requestids.Count; 
			if(dogscount>=1)
			{
				counterdown_getdogs();
			}
			if(dogscount>1)
			{
				
				int i=0;
				if(appexit){
				appexit.namesfromdogs=new List<string>();}
				foreach(string friendname in dog_received_friendsnames)
				{
				i++;
				string dog_message=friendname +" "+LoadLanguage.gettext("send you a dog")+"!";
				int segund=i*DeadHunter.GetOneDogEverySeconds;
					
					if(appexit){appexit.namesfromdogs.Add(dog_message);}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Shared countdown for collecting dogs, not tied to a friend. Example: last_dog_get 1000,
	/// GetOneDogEverySeconds 3600 and now 2000 give 2600 s, shown as 0:43:20, with the button
	/// hidden and another tick in one second. CancelInvoke first keeps a single tick pending.
	/// </summary>
	void counterdown_getdogs()
	{
		CancelInvoke("counterdown_getdogs");
			
		int lastdog_get_date=PlayerPrefs.GetInt("last_dog_get",0);
		int nexttimesenddog=lastdog_get_date+DeadHunter.GetOneDogEverySeconds;
		int timetonextsend=nexttimesenddog-(int)ConvertTime.convert_seconds(DateTime.Now);
		
		int tsHour = timetonextsend / 3600;
		int tsMinute = ((timetonextsend % 3600) / 60);
		int tsSecound = (timetonextsend % 3600) % 60;
		
		string tsSec = (tsSecound > 9 ? string.Empty + tsSecound : "0" + tsSecound);
		
		// Only minutes are clamped; negative parts appear only when timetonextsend is 0 or less,
		// and then the wait text is not used.
		tsMinute=tsMinute>0 ? tsMinute:0;
		string tsMin = (tsMinute > 9 ? string.Empty + tsMinute : "0" + tsMinute);
		
		
		if(timetonextsend>0)
		{
			can_get_dogs=false;
			ui_btn_getdog.SetActive(false);
			Invoke("counterdown_getdogs",1f);
		}
		else{
			can_get_dogs=true;
			ui_btn_getdog.SetActive(true);
		}
		
		
		if(can_get_dogs)
		{
			
			if(dog_received_friendsnames.Count>0){
				ui_received_title.text=dog_received_friendsnames[0]+" "+LoadLanguage.gettext("send you a dog")+"!"+LoadLanguage.gettext("Get Now!");
			}
			
		}
		else
		{
			ui_received_title.text=LoadLanguage.gettext("wait")+" "+tsHour+":"+tsMin+":"+tsSec+" "+LoadLanguage.gettext("to receive a dog");
		}
		ui_received_title.Commit();
	}
		
	/// <summary>
	/// Does the same cooldown check as counterdown_getdogs, but without the UI or the ticking.
	/// </summary>
	void check_can_get_dog()
	{
		int lastdog_get_date=PlayerPrefs.GetInt("last_dog_get",0);
		int nexttimesenddog=lastdog_get_date+DeadHunter.GetOneDogEverySeconds;
		int timetonextsend=nexttimesenddog-(int)ConvertTime.convert_seconds(DateTime.Now);
		
		if(timetonextsend>0)
		{
			can_get_dogs=false;
		}
		else
		{
			can_get_dogs=true;
		}
	}
	
	
	/// <summary>
	/// Detaching the panel from its row keeps it alive when create_ui_list_players destroys the
	/// rows right after this call.
	/// </summary>
	public void de_selected_player()
	{
		id_selected="";
		id_selected_pos=0;
		
		foreach(fb_player_info info in players_info_scripts)
		{
			info.isselected=false;	
			info.update_info();
		}
		
		ui_panel.transform.parent=null;
		ui_panel.SetActive(false);
	}
	
	
	// Creamos la lista de highscores. Mios y de los de mi friendlist
	void create_ui_list_players()
	{
		//Borramos.
		if(players_obj.Count>0)
		{
			de_selected_player();
			foreach(GameObject obj in players_obj)
			{
				Destroy(obj);
			}
		}
		
		
		// The template stays hidden and only its clones are shown.
		player_template.SetActive(false);
		
		players_obj=new List<GameObject>();
		players_ids= new List<string>();
		players_names= new List<string>();
		players_pos= new List<int>();
		players_scores= new List<double>();
		players_info_scripts= new List<fb_player_info>();
		

		// Rows are placed 9 units apart going down from the template; the last row's y puts the
		// more-friends entry 20 units below it.
		float lastY_position=0;
		
		for(int i=0;i<FBParameters.userListScores.Count;i++)
		{
			//Instanciamos un Template a partir de otro
			GameObject uiobj=Instantiate (player_template, player_template.transform.position-new Vector3(0, 9*i, 0), Quaternion.identity) as GameObject;
			
			
			//Add information to the objects
			players_obj.Add(uiobj);
			uiobj.name="player"+i;
			
			//Activamos el template
			uiobj.SetActive(true);
			
			//Lo añadimos al contenedor
			uiobj.transform.parent=content_list;
			
			//Get the object
			fb_player_info info=uiobj.GetComponent<fb_player_info>();
			// Gives the row a reference back to this component, which it uses to call the
			// selection methods.
			info.myfacebook=this;
			players_info_scripts.Add(info);
			
			
			//POSICION
			players_pos.Add(i);
			// Ranks shown to the player start at 1, while players_pos stores the zero-based index.
			info.ui_pos_string=(i+1)+"";
			
			//NOMBRE
			players_names.Add(FBParameters.userListNames[i]);
			info.ui_name_string=FBParameters.userListNames[i];
			
			//ID
			players_ids.Add(FBParameters.userListIDs[i]);
			info.ui_id_string=FBParameters.userListIDs[i];
			
			
			//SCORES
			players_scores.Add(FBParameters.userListScores[i]);
			info.ui_score_string=FBParameters.userListScores[i]+"";
			
			// Every row starts at situation 0; GetAppRequest at the end of this method sets
			// situations 1 and 2 again from pending requests.
			info.situation=0;
			info.update_info();
			
			lastY_position=uiobj.transform.position.y;
		}
		
		more_friends_template.transform.position=new Vector3(more_friends_template.transform.position.x, lastY_position-20, more_friends_template.transform.position.z);
		
		
		
		// Scroll length grows 11 units per row plus 25; for 5 rows it is 80.
		scrollableArea.ContentLength=FBParameters.userListScores.Count*11+25;
		
		counterdown();
		
		GetAppRequest();
	}
	

	
	/// <summary>
	/// Per-friend send cooldown from the key "last_dog_send_to" plus id_selected. Example: sent at
	/// 5000 with OneDogEverySeconds 86400 and now 50000 leaves 41400 s, shown as 11:30:00, with
	/// both send buttons switched to the waiting sprite and another tick in one second. Any
	/// exception is logged and the ticking stops.
	/// </summary>
	void counterdown()
	{
		try {
	
	CancelInvoke("counterdown");
		
		int lastdog_sent_date=PlayerPrefs.GetInt("last_dog_send_to"+id_selected,0);
		int nexttimesenddog=lastdog_sent_date+DeadHunter.OneDogEverySeconds;
		int timetonextsend=nexttimesenddog-(int)ConvertTime.convert_seconds(DateTime.Now);
		Debug.Log("id_selected:"+id_selected+"    nexttimesenddog:"+nexttimesenddog+"    timetonextsend:"+timetonextsend);
		
		int tsHour = timetonextsend / 3600;
		int tsMinute = ((timetonextsend % 3600) / 60);
		int tsSecound = (timetonextsend % 3600) % 60;
		
		string tsSec = (tsSecound > 9 ? string.Empty + tsSecound : "0" + tsSecound);
		
		tsMinute=tsMinute>0 ? tsMinute:0;
		string tsMin = (tsMinute > 9 ? string.Empty + tsMinute : "0" + tsMinute);
		
		
		if(timetonextsend>0)
		{
		can_send_dogs=false;
		Invoke("counterdown",1f);
		btn_senddog_text=LoadLanguage.gettext("wait")+" "+tsHour+":"+tsMin+":"+tsSec+" "+LoadLanguage.gettext("for send dog to friend");
		can_send_dogs=false;
			
			btn_send_dog1.spriteId=37;
			btn_send_dog2.spriteId=37;
		}
		else{
		can_send_dogs=true;
		
			btn_senddog_text=LoadLanguage.gettext("send dog");
			btn_send_dog1.spriteId=12;
			btn_send_dog2.spriteId=12;
		}
			
		
		countertext.text=btn_senddog_text;
		countertext.Commit();
		countertext2.text=btn_senddog_text;
		countertext2.Commit();
		
		}
		catch (Exception) {
							Debug.Log ("Error en Counterdown");
						}

	}
	
	/// <summary>
	/// A friend with no stored time gets now minus RequestOneDogEverySeconds, which gives a
	/// negative difference, so a request is allowed at once. Otherwise the difference is stored
	/// time plus period minus now; stored 1000, period 3600 and now 2000 give 2600.
	/// </summary>
	void check_player_request_dogs()
	{
		if(EncryptedPlayerPrefs.HasKey("last_dog_date_request"+id_selected)){
		lastdog_request_date=EncryptedPlayerPrefs.GetInt("last_dog_date_request"+id_selected)+DeadHunter.RequestOneDogEverySeconds;
		}
		else{
		
		int	nowtime=(int)ConvertTime.convert_seconds(DateTime.Now)-DeadHunter.RequestOneDogEverySeconds;
		EncryptedPlayerPrefs.SetInt("last_dog_date_request"+id_selected, nowtime);
		
		lastdog_request_date=nowtime;
		can_request_dogs=true;
		}
		
		long now=ConvertTime.convert_seconds(DateTime.Now);
		diference_inseconds_request=lastdog_request_date-now;
		
		CancelInvoke("counterdown_request");
		
		
		counterdown_request();
	}
	
	/// <summary>
	/// Stamps the request time for the selected friend and restarts the countdown from the full
	/// period.
	/// </summary>
	void reset_request_dogs()
	{
		EncryptedPlayerPrefs.SetInt("last_dog_date_request"+id_selected, (int)ConvertTime.convert_seconds(DateTime.Now));
		
		can_request_dogs=false;
		
		
		diference_inseconds_request=DeadHunter.RequestOneDogEverySeconds;
		
		CancelInvoke("counterdown_request");
		
		
		counterdown_request();
	}
	
	
	
	/// <summary>
	/// Counts down by subtracting one per tick from the held difference instead of reading the
	/// clock again, so it only matches real time from the last check or reset; the first call
	/// subtracts one at once.
	/// </summary>
	void counterdown_request()
	{
		diference_inseconds_request--;
		
		int tsHour = (int)diference_inseconds_request / 3600;
		int tsMinute = (int)((diference_inseconds_request % 3600) / 60);
		int tsSecound = (int)((diference_inseconds_request % 3600) % 60);
		
		string tsSec = (tsSecound > 9 ? string.Empty + tsSecound : "0" + tsSecound);
		
		tsMinute=tsMinute>0 ? tsMinute:0;
		string tsMin = (tsMinute > 9 ? string.Empty + tsMinute : "0" + tsMinute);
		
		
		if(diference_inseconds_request>0)
		{
			can_request_dogs=false;
			// Ticking stops once the difference reaches 0, and the button then turns back to
			// ready.
			Invoke("counterdown_request",1f);
			btn_requestdog_text=LoadLanguage.gettext("wait")+" "+tsHour+":"+tsMin+":"+tsSec+" "+LoadLanguage.gettext("for request dog to friend");
		}
		
		update_counterdown_ui_request();
	}
	
	/// <summary>
	/// Sets the send flag, both send button sprites and both counter texts from
	/// diference_inseconds, keeping the last btn_senddog_text while waiting.
	/// </summary>
	void update_counterdown_ui()
	{
		if(diference_inseconds<=0){
			can_send_dogs=true;
			
			btn_senddog_text=LoadLanguage.gettext("send dog");
			btn_send_dog1.spriteId=12;
			btn_send_dog2.spriteId=12;
		}else{
			can_send_dogs=false;
			btn_send_dog1.spriteId=37;
			btn_send_dog2.spriteId=37;
		}
		
		countertext.text=btn_senddog_text;
		countertext.Commit();
		countertext2.text=btn_senddog_text;
		countertext2.Commit();
	}
	
	
	/// <summary>
	/// Same switch for the request button, driven by diference_inseconds_request.
	/// </summary>
	void update_counterdown_ui_request()
	{
		if(diference_inseconds_request<=0){
			can_request_dogs=true;
			
			btn_requestdog_text=LoadLanguage.gettext("REQUEST DOG");
			btn_request_dog1.spriteId=12;
			btn_request_dog1.spriteId=12;
		}else{
			can_request_dogs=false;
			btn_request_dog1.spriteId=37;
			btn_request_dog1.spriteId=37;
		}
		
		countertext_request.text=btn_requestdog_text;
		countertext_request.Commit();
	}
	
	
	
	
	void invitefriends()
	{
		bool the_post_status=false;
		
		if(PlayerPrefs.GetInt("fblogged")==1 && the_post_status==true)
		{
			myfbstate=FACEBOOK_STATE.INVITEFRIENDS;
			
			 var qParams = new Dictionary<string, string>();
			 
			 qParams["title"] =LoadLanguage.gettext("Play Z Hunter!");
			 qParams["data"] ="install";
			 qParams["filters"] ="app_non_users";
			
			qParams["message"] =LoadLanguage.gettext("Play Z Hunter!");
		}
	}
	
	public void invitetoafriend(string idfriend)
	{
		bool the_post_status=false;
		
		if(PlayerPrefs.GetInt("fblogged")==1 && the_post_status==true)
		{
			myfbstate=FACEBOOK_STATE.INVITEFRIENDS;
			
			 var qParams = new Dictionary<string, string>();
			 
			 qParams["app_id"] =FBParameters.fbAppID;
			 qParams["title"] =LoadLanguage.gettext("Play Z Hunter!");
			 qParams["filters"] ="app_non_users";
			
			 qParams["data"] ="install";
			
			qParams["message"] =LoadLanguage.gettext("Play Z Hunter!");
			qParams["to"] =idfriend;
		}
		else
		{
			
			FacebookInit();
		}
	}
	
	/// <summary>
	/// Does nothing during the cooldown. The dialog goes to the one selected friend with
	/// requestgift_keyword as its data, which is how the receiver's update_notifications_ui marks
	/// the request; the result arrives in dialogCompletedEvent.
	/// </summary>
	public void requestdog()
	{
		if(!can_request_dogs){return;}
		
			ui_panel.SetActive(false);
		
		myfbstate=FACEBOOK_STATE.REQUESTLIFE;
		
		
		string defaultOGDescription=LoadLanguage.gettext("Dog for Z Hunter");
		string defaultOGDescription1=FBParameters.userName+" "+LoadLanguage.gettext("wants a Dog");
		
		var qParams = new Dictionary<string, string>();
			qParams["title"] =defaultOGDescription;
			qParams["message"] =defaultOGDescription1;
			qParams["data"] =FBParameters.requestgift_keyword;
			qParams["to"] =id_selected;
			qParams["description"] =LoadLanguage.gettext("Send Me a Dog!");
			qParams["link"] ="http://google.es";
		
		
	string[] to = new string[]{id_selected};
	FB.AppRequest(defaultOGDescription1,to,null,null,1,FBParameters.requestgift_keyword,defaultOGDescription,dialogCompletedEvent);
	}
	
	
	void onRequestDogCompleted(FBResult result)
	{}
	
	/// <summary>
	/// Same dialog flow as requestdog, but it carries gift_keyword, so the receiver sees it as a
	/// dog they were sent.
	/// </summary>
	void senddog_toSelectedfriend()
	{
		if(!can_send_dogs){return;}
		
		myfbstate=FACEBOOK_STATE.SENDLIFE;
		
		
		string defaultOGDescription=LoadLanguage.gettext("Send a dog!");
		string defaultOGDescription1=FBParameters.userName+LoadLanguage.gettext(" sent you a dog");
		
		var qParams = new Dictionary<string, string>();
			qParams["title"] =defaultOGDescription;
			qParams["message"] =defaultOGDescription1;
			qParams["data"] =FBParameters.gift_keyword;
			qParams["to"] =id_selected;
			qParams["description"] =LoadLanguage.gettext("Play Z Hunter");
			qParams["link"] ="http://google.es";
		
		
		string[] to = new string[]{id_selected};
		
		FB.AppRequest(defaultOGDescription1,to,null,null,1,FBParameters.gift_keyword,defaultOGDescription,dialogCompletedEvent);
		
		
	}
	
	/// <summary>
	/// Stamps the per-friend send time first. If the row carried a request id found in
	/// FBParameters, that entry is removed and deleted on the server and the row goes back to
	/// situation 0, with a full cooldown when it was a dog request; otherwise only the cooldown
	/// starts.
	/// </summary>
	void sendDogFromRequests()
	{
		
		string request_id=players_info_scripts[id_selected_pos].notification_id;
		Debug.Log("ENVIAR PERRO a:" +id_selected);
		
		int timeseconds=(int)ConvertTime.convert_seconds(DateTime.Now);
		PlayerPrefs.SetInt("last_dog_send_to"+id_selected,timeseconds);
		Debug.Log("NEXT DOG TO :"+id_selected +"   :"+timeseconds);
		

	if(FBParameters.notification_id.Contains(request_id)){
		int indexnotid=FBParameters.notification_id.IndexOf(request_id);
		if(FBParameters.notification_type[indexnotid]==FBParameters.requestgift_keyword){
			
			//Final counting
			CancelInvoke("counterdown");
			can_send_dogs=false;
			diference_inseconds=DeadHunter.OneDogEverySeconds;
			counterdown();
		}
		
		// All four notification lists lose the same index so they stay aligned.
		FBParameters.notification_id.RemoveAt(indexnotid);
		FBParameters.notification_friendid.RemoveAt(indexnotid);
		FBParameters.notification_fromid.RemoveAt(indexnotid);
		FBParameters.notification_type.RemoveAt(indexnotid);
		
		FBParameters.notifications_counter--;
		
		players_info_scripts[id_selected_pos].situation=0;
		players_info_scripts[id_selected_pos].notification_id="";
		players_info_scripts[id_selected_pos].update_info();
		
		ui_panel.SetActive(false);
		
		if(sample_notifications==false)
		{
			  deleteAppRequest(request_id);
		}
		

	}else{
		
		if(can_send_dogs){
		//Final counting
		CancelInvoke("counterdown");
		can_send_dogs=false;
		diference_inseconds=DeadHunter.OneDogEverySeconds;
		counterdown();
		ui_panel.SetActive(false);}
	}
		
	}
	
	/// <summary>
	/// Walks the received gift ids; the break leaves the loop after the first matching gift, so one
	/// request is consumed per call and countfriends is 0 or 1 before the cap by
	/// max_dogs_received_facebook_each_time. The shared last_dog_get stamp then restarts the
	/// collect cooldown.
	/// </summary>
	public void getDogsFromRequests()
	{
		//Comprobamos que se pueden recibir perros todavia.
		if(!can_get_dogs){return;}
		
		int countfriends=0;
		for(int j=0;j<dog_received_requestids.Count;j++){
			string request_id=dog_received_requestids[j];
			Debug.Log("RECIBIR PERRO:" +request_id);
			
			
			
			if(FBParameters.notification_id.Contains(request_id)){
				int indexnotid=FBParameters.notification_id.IndexOf(request_id);
				if(FBParameters.notification_type[indexnotid]==FBParameters.gift_keyword){
					countfriends++;
					FBParameters.notification_id.RemoveAt(indexnotid);
					FBParameters.notification_friendid.RemoveAt(indexnotid);
					FBParameters.notification_fromid.RemoveAt(indexnotid);
					FBParameters.notification_type.RemoveAt(indexnotid);
					
					FBParameters.notifications_counter--;
					
					if(sample_notifications==false)
					{
						deleteAppRequest(request_id);
					}
					break;
				}
				
		
				
		}
		}
		
		
		int dogs_received=SaveLoadData.loadInt("dogs_received",0);
			dogs_received+=Mathf.Min(countfriends, DeadHunter.max_dogs_received_facebook_each_time);
			SaveLoadData.saveInt("dogs_received",dogs_received,false);
			

		
		int timeseconds=(int)ConvertTime.convert_seconds(DateTime.Now);
		PlayerPrefs.SetInt("last_dog_get",timeseconds);
		
			//Comprobamos si puedo recibir dogs todavia.
			check_can_get_dog();
		
		//Actualizamos numero de PERROS
		ui_consumibles[] objs;
		objs=FindObjectsOfType<ui_consumibles>();
		foreach(ui_consumibles val in objs)
		{
			val.update_values();
		}
		
		// The received dogs belong to the player's own row, which goes back to situation 0.
		int indexuserdata=players_ids.IndexOf(FBParameters.userId);
		players_info_scripts[indexuserdata].situation=0;
		players_info_scripts[indexuserdata].notification_id="";
		players_info_scripts[indexuserdata].update_info();
		
		ui_panel.SetActive(false);
		
	}
	
	
	/// <summary>
	/// In sample mode the notification UI updates at once; any exception is logged.
	/// </summary>
	public void GetAppRequest()
	{
		try {
	  if(sample_notifications==false)
		{
			Debug.Log("Facebook >> GetAppRequest");
			string query = "me/apprequests";

			FB.API(query, Facebook.HttpMethod.GET, onFBAppRequestComplete);
			
		} else {

			FBParameters.sample_notifications();
			update_notifications_ui();
			}
	} catch (Exception) {
							Debug.Log ("Error al get request");
						}
	}
		
	
  	void onFBAppRequestComplete (FBResult result)
  	{
	Debug.Log("onFBAppRequestComplete");
	Debug.Log(result.Text);
	
	// On an error isApprequestCompleted stays false, so rows cannot be selected.
	if (result.Error != null)
		{
			Debug.LogError("onFBAppRequestComplete ERROR:"+result.Error);
			return;
		}
	
		isApprequestCompleted=true;
		appRequests = new List<object>();
		List<object> requestList = Util.DeserializeAppRequest(result.Text);
		
		Debug.Log("onFBAppRequestComplete requestList count:"+requestList.Count);
		Debug.Log("onFBAppRequestComplete: "+result.Text);
		
		// With no requests the flag is already set but the notification lists and row situations
		// keep what they had.
		if(requestList.Count==0)
		{
			return;
		}
		
		// The four lists are rebuilt so one index describes one request; entries without a "data"
		// value are left out.
		FBParameters.notifications_counter=0;
		FBParameters.notification_id=new List<string>();
		FBParameters.notification_type=new List<string>();
		FBParameters.notification_friendid=new List<string>();
		FBParameters.notification_fromid=new List<string>();
		
		foreach(object request in requestList)
		{
			var entry = (Dictionary<string, object>) request;
			Dictionary<string,object> userfrom = (Dictionary<string,object>) entry["from"];
			Dictionary<string,object> userto = (Dictionary<string,object>) entry["to"];
			
			if(entry.ContainsKey("data"))
			{
		    string userRequestType        = (string) entry["data"];
		    string userRequestid        = (string) entry["id"];
		    string userFromId = (string) userfrom["id"];
		    string userTo = (string) userto["id"];
					
				FBParameters.notifications_counter++;
				FBParameters.notification_id.Add(userRequestid);
				FBParameters.notification_type.Add(userRequestType);
				FBParameters.notification_fromid.Add(userFromId);
				FBParameters.notification_friendid.Add(userTo);
				
					Debug.Log("Facebook Request:" +userRequestType +"  userfromId:" +userFromId+" userto:"+userTo);
			}
		}
		
		
		// Row marking only happens in the "main" scene, where AppExit is looked up to receive the
		// sender messages.
		if(Application.loadedLevelName=="main"){
		
		appexit=FindObjectOfType<AppExit>();
		
		update_notifications_ui();
		}
	}
	
	/// <summary>
	/// Rebuilds the received-gift lists and marks rows from requests addressed to this player and
	/// sent by someone in the list. Of several requests for one row, the last one processed sets
	/// that row's notification id.
	/// </summary>
	void update_notifications_ui()
	{
		dog_received_requestids= new List<string>();
		dog_received_friendsnames= new List<string>();
		
		for(int i=0;i<FBParameters.notification_id.Count;i++)
			{
			 
			 if(FBParameters.notification_type[i]==FBParameters.gift_keyword)
			 {
				 if(FBParameters.notification_friendid[i]==FBParameters.userId)
				 {
				 
					 Debug.Log("te han enviado un dog regalo de :"+FBParameters.notification_fromid[i]);
					
					 //Existe en jugadores
					 if(players_ids.Contains(FBParameters.notification_fromid[i]))
					 {
						 
						 
						 //Seleccionamos al jugador y cambiamos situacion
						 int index=players_ids.IndexOf(FBParameters.userId);
						 players_info_scripts[index].situation=2; //regalo
						 players_info_scripts[index].notification_id=FBParameters.notification_id[i];
						 players_info_scripts[index].update_info();
						 
						 
						 dog_received_requestids.Add(FBParameters.notification_id[i]);
						 int indexfriend=players_ids.IndexOf(FBParameters.notification_fromid[i]);
						 dog_received_friendsnames.Add(players_info_scripts[indexfriend].ui_name_string);

					 }
				 }
					 
				}
				
				
			else if(FBParameters.notification_type[i]==FBParameters.requestgift_keyword)
			{
				if(FBParameters.notification_friendid[i]==FBParameters.userId)
				{
					Debug.Log(FBParameters.notification_fromid[i] +" te pide un perro");
					
					if(players_ids.Contains(FBParameters.notification_fromid[i]))
					 {
						 
						 
						 //Seleccionamos al jugador y cambiamos situacion
						 int index=players_ids.IndexOf(FBParameters.notification_fromid[i]);
						 // A dog request marks the sender's row, so selecting that friend shows
						 // the requested panel.
						 players_info_scripts[index].situation=1;
						 players_info_scripts[index].notification_id=FBParameters.notification_id[i];
						 players_info_scripts[index].update_info();

					 }
					
				}
			}
					
			}
	}
	

	/// <summary>
	/// Deletes one request by its id with an HTTP DELETE that carries the access token in the
	/// query; the reply is only logged.
	/// </summary>
	void deleteAppRequest(string id)
	{
	
	Debug.Log("Deleting AppRequests...");
	
    string query = "/" + id + "?access_token=" + FB.AccessToken + "";
	FB.API(query, Facebook.HttpMethod.DELETE, deleteAppRequesDone);
	
	Debug.Log("Facebook >> deleteAppRequest");   

	}
	
	void deleteAppRequesDone(FBResult result)
	{
		Debug.Log("deleteAppRequesDone Result:" +result.Text);	
	}

  

	 /// <summary>
	 /// Logs the error or the result of a delete.
	 /// </summary>
	 private void OnDeleteRequestComplete(string error, object result)
		{
		if( error != null )
		{
		  Debug.Log("error apprequest");
		  return;
		}
		Debug.Log("DELETE REQUEST COMPLETED");
		if( result != null )
		{
		  Debug.Log("DELETE REQUEST COMPLETED: "+result);
		}
		}
  
  
	//Facebook logout
	public void facebook_logout()
	{
		// Clears both stored flags, so the next Start does not log in by itself, empties
		// FBParameters and reloads the main scene, which starts this component again.
		FB.Logout();
		PlayerPrefs.SetInt("fblogged",0);
		PlayerPrefs.SetInt("fb_publish",0);
		intentado_segunda_conexion_facebook=false;
		
		FBParameters.reset_values();
		
		Debug.Log("Facebook logout");
		
		onepersession=false;
		
		Application.LoadLevel("main");
	}
	
	
}
