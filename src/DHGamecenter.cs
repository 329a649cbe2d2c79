/*
 * Links the game to Google Play Games Services: it signs in, shows the player name and the
 * zombies-killed total, submits that total, unlocks achievements and toggles the related buttons.
 * OnEnable and OnDisable pair every GPGManager subscription with its removal, so the handlers run
 * only while the component is enabled. Start loads the score and runs Starting 0.1 seconds later.
 * Starting tries one silent sign-in per session, guarded by the static
 * DeadHunter.googleplay_try_connection, and on a later pass refreshes the name, score and
 * achievements if signed in. The PlayerPrefs key goopleplay_NOconnect, set to 1 after a failed or
 * absent sign-in, stops automatic attempts until a sign-in succeeds.
 */
using UnityEngine;

public class DHGamecenter : MonoBehaviour {
	
	public tk2dTextMesh score_text, name_text;
	public int score;
	
	private bool isreportscore;
	private string leaderboard_id = "com.peltara.zhunter.leaderboard.totalzombies";
	
	private string nameplayer = string.Empty;
	
	public GameObject icon_gamecenter,login_googleplay_obj, achievement_button,leaderboard_button,googleplayservices_obj;
	public tk2dSprite login_googleplay_sprite;


    void OnEnable()
    {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
        GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
        GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
    }


    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
        GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
        GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
    }

    private void authenticationSucceededEvent(string result)
    {
        Debug.Log("authenticationSucceededEvent: " + result);
        // Marking the attempt as made stops Starting from launching another silent sign-in, and
        // resetting goopleplay_NOconnect to 0 re-enables the automatic path on later visits.
        DeadHunter.googleplay_try_connection = true;
        PlayerPrefs.SetInt("goopleplay_NOconnect",0);
        getPlayerInfo();
        ui_check_google_connection();

        // The goldforgg key makes the 3-spanky bonus one-time: with 5 saved, 8 is written, and
        // every ui_consumibles in the scene refreshes to show it.
        if (!PlayerPrefs.HasKey("goldforgg")){
            PlayerPrefs.SetInt("goldforgg", 1);
            int spankys = SaveLoadData.loadInt("spankys", 0);
            int new_spankys = spankys + 3;
            SaveLoadData.saveInt("spankys", new_spankys);
            ui_consumibles[] uis = FindObjectsOfType<ui_consumibles>();
            foreach(ui_consumibles uiconsu in uis){
                uiconsu.update_values();
            }
            if (DeadHunter.sendGA)
            {
                GameAnalyticsSDK.GA_Design.NewEvent("ConnectToGooglePlus:OnDay" + DeadHunter.actualday);
            }
        }

    }

    private void authenticationFailedEvent(string error)
    {

        Debug.Log("authenticationFailedEvent: " + error);
        DeadHunter.googleplay_try_connection = true;
        // Storing 1 makes Starting skip all automatic sign-in from now on, leaving only
        // ConnectGoogle or the leaderboard and achievement buttons to start one.
        PlayerPrefs.SetInt("goopleplay_NOconnect", 1);



        ui_check_google_connection();
    }

    private void licenseCheckFailedEvent()
    {
        Debug.Log("licenseCheckFailedEvent");
    }

    private void unlockAchievementFailedEvent(string achievementId, string error)
    {
        Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
    }

    private void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
    {
        Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
    }




	// Use this for initialization
	void Start () {
		score = SaveLoadData.loadInt ("zombies_killed", 0);

		score_text.text = score + string.Empty;
		score_text.Commit ();
		Invoke ("Starting", 0.1f);
	}

	void Starting(){
        // A missing key reads as 0, so a fresh install takes the automatic path.
        if (PlayerPrefs.GetInt("goopleplay_NOconnect", 0) == 0){

            if (!DeadHunter.googleplay_try_connection){
                Debug.Log("PlayGameServices.authenticate");
                DeadHunter.googleplay_try_connection = true;
                PlayGameServices.attemptSilentAuthentication();
            }
            else
            {
                if (PlayGameServices.isSignedIn())
                {
                    getPlayerInfo();
                    reportScore();
                    check_logros();
                }
                else
                {
                    // Only a player with no stored value is opted out here; a 0 left by an earlier
                    // success is kept, so the next visit checks again.
                    if (!PlayerPrefs.HasKey("goopleplay_NOconnect"))
                    {
                        PlayerPrefs.SetInt("goopleplay_NOconnect", 1);
                    }
                }
            }
		}
		// Runs on every path, so the buttons match the sign-in state even when no attempt was
		// made.
		ui_check_google_connection();
	}




	private void ui_check_google_connection(){

        if (PlayGameServices.isSignedIn()){

            login_googleplay_obj.SetActive(false);
            achievement_button.SetActive(true);
            leaderboard_button.SetActive(true);
            googleplayservices_obj.SetActive(true);
        } else {


            login_googleplay_obj.SetActive(true);
            achievement_button.SetActive(false);
            leaderboard_button.SetActive(false);
            googleplayservices_obj.SetActive(false);
            // The sign-in button sprite is chosen by language, for example language es selects the
            // sprite named gsignin_es.
            login_googleplay_sprite.spriteId = login_googleplay_sprite.GetSpriteIdByName("gsignin_" + LoadLanguage.language);
		}
	}

	public void ConnectGoogle(){
        PlayGameServices.authenticate();
    }

    /// <summary>
    /// Falls back to an interactive sign-in when the player is signed out, instead of opening the
    /// leaderboards.
    /// </summary>
    public void goLeaderboard() {
        //Leaderboard
        if (PlayGameServices.isSignedIn()){
            PlayGameServices.showLeaderboards();
        }else{
            PlayGameServices.authenticate();
        }
    }


	/// <summary>
	/// Same fallback as goLeaderboard: signed-out players are sent to sign in rather than to the
	/// achievements screen.
	/// </summary>
	public void goAchievement() {
		//Achievements UI	
		if (PlayGameServices.isSignedIn()){
            PlayGameServices.showAchievements();
		}else{
            PlayGameServices.authenticate();
		}
    }


	public void reportScore (){
		// A total above DeadHunter.max_zombies_killed is submitted as 0, and the field itself is
		// overwritten, so check_logros, which runs next in Starting, also sees 0.
		if (score>DeadHunter.max_zombies_killed) {
			score = 0;
		}
        PlayGameServices.submitScore("LEADERBOARD_ID_PLACEHOLDER",score);
        Debug.Log("report Score: " + score + " to GOOGLE PLAY");
    }

    private void check_logros(){
        // Each achievement is sent once: its logro_N flag is set before the unlock call and blocks
        // repeats. The first three follow regions 2 to 4 being unlocked, the fourth any nonzero
        // mode_extreme, and the fifth a score of at least 500.
        if ((SaveLoadData.loadInt("region_unlocked_2", 0) == 1) && (PlayerPrefs.GetInt("logro_1", 0) != 1))
        {
           PlayerPrefs.SetInt("logro_1", 1);
           PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_1_PLACEHOLDER", true);
        }
        if ((SaveLoadData.loadInt("region_unlocked_3", 0) == 1) && (PlayerPrefs.GetInt("logro_2", 0) != 1))
        {
           PlayerPrefs.SetInt("logro_2", 1);
           PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_2_PLACEHOLDER", true);
        }
        if ((SaveLoadData.loadInt("region_unlocked_4", 0) == 1) && (PlayerPrefs.GetInt("logro_3", 0) != 1))
        {
           PlayerPrefs.SetInt("logro_3", 1);
           PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_3_PLACEHOLDER", true);
        }
        if ((SaveLoadData.loadInt("mode_extreme", 0) != 0) && (PlayerPrefs.GetInt("logro_4", 0) != 1))
        {
           PlayerPrefs.SetInt("logro_4", 1);
           PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_4_PLACEHOLDER", true);
        }
        if ((score >= 500) && (PlayerPrefs.GetInt("logro_5", 0) != 1))
        {
           PlayerPrefs.SetInt("logro_5", 1);
           PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_5_PLACEHOLDER", true);
        }
    }

    void logOut() {
        PlayGameServices.signOut();
		// After signing out, the scene named main is loaded again so its UI starts in the
		// signed-out state.
		Application.LoadLevel("main");
    }

	void getPlayerInfo(){
        name_text.text = PlayGameServices.getLocalPlayerInfo().name;
		name_text.Commit();
	}
}
