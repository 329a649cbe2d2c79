/*
 * Runs a bonus-event panel controlled by the "newnewRewards" preference and a stored
 * "lastgencoins" time. Activar resets the panel and, if both are present, checks the time once
 * after 0.1 s. If 6 hours have passed, the panel slides to pointB and a scene loader is found or
 * created. Otherwise a remaining-time reminder is shown. GetCoins stores the new time and, if a
 * loader exists, sets bonus mode, loads "room" and slides the panel back.
 */
using UnityEngine;

public class generatorCoins : MonoBehaviour {

    private int lasttimeget ;
    private int monedas_actuales ;
    
    
    
    
    
    public tk2dTextMesh coinstext,remembertext;
    public Transform pointA,pointB;
    
    public GameObject master,masterRem;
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

        master.transform.position = pointA.position;
        master.SetActive(false);
        masterRem.SetActive(false);
        onPointB = false;
        
        int newnewRewardsbool = PlayerPrefs.GetInt("newnewRewards", 0);

        if (newnewRewardsbool != 1)
        {
            return;
        }

        if (PlayerPrefs.HasKey("lastgencoins")){
            lasttimeget = PlayerPrefs.GetInt("lastgencoins", (int)ConvertTime.convert_seconds(System.DateTime.Now));
        }else{
            return;
        }
        // Runs once, not repeatedly, so the reminder shows the time left at activation and the
        // panel appears only if the wait had already passed.
        Invoke("Updating", 0.1f);   
         

        
    }

    private void Updating(){
        
        int tactual = (int)ConvertTime.convert_seconds(System.DateTime.Now);

        int delta = tactual - lasttimeget;
        // 21600 s is 6 hours.
        int neededTime =  21600;
        if (delta >= neededTime){
            if (!onPointB) { 
                
                master.SetActive(true);
                iTween.MoveTo(master, iTween.Hash("y", pointB.position.y, "time", 1, "delay", 0.1f, "easetype", iTween.EaseType.easeInBack));
                onPointB = true;
                
                myloader = FindObjectOfType(typeof(ui_loading_scene)) as ui_loading_scene;
                
                if (!myloader){
                    
                    GameObject prefabload = Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
                    myloader = prefabload.GetComponent<ui_loading_scene>();   
                }
            }
        }

        if (delta < neededTime){
            masterRem.SetActive(true);
            float diferenceInSeconds = (neededTime-delta);
            // For 5000 s left: hours = 1, minutes = (5000 - 3600) / 60 = 23, shown as "1h 23'".
            int hours = Mathf.FloorToInt(diferenceInSeconds / 3600);
            int minutes = Mathf.FloorToInt((diferenceInSeconds - (hours*3600))/60);
            remembertext.text = LoadLanguage.gettext("PLAY A BONUS EVENT EVERY 6 HOURS") + " ( " + hours + "h " + minutes + "' "+LoadLanguage.gettext("LEFT")+" )";
            remembertext.Commit();

        }
    
    }


    public void GetCoins(){

        lasttimeget = (int)ConvertTime.convert_seconds(System.DateTime.Now);
        // Saved before the loader check, so the 6 hour wait restarts even if no scene is loaded.
        PlayerPrefs.SetInt("lastgencoins", lasttimeget);
        
        // myloader is set only after Updating saw the wait elapse.
        if (myloader){
            
            DeadHunter.MODE_BONUS = true;
            myloader.LoadScene("room");

            iTween.MoveTo(master, iTween.Hash("y", pointA.position.y, "time", 1, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            onPointB = false;
        }
    }

}
