/*
 * Pauses a game level for as long as this object exists and restores it when the player resumes.
 * Start pauses music and helicopter audio, zooms the UI camera, saves the game status and replaces
 * it with 99, and fills in the mission and remaining-zombie texts. press_android_to_false slows
 * time to 0.1 for one real second, while start2, run shortly after, copies the zombie panel under
 * posref and stops time completely. reanudar undoes these changes and destroys the pause object,
 * while menuprincipal leaves the level instead.
 */
using UnityEngine;
using System.Collections;

public class ControlPause : MonoBehaviour {
    public Transform posref;
    private createmutantes mycreatemutantes;
    private AutoFireCS myautofire;
    private int oldstatus;
    public tk2dTextMesh mission_description;
    public tk2dTextMesh zombieslefttext;

    public GameObject uiuppermenu_prefab;
    private GameObject uppermenu;
    public Camera uicamera;

    AudioSource music;
    private HelicopterController myhelicopter;

    void Start () {
        GameObject musicGameobj = GameObject.Find("music");
        // Music is only paused, and later resumed, when the music volume is above zero; otherwise
        // music stays null.
        if (musicGameobj && DeadHunter.music_volumen > 0) {
            music = musicGameobj.GetComponent<AudioSource>();
            if (music) {
                music.Pause();
            }
        }

        myhelicopter = GameObject.FindObjectOfType<HelicopterController>();
        if (myhelicopter)
            myhelicopter.pause_audio();

        mycreatemutantes = GameObject.FindObjectOfType<createmutantes>();
        myautofire = GameObject.FindObjectOfType<AutoFireCS>();
        iTween.Stop(myautofire.zombies_uipanel_obj);
        if (uicamera)
            uicamera.orthographicSize = 70; //100 por defecto
        
        // Kept so that reanudar can restore the status the game had before the pause.
        oldstatus = DeadHunter.status_game;
        DeadHunter.status_game = 99;
        DeadHunter.is_ui_window_opened = true;
        // Zombies still to kill are the mission target minus the count already killed; for
        // example, a target of 20 with 17 killed shows "3 zombies left".
        int zombieleftcount = LoadMission.mission_zombies_objetive - DeadHunter.zombies_objetivo;

        if (zombieleftcount == 1)
            zombieslefttext.text = zombieleftcount+" "+LoadLanguage.gettext("zombie left");
        else
            zombieslefttext.text = zombieleftcount+" "+LoadLanguage.gettext("zombies left");

        zombieslefttext.Commit();

        string zombie_objetvo_text = (LoadMission.mission_zombies_objetive == 1)? LoadLanguage.gettext("one zombie") : LoadMission.mission_zombies_objetive+" "+LoadLanguage.gettext("zombies") ;
        string human_permitido_text = (LoadMission.human_died_permitted == 1)? LoadLanguage.gettext("a human dies") : LoadMission.human_died_permitted+" "+LoadLanguage.gettext("humans die") ;
        mission_description.text = LoadLanguage.gettext("Kill")+" "+zombie_objetvo_text+" "+LoadLanguage.gettext("before")+" "+human_permitido_text+string.Empty;
        mission_description.Commit();

        Invoke("start2", 0.01f);
        StartCoroutine(press_android_to_false());
    }
    void start2() {
        GameObject zombiespanel = (GameObject)Instantiate(myautofire.zombies_uipanel_obj, posref.position, Quaternion.identity);
        zombiespanel.transform.parent = posref;
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Keeps press_android_button true for one second of real time; realtimeSinceStartup is used
    /// because the game clock is slowed and then stopped.
    /// </summary>
    IEnumerator press_android_to_false () {
        DeadHunter.press_android_button = true;
        Time.timeScale = 0.1f;
        float pauseEndTime = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < pauseEndTime ) {
            yield return 0;
        }
        DeadHunter.press_android_button = false;
        Debug.Log("restablecido a false android");
    }

    void Update () {
    }

    void reanudar () {
        if (music && DeadHunter.music_volumen > 0) music.Play();
        if (uicamera) uicamera.orthographicSize = 100;
        // Restores the game's own time scale rather than 1.
        Time.timeScale = DeadHunter.TimeScaleGame;
        if (myhelicopter)
            myhelicopter.start_audio();

        DeadHunter.status_game = oldstatus;
        DeadHunter.is_ui_window_opened = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Unpauses and leaves the level: a local test mission returns to ServerMaps, a normal game
    /// goes to main and records metrics with mission state 4, and a level test returns to the
    /// editor scene.
    /// </summary>
    void menuprincipal () {
        Time.timeScale = 1;
        DeadHunter.status_game = 1;
        DeadHunter.is_ui_window_opened = false;
        if (DeadHunter.MODE_TEST_LOCALMISSION) {
            DeadHunter.MODE_TEST_LOCALMISSION = false;
            Application.LoadLevel("ServerMaps");
        } else {
            if (!DeadHunter.MODE_LEVEL_TEST) {
                Application.LoadLevel("main");
                Metricas.played_tiempo_final = Time.time;
                Metricas.played_tiempousado = Metricas.played_tiempo_final-Metricas.played_tiempo_inicial;
                Metricas.played_mission_completada = 4; 
                Metricas.add_datos_to_file();
            }else {
                DeadHunter.MODE_LEVEL_TEST = false;
                DeadHunter.MODE_LEVEL_EDITOR = true;
                Application.LoadLevel(LoadMission.scenename);
            }
        }
    }
}
