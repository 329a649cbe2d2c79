/*
 * Runs a timed zombie-play panel. The panel only runs when the "eventoBeZombie" preference is 1
 * and a last-play time is stored. Once a second it compares the current time in seconds with that
 * stored time. After 360 s it slides the panel from pointA up to pointB, finds or creates a scene
 * loader, and switches the preview animators. Before then it shows a countdown in the reminder
 * text. PlayEvent stores the new play time, sets the multiplayer zombie flags, picks a region, and
 * loads its room. It does nothing unless a loader was found, so it only acts after the wait has
 * elapsed.
 */
using UnityEngine;

public class eventoBeZombieUI : MonoBehaviour {

    /// <summary>
    /// Time of the last play, in the seconds produced by ConvertTime.convert_seconds.
    /// </summary>
    private int lasttimeget ;
    private int monedas_actuales ;

    public Animator anim_zombie;
    public Animator anim_human;
    
    
    
    
    public tk2dTextMesh coinstext,remembertext;
    public Transform pointA,pointB;
    
    public GameObject master,masterRem;
    /// <summary>
    /// Keeps the slide-in and the loader lookup from repeating every second once the wait is over.
    /// </summary>
    private bool onPointB ;
    private ui_loading_scene myloader;

    private int multiplierCoins = 10;
    private int MAXCoins = 3000;
    private float coinsRateMinute = 1f;

    // Use this for initialization
    void Start () {
        Activar();

    }

    public void Activar(){

        // Resets the panel to its hidden starting position before any early return.
        master.transform.position = pointA.position;
        master.SetActive(false);
        masterRem.SetActive(false);
        onPointB = false;
        
        int eventobool = PlayerPrefs.GetInt("eventoBeZombie", 0);

        if (eventobool != 1)
        {
            return;
        }

        // Without a stored time the method returns, so the panel stays hidden and no timer runs;
        // the GetInt default is never used here.
        if (PlayerPrefs.HasKey("lasteventoBeZombie")){
            lasttimeget = PlayerPrefs.GetInt("lasteventoBeZombie", (int)ConvertTime.convert_seconds(System.DateTime.Now));
        }else{
            return;
        }
        // Starts at once and repeats every second, so the countdown text updates live.
        InvokeRepeating("Updating", 0, 1f);
         

        
    }

    private void Updating(){
        
        int tactual = (int)ConvertTime.convert_seconds(System.DateTime.Now);

        int delta = tactual - lasttimeget;
        int neededTime =  360;
        if (delta >= neededTime){
            masterRem.SetActive(false);
            if (!onPointB) { 
                
                master.SetActive(true);
                iTween.MoveTo(master, iTween.Hash("y", pointB.position.y, "time", 1, "delay", 0.1f, "easetype", iTween.EaseType.easeInBack));
                onPointB = true;
                
                // Reuses a loader already in the scene, otherwise instantiates the loading prefab
                // from Resources.
                myloader = FindObjectOfType(typeof(ui_loading_scene)) as ui_loading_scene;
                
                if (!myloader){
                    
                    GameObject prefabload = Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
                    myloader = prefabload.GetComponent<ui_loading_scene>();   
                }

                if (anim_zombie.isActiveAndEnabled){
                    Debug.Log("iszombie_!!!");
                    anim_zombie.SetBool("isZombie", true);
                }
                anim_human.SetBool("isRunning", true);
                anim_human.SetBool("isZombie", false);

            }
        }

        if (delta < neededTime){
            masterRem.SetActive(true);
            // Seconds still to wait, for example 360 - 160 = 200.
            float diferenceInSeconds = (neededTime-delta);
            // 200 s left shows "3' 20s".
            int minutes = Mathf.FloorToInt(diferenceInSeconds / 60);
            int seconds = Mathf.FloorToInt(diferenceInSeconds - (minutes*60));
            remembertext.text = LoadLanguage.gettext("PLAY AS A ZOMBIE EVERY 4 HOURS") + " ( " + minutes + "' " + seconds + "s "+LoadLanguage.gettext("LEFT")+" )";
            remembertext.Commit();

        }
    
    }


    public void PlayEvent(){

        // Saved even when no loader exists, restarting the 360 s wait.
        lasttimeget = (int)ConvertTime.convert_seconds(System.DateTime.Now);
        PlayerPrefs.SetInt("lasteventoBeZombie", lasttimeget);
        
        // myloader is set only once Updating has seen the wait elapse.
        if (myloader){
            
            DeadHunter.MODE_MULTIPLAYER = true;
            DeadHunter.MODE_MULTIPLAYER_ISZOMBIE = true;
            int regionToLoad = 1;
            int regionbool2 = SaveLoadData.loadInt("region_unlocked_2",0);
            if (regionbool2 == 1){
                // Random.Range with ints excludes the upper bound, so it returns 0 or 1 and region
                // 2 is picked half the time.
                int myrand = Random.Range(0,2);
                if (myrand == 0) regionToLoad = 2; 
            }

            if (DeadHunter.sendGA){
                // Counts plays and sends the running count as part of the event name.
                DeadHunter.counter_playbeZombie += 1;
                GameAnalyticsSDK.GA_Design.NewEvent("BeZombie:PlayXtimesSession" + DeadHunter.counter_playbeZombie);
            }
            
            DeadHunter.region_multiplayer = regionToLoad;
            LoadMission.carga_mision(string.Empty, DeadHunter.region_multiplayer, 1, 1);
            if (regionToLoad == 1){
                myloader.LoadScene("room");
            }else if(regionToLoad == 2){
                myloader.LoadScene("room2");
            }

            iTween.MoveTo(master, iTween.Hash("y", pointA.position.y, "time", 1, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            // Updating keeps running, so the next tick sees a small delta and shows the countdown
            // again.
            onPointB = false;
        }
    }

}
