/*
 * Runs the player in a first-person zombie shooter. It places the player at a spawn point, turns
 * touch or mouse drags into camera pitch and yaw with weapon sway, and fires raycast shots that
 * damage PersonControl2 bodies. It also handles reloads, zoom, weapon swaps, timed power-ups and
 * the end of the mission. Start loads weapon data, the spawn and metrics; the externally called
 * startgame then runs an optional intro chain (startgame2 to startgame5), and startgame5 activates
 * the zombies. Much of the state lives in static DeadHunter, Weapon and LoadMission fields shared
 * with other scripts: DeadHunter.status_game == 2 gates input, firing and camera motion, and final
 * sets it to 4. Many steps are scheduled through Invoke, InvokeRepeating and StartCoroutine using
 * method names as strings, so renaming a method breaks its scheduled callers without a compile
 * error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AutoFireCS : MonoBehaviour
{
    // PLAYER
    public int spawnID = 1;
    /// <summary>
    /// Reused by detectar_look_position on every 0.1 s tick: its point becomes look_position and
    /// its transform decides whether the human crosshair is shown.
    /// </summary>
    private RaycastHit rayHitInfo = new RaycastHit();
    public Transform weapon_offset; //shakeWeapon
    /// <summary>
    /// The inspector value is only a starting point. Update recomputes it from the zoom state, the
    /// scope and the helicopter on each frame that gets past its early return, and moveCam
    /// multiplies every drag by it.
    /// </summary>
    public float rotateSpeed = 5f; //sensibilad de touch y que a la vez multiplicada por el zoom es la velocidad del zoom también. ojito. 
    /// <summary>
    /// Index of the touch that last produced a Moved delta. A Stationary phase on that same index
    /// zeroes the pending delta, so the camera stops while a second finger may still be moving.
    /// </summary>
    private int id_touch_moved = 0; //este viene de vuelta al FingerManager
    /// <summary>
    /// When a FingerManager exists in the scene, Update skips its own touch loop and that manager
    /// receives this component as myautofire, so posX and posY are fed from outside.
    /// </summary>
    private FingerManager myfingermanager; //este viene de vuelta al FingerManager
    /// <summary>
    /// Recoil offset. change_dispersion_disparo refills it with random values, Update eases it back
    /// to zero and adds a tenth of it to the player position, and moveCam adds x times 125 and y
    /// times 85 to the sway angles.
    /// </summary>
    private Vector3 player_dispersion_disparo = new Vector3(0, 0, 0); // offset de disparo en medio.
    /// <summary>
    /// Scales drags to a 1024x768 reference. A screen 2048 pixels wide gives 0.5, so a 20-pixel
    /// swipe turns as far as 10 pixels would at 1024.
    /// </summary>
    private float multiplicadorScreen_X;
    private float multiplicadorScreen_Y;
    /// <summary>
    /// Filled in Start from the children of the SpawnsPlayer object in hierarchy order and indexed
    /// by spawnID everywhere, so a child's position among its siblings is its spawn number.
    /// </summary>
    public SpawnPlayerValues[] spawnplayervalues;
    private createmutantes mycreatemutantes; //lo uso para freezear las animaciones
    public GameObject cameragui;
    /// <summary>
    /// Raised while a zoom transition runs or the zoom slider is used. While set, dispara refuses
    /// to shoot, swap_weapon and cambiazoom do nothing, and touch moves leave the camera still.
    /// </summary>
    public bool is_scroll_zooming = false;
    public bool is_reloading = false;
    public bool isMouse = false;
    public bool iniciarmouse = false;
    public Vector3 initialmouseposition = new Vector3(0, 0, 0);
    private Ray ray;
    public Transform player;
    public Vector3 playerPOS;
    private float pitch;
    private float yaw;
    private Vector3 oRotation;
    /// <summary>
    /// Per-frame drag delta, written by the touch loop or from outside. moveCam consumes it and
    /// resets both to zero, so each value applies to one frame only.
    /// </summary>
    public float posX = 0; // touch
    public float posY = 0; // touch
    /// <summary>
    /// Smoothed sway offset in degrees, eased toward the sine/cosine target in moveCam and added to
    /// the player rotation.
    /// </summary>
    private Vector3 sintarget;
    public float move_sensibilidad = 1.25f;
    /// <summary>
    /// Lateral move direction: -4, 0 or 4, set by the move buttons. Update steps playerPOS by 0.1
    /// times this value on each frame.
    /// </summary>
    private int player_move_leftright = 0;
    private Vector2 finger_initialpos;
    private bool ui_pressed = false;
    public Camera camaraplayer;
    public Camera camaraUI;
    public GameObject camara_action_obj;
    public Camera camaraUI_actioncam;
    public tk2dTextMesh actioncam_text;
    private GameObject camcuerda;
    /// <summary>
    /// True while the intro's rope camera is showing. desactiveBulletCam then treats its call as a
    /// skip of the intro rather than the end of a bullet camera.
    /// </summary>
    private bool CamCuerda_activada = false;
    /// <summary>
    /// 0.75 while optimize_cam_screen has shrunk the viewport for a scope, else 1. scroll_zoom
    /// multiplies the field of view by it and divides it out again for the magnification text.
    /// </summary>
    private float multiplicador_cam_rect = 1.0f;
    // zoom
    public Renderer gui_zoom_mirilla;
    public Renderer gui_mirilla;
    public tk2dSprite gui_mirilla_sprite; //make smaller the mirilla mode default for shotguns
    public tk2dUIScrollbar scrollzoombar;
    public tk2dTextMesh scroolzoomtext;
    // UI
    public GameObject btn_move_left;
    public GameObject btn_move_right;
    public GameObject btn_cambiarweapon;
    public GameObject btn_recargarmanual;
    public GameObject btn_zoom;
    public GameObject btn_fire;
    public GameObject btn_panelbalas;
    public GameObject btn_pausa;
    // balas
    public bool bullets_limited = false;
    /// <summary>
    /// Rounds in the active weapon. The primaria and secundaria fields keep each weapon's count
    /// across swaps, and getweaponmodel refills a slot that is at 0 to full capacity.
    /// </summary>
    public int bullets_remain = 15; // builder
    public int bullets_remain_primaria = 15; // builder
    public int bullets_remain_secundaria = 15; // builder
    public tk2dTextMesh gui_bullets_remain; // builder
    /// <summary>
    /// Start of the fire interval. dispara allows a shot only once Time.time reaches this value
    /// plus the weapon's time_next_fire, and action_recarga pushes it forward by the reload time.
    /// </summary>
    private float time_last_fire = 0; // variable solo usada para jugador no humano que no pulsa el disparo muchas veces seguidas
    private float time_last_recarga = 0; // variable solo usada para jugador no humano que no pulsa el disparo muchas veces seguidas
    public tk2dSprite button_fire_sprite;
    public tk2dSprite button_zoom_sprite;
    public tk2dSlicedSprite button_radar_sprite;
    // extra powers
    public tk2dSlicedSprite button_spanky_sprite;
    public tk2dSlicedSprite button_hollowbullets_sprite;
    public tk2dSlicedSprite button_dogs_sprite;
    public bool allow_swap_weapon = true;
    public bool allow_spankys = true;
    public bool allow_hollows = true;
    public bool allow_dogs = true;
    public bool allow_radar = true;
    public bool open_question_powerups = true;
    public float correctorZoomSpawnPlayer = 1f; //depende de la mision ajusta el zoom 
    // prefabs balas
    public GameObject bulletprefab;
    public GameObject bulletwithCamprefab;
    public GameObject bulletSecundariawithCamprefab;
    public GameObject MisilwithCamprefab;
    /// <summary>
    /// Missile that sits on the weapon until fired. dispara detaches it and sends it flying, and
    /// create_misil makes the next one.
    /// </summary>
    private GameObject misil_created;
    public GameObject muzzleFlashFront;
    public GameObject explosionFX;
    public Vector3 originalPosMuzzle;
    public Transform spawnPoint;
    public Transform spawnMisilPoint;
    // sounds
    public AudioSource disparo_sound;
    public AudioClip disparo_clip;
    public AudioClip disparo_ametralladora_clip;
    public AudioClip disparo_rpg_clip;
    public AudioClip cartridge_clip;
    public AudioClip cartridge_clip_out;
    public AudioClip pestillo_clip;
    public AudioClip recamara_clip;
    public AudioClip cambia_zoom_sound;
    public AudioClip radar_soundclip;
    public AudioClip crossbow_clip;

    // flags
    public bool isfiring;
    /// <summary>
    /// Keeps start_dispara from starting a second repeating fire while the button stays held. Only
    /// stop_dispara clears it.
    /// </summary>
    public bool isholdfirebutton;
    /// <summary>
    /// Set on the first hit of a held trigger, so the recoil repeat starts once per burst.
    /// stop_dispara clears it.
    /// </summary>
    public bool isdispersion;
    // layer to rayCast
    public LayerMask HitLayers;
    public Transform mytransform;
    public Transform weapon_transform;
    private Vector3 stability_target;
    /// <summary>
    /// Only the sign of each axis is used: positive picks sine and negative picks cosine for that
    /// axis of the sway in moveCam. check_stability redraws it every 2 s.
    /// </summary>
    private Vector2 random_stability;
    /// <summary>
    /// Frame counter, raised once per moveCam call and used as the sway phase, so the sway speed
    /// follows the frame rate rather than elapsed time.
    /// </summary>
    private int t = 0;
    // animations
    public GameObject weapon_models;
    public Animation weapon_zoomINOUT;
    public GameObject weapon_object;
    public GameObject weapon_object_secundaria;
    public GameObject weapon_object_radar;
    public Animation rifle_animation;
    public Animation hand_animator;
    private string old_handanimation;
    /// <summary>
    /// Set when a reload begins while zoomed. The reload zooms out first, and next_action_recarga
    /// zooms back in and clears the flag; until then cambiazoom leaves the zoom button off.
    /// </summary>
    private bool zoom_after_recarga = false;
    /// <summary>
    /// When true, moveCam returns at once, so pitch and yaw stop updating and drag deltas are left
    /// pending.
    /// </summary>
    public bool freezeMovingOnPlay;
    // sangre
    public GameObject bloodsplatter;
    public GameObject[] concretesplatter;
    public GameObject[] glassplatter;
    // final game
    public tk2dTextMesh final_text;
    public bool endgame = false;
    /// <summary>
    /// Raised once by final, before status_game becomes 4.
    /// </summary>
    public event System.Action OnEndGame;
    // panel zombies
    public tk2dTextMesh zombies_uipanel_counter;
    public tk2dTextMesh humans_uipanel_counter;
    public GameObject humans_uipanel_obj;
    public GameObject zombies_uipanel_obj;

    public TriggerBulletCam triggersBulletsCams;
    /// <summary>
    /// Camera for the zombie's spawn, as chosen by TriggerBulletCam. It is shown for an ordinary
    /// kill and switched off by desactiveBulletCam.
    /// </summary>
    private Camera activeBulletCamera;
    /// <summary>
    /// Allows only one bullet camera at a time. The kill camera and the final-shot camera set it,
    /// and desactiveBulletCam clears it.
    /// </summary>
    private bool isbulletcam_active = false;
    // public vs kills & headshots
    public GameObject fx_headshot_template;
    //los vs
    public fxAnimation fx_headshot;
    // UI controls for location
    public tk2dTextMesh ui_sms;
    // pause
    public GameObject camblack;
    public GameObject panel_pause_template;
    // disparo critico en cam muerte
    private bool camaramuertefinal_activada = false;
    // spawn points para las armas
    private Transform spawnweapon_principal;
    private Transform spawnweapon_secundaria;
    /// <summary>
    /// Extra zombies added to the objective when humans turn. The objective is always computed as
    /// mission_zombies_objetive plus this value.
    /// </summary>
    public int humans_convert_to_zombie = 0;
    /// <summary>
    /// Position passed to activa_cam_muerte when the last permitted human is attacked.
    /// </summary>
    public Vector3 lastzombiemordiendo_pos = new Vector3(0, 0, 0);
    // Dogs
    public tk2dTextMesh spankys_text;
    public tk2dTextMesh bullets_hollow;
    public tk2dTextMesh dogs_text;
    public tk2dTextMesh radar_text;
    // extra powers
    public tk2dTextMesh spankys_timer_text;
    public tk2dTextMesh bullets_timer_hollow;
    public tk2dTextMesh dogs_timer_text;
    public tk2dTextMesh radar_timer_text;
    /// <summary>
    /// Time.time at which each power-up started. Its countdown compares the current time against
    /// this value plus the power-up's duration.
    /// </summary>
    private float actual_timer_spanky;
    private float actual_timer_bullets;
    private float actual_timer_dog;
    private float actual_timer_radar;
    public tk2dSprite spanky_btn_sprite;
    public tk2dSprite bullets_btn_sprite;
    public tk2dSprite dog_btn_sprite;
    public tk2dSprite radar_btn_sprite;
    public tk2dSlicedSprite spanky_btn_sprite_bg;
    public tk2dSlicedSprite bullets_btn_sprite_bg;
    public tk2dSlicedSprite dog_btn_sprite_bg;
    public tk2dSlicedSprite radar_btn_sprite_bg;
    public GameObject spanky_btn;
    public GameObject bullets_btn;
    public GameObject dog_btn;
    public GameObject radar_btn;
    public Color32 color_iluminado;
    /// <summary>
    /// Owned consumable counts. Start and update_powers_from_secretbox load them from saved data,
    /// and each is written back when one is consumed.
    /// </summary>
    private int balas_especiales = 0;
    private int spankys = 0;
    private int dogs = 0;
    private int radarcells = 0;
    /// <summary>
    /// True while the matching power-up runs. update_extrapowers lights its button and shows its
    /// timer only then.
    /// </summary>
    private bool bool_balasespeciales = false;
    private bool bool_spankys = false;
    private bool bool_dogs = false;
    public bool bool_radar = false;
    public GameObject fx_freeze;
    // AUDIO
    public AudioSource music;
    public AudioClip clip_tension;
    public AudioClip clip_final_ok;
    public AudioClip clip_final_failed;
    // paneles de activación y comprar más de powerups
    public GameObject ui_aceptar_powerup;
    public tk2dTextMesh aceptar_powerup_text;
    /// <summary>
    /// Power-up the open panel concerns, as dispatched by activate_powerup: 1 spanky, 2 hollow
    /// bullets, 3 dog, 4 missiles, 5 radar, and 0 when none.
    /// </summary>
    private int pre_select_powerup = 0;
    /// <summary>
    /// Currency of the pending purchase (0 money, 1 gold) and, on the next field, its price. Both
    /// are set by open_comprar_mas.
    /// </summary>
    private int pre_tipo_moneda = 0;
    private int pre_valor_moneda = 0;
    public GameObject ui_comprar_mas;
    public GameObject ui_comprar_mas_gold_icon;
    public GameObject ui_comprar_mas_money_icon;
    public tk2dTextMesh ui_comprar_mas_title;
    public tk2dTextMesh ui_comprar_mas_gold_value;
    public tk2dTextMesh ui_comprar_mas_money_value;
    // detectar que miras con el rayo
    public Vector3 look_position;
    /// <summary>
    /// While either of these panels is open, pause refuses to open the pause menu.
    /// </summary>
    public bool login_to_fb_opened = false;
    public bool purchasing_opened = false;
    // radar
    private RadarControl myradarcontrol;
    private HelicopterController helicopter_controller;
    private AICar car_controller;
    // vigilancia final
    public Transform CamMordido_obj;
    public Camera CamMordido;
    public GameObject CamMordido_triangle;
    // arma CUTTER
    private bool isCutter;
    // golpes criticos por disparo
    private bool allow_golpe_critico = false;
    /// <summary>
    /// One-shot flag: set when the current hit is critical and cleared within the same hit once the
    /// body force is applied.
    /// </summary>
    private bool is_golpe_critico = false;
    // UI advert critical hit
    public CriticalHitUI criticalhitUI;
    // UI aim human
    public GameObject crosshuman;

    /// <summary>
    /// Detaches the watch camera so it no longer follows its parent, places it at pos and turns it
    /// off again after 12 s through desactivarCamMordido.
    /// </summary>
    public void activarCamMordido(Vector3 pos)
    {
        CamMordido_obj.parent = null;
        CamMordido.enabled = true;
        CamMordido.transform.position = pos;
        CamMordido_triangle.SetActive(true);
        Invoke("desactivarCamMordido", 12f);
    }

    void desactivarCamMordido()
    {
        CamMordido.enabled = false;
        CamMordido_triangle.SetActive(false);
    }
    #region initialization
    /// <summary>
    /// The order matters. Weapon tables must be loaded before the models are built, the models
    /// before getweaponmodel reads their animations, and the spawn list before the player is
    /// placed. Much of the rest resets per-mission state that static DeadHunter fields keep between
    /// scenes.
    /// </summary>
    void Start()
    {
        mycreatemutantes = FindObjectOfType<createmutantes>();
        triggersBulletsCams = FindObjectOfType<TriggerBulletCam>();
        // The statistics file is read once; the flag stops later scenes from reading it again.
        if (!Metricas.estadisticas_fileloaded)
        {
           Metricas.estadisticas_load_from_file();
        }
        // Weapon tables are loaded and the saved choice restored only when they are not loaded yet
        // or no weapon is selected. The saved defaults are 0 for the primary and 1 for the
        // secondary.
        if (!Weapon.weapons_loaded || Weapon.id_arma_selected == -1)
        {
            Weapon.Load_armas();
            Debug.Log("CARGA ARMAMENTO POR DEFECTO");
            Weapon.id_arma_selected = SaveLoadData.loadInt("id_arma_selected", 0);
            Weapon.id_arma_primaria = SaveLoadData.loadInt("id_arma_primaria", 0);
            Weapon.id_arma_secundaria = SaveLoadData.loadInt("id_arma_secundaria", 1);
        }
        
        mytransform = transform;
        camaraplayer = GetComponent<Camera>();
        // Raises the extra field-of-view multiplier to at least its minimum before any field of
        // view is computed from it.
        DeadHunter.multiplier_cam_size_aditional = Mathf.Max(DeadHunter.min_multiplier_cam_size_aditional, DeadHunter.multiplier_cam_size_aditional);

        // The unzoomed field of view is corrector × default size × extra multiplier; with 1, 60
        // and 1 it is 60. The zoom-out path, quitarzoomya and final use the same product.
        camaraplayer.fieldOfView = correctorZoomSpawnPlayer * DeadHunter.default_cam_size * DeadHunter.multiplier_cam_size_aditional;
        move_sensibilidad = SaveLoadData.loadFloat("move_sensibilidad", DeadHunter.move_sensibilidad_default);
        camaraUI = cameragui.GetComponent<Camera>();
        camara_action_obj.SetActive(false);
        camaraUI_actioncam.enabled = false;
        gui_zoom_mirilla.enabled = false;
        gui_mirilla.enabled = true;
        // Default crosshair scale. cambiazoom sets 17 for zoom without a scope and 25 again on
        // zoom-out.
        gui_mirilla_sprite.scale = new Vector3(25, 25, 25);
        // gui_mirilla was just enabled, so this call keeps the camera on the full-screen rect.
        optimize_cam_screen(); // optimizamos cam y gui
        is_scroll_zooming = false;
        is_reloading = false;
        DeadHunter.iszoom = false;
        btn_recargarmanual.SetActive(false);
        // The muzzle flash stays hidden until a shot, and its start position is stored.
        muzzleFlashFront.active = false;
        originalPosMuzzle = muzzleFlashFront.transform.localPosition;
        // creamos armas primaria y secundaria. 
        Weapon.id_arma_selected = Weapon.id_arma_primaria;
        // Helicopter missions start on the secondary weapon.
        if (LoadMission.helicopter >= 1)
        {
            Weapon.id_arma_selected = Weapon.id_arma_secundaria;
        }
        // si el objetivo de zombies es superior a 2 y la mision es de rescate, solo podrá usar arma predeterminadamente.
        if (LoadMission.mission_type == 3 && LoadMission.mission_zombies_objetive > 2)
        {
            // Rescue missions with more than 2 objective zombies also lock the player to the
            // secondary weapon and hide the swap button.
            allow_swap_weapon = false;
            if (btn_cambiarweapon)
            {
                btn_cambiarweapon.SetActive(false);
            }
            Weapon.id_arma_selected = Weapon.id_arma_secundaria;
        }
        // createweaponmodels must run first, because getweaponmodel activates those objects and
        // reads their Animation components.
        createweaponmodels();
        getweaponmodel();
        // select player spawn
        player.eulerAngles = LoadMission.initialrotation; // rotacion antes de tener referencia a spawn
        // Needs a scene object named SpawnsPlayer whose children carry SpawnPlayerValues.
        GameObject spawnsplayer = GameObject.Find("SpawnsPlayer");
        spawnplayervalues = new SpawnPlayerValues[spawnsplayer.transform.childCount];
        int j = 0;
        foreach (Transform childspawn in spawnsplayer.transform)
        {
            spawnplayervalues[j] = childspawn.GetComponent<SpawnPlayerValues>();
            j++;
        }
        // LoadMission.SpawnPlayerID must be a valid index into this array.
        spawnID = LoadMission.SpawnPlayerID;
        player.position = spawnplayervalues[spawnID].transform.position;
  
        // A spawn whose offsetX_max is non-zero moves the player along X; any other spawn moves
        // along Z. Update's lateral movement makes the same choice.
        if (spawnplayervalues[spawnID].offsetX_max != 0)
        {
            player.position += new Vector3(LoadMission.initialposXoffset, 0, 0);
        }
        else
        {
            player.position += new Vector3(0, 0, LoadMission.initialposXoffset);
        }
        // playerPOS is the base position. Update rebuilds player.position from it on every frame,
        // so moving the player means changing playerPOS.
        playerPOS = player.position;
        // A spawn with its own zoom corrector replaces the default of 1, and the field of view is
        // recomputed with it.
        if (spawnplayervalues[spawnID].corrector_zoom != 1f)
        {
            correctorZoomSpawnPlayer = spawnplayervalues[spawnID].corrector_zoom;
            camaraplayer.fieldOfView = correctorZoomSpawnPlayer * DeadHunter.default_cam_size * DeadHunter.multiplier_cam_size_aditional;
        }
        if (spawnPoint == null)
            spawnPoint = transform;

        isfiring = false;
        isholdfirebutton = false;
        isdispersion = false;
        // cada 2 segundos cambiamos el target de la stability
        InvokeRepeating("check_stability", 1f, 2f);
        // The first shot can come once time_next_fire has passed since this point.
        time_last_fire = Time.time;
        scrollzoombar.gameObject.SetActive(false);
        // Restores the slider from the last saved value (1 by default); final and pause save it
        // back.
        scrollzoombar.Value = SaveLoadData.loadFloat("last_scrollzoom", 1);
        // Check towards to the player target.
        oRotation = player.eulerAngles;
        // Pitch and yaw start from the spawn rotation, so the first moveCam does not snap the
        // view.
        pitch = oRotation.x;
        yaw = oRotation.y;
        weapon_offset.localPosition = new Vector3(0, 0, 0.9f);


        update_gui_text();
        // creamos referencias humanos y zombies para panel
        create_panels_zombies_humans();
        // One headshot effect instance is made per scene and reused for every headshot through
        // fx_headshot.animar.
        GameObject newpanel = GameObject.Instantiate(fx_headshot_template) as GameObject;
        fx_headshot = newpanel.GetComponent<fxAnimation>();
        // Saved consumable counts; dogs are stored under the key dogs_received.
        balas_especiales = SaveLoadData.loadInt("bullets_hollow", 0);
        spankys = SaveLoadData.loadInt("spankys", 0);
        dogs = SaveLoadData.loadInt("dogs_received", 0);
        radarcells = SaveLoadData.loadInt("radarcells", 0);
        ui_aceptar_powerup.SetActive(false);
        update_extrapowers();


        // controlamos la musica del juego con el volumen.
        GameObject findobjmusic = GameObject.Find("music");
        // Music fades from 0 up to the saved music volume over 2 s. Nothing plays when the music
        // volume is 0 or no object named music exists.
        if (findobjmusic && DeadHunter.music_volumen > 0f)
        {
            music = findobjmusic.GetComponent<AudioSource>();
            music.volume = 0f;
            iTween.AudioTo(findobjmusic, iTween.Hash("volume", DeadHunter.music_volumen, "time", 2));
            music.Play();
        }




        // A FingerManager, when found, takes over touch handling and writes the drag deltas into
        // this component.
        myfingermanager = FindObjectOfType<FingerManager>();
        if (myfingermanager)
        {
            // is using fingerManager. With this make optimizacion.
            myfingermanager.myautofire = this;
        }
        // Reference-resolution ratios used by moveCam to turn pixel drags into angles.
        multiplicadorScreen_X = 1024f / Screen.width;
        multiplicadorScreen_Y = 768f / Screen.height;
        // In cutscene mode both cameras go off and the music stops. end_cutscene_01 restarts the
        // music after 14 s, and the public end_cutscene_02 turns the cameras back on.
        if (DeadHunter.MODE_CUTSCENE)
        {
            // desactivamos al controlador de la camara de jugador y la gui
            if (camaraplayer)
                camaraplayer.enabled = false;
            if (camaraUI)
                camaraUI.enabled = false;
            if (music.isPlaying)
                music.Stop();
                  
            Invoke("end_cutscene_01", 14f);
            // tiempo de la cámara de cutscene final

        }
        hide_mensaje();

        /// guardamos datos de la mision iniciada para enviarlos a metricas antes de jugar.
        Metricas.played_arma_primaria_usada = Weapon.id_arma_primaria;
        // Snapshot of the loadout against the mission's recommendations, sent to metrics before
        // play starts.
        Metricas.played_arma_secundaria_usada = Weapon.id_arma_secundaria;
        Metricas.played_potencia_arma_primaria = Weapon.selected_actual_power;
        Metricas.played_potencia_recomendada = LoadMission.mission_recomended_power;
        // Stability is reported as a percentage: with stability 2 and a maximum of 10 it is 100 −
        // ceil(20) = 80.
        Metricas.played_estabilidad_arma_primaria = 100 - Mathf.CeilToInt(100f * (Weapon.selected_actual_stability / DeadHunter.stability_max_value));
        Metricas.played_estabilidad_recomendada = LoadMission.mission_recomended_stability;
        // Zoom is reported as half the distance from the maximum: with a maximum of 60 and weapon
        // zoom 20 it is (60 − 20) × 0.5 = 20.
        Metricas.played_zoom_arma_primaria = (DeadHunter.zoom_max_value - Weapon.selected_actual_zoom) * 0.5f;
        Metricas.played_zoom_recomendada = LoadMission.mission_recomended_zoom;
        Metricas.played_capacidad_arma_primaria = Weapon.selected_actual_capacity;
        Metricas.played_capacidad_recomendada = LoadMission.mission_recomended_capacity;
        Metricas.sendInitialMissionToFlurry();

        // ENVIO A GAME ANALYTICS

        if (DeadHunter.sendGA)
        {
            // Two start events are sent, carrying the player's saved gold and money under this
            // mission key.
            string mission = Metricas.formatMission(Metricas.played_region, Metricas.played_type_mission, Metricas.played_mission_number);
            GameAnalyticsSDK.GA_Design.NewEvent("MisionStart:" + mission + ":Oro", SaveLoadData.loadInt("gold", 0));
            GameAnalyticsSDK.GA_Design.NewEvent("MisionStart:" + mission + ":Billetes", SaveLoadData.loadInt("money", 0));
        }

   }
    /// <summary>
    /// Same fade-in as in Start, run 14 s after a cutscene stopped the music.
    /// </summary>
    private void end_cutscene_01()
    {
        GameObject findobjmusic = GameObject.Find("music");
        if (findobjmusic && DeadHunter.music_volumen > 0f)
        {
            music = findobjmusic.GetComponent<AudioSource>();
            music.volume = 0f;
            iTween.AudioTo(findobjmusic, iTween.Hash("volume", DeadHunter.music_volumen, "time", 2));
            music.Play();

        }
    }

    /// <summary>
    /// Called from outside when the cutscene ends; turns the cameras back on only if they exist.
    /// </summary>
    public void end_cutscene_02()
    {
        if (camaraplayer)
            camaraplayer.enabled = true;
        if (camaraUI)
            camaraUI.enabled = true;
    }

    /// <summary>
    /// Picks a tutorial from the mission key and, when one applies, spawns the tutorial prefab.
    /// </summary>
    void check_tutorial()
    {
        // The key joins map, type and number as text: map 1, type 1, number 1 gives "111", and map
        // 1, type 4, number 1 gives "141". Keys missing from the switch, and "119", leave the
        // tutorial type at 0, so no tutorial is shown.
        string clave_mision = LoadMission.mission_map + "" + LoadMission.mission_type + "" + LoadMission.number_mission;
        int tipo_tutorial = 0;
        // Mission "111" also lowers the selected weapon's stability to 6 before play.
        switch (clave_mision)
        {
            // TOTAL 11
            case "111": tipo_tutorial = 1;
                // en la primera mision es TOTALMENTE LENTO PARA LA ARMA HITMAN.
                 Weapon.selected_actual_stability = 6f;
                break;
            // HARD 4
            case "112": tipo_tutorial = 22; break;
            // SAVE 4
            case "113": tipo_tutorial = 3; break;
            // KILL 4
            case "114": tipo_tutorial = 2; break;
            // BONUS
            case "141": tipo_tutorial = 4; break;
            // EPIC
            case "115": tipo_tutorial = 8; break;
            case "116": tipo_tutorial = 5; break;
            case "117": tipo_tutorial = 7; break;
            case "118": tipo_tutorial = 6; break;
            case "119": break;

        }
        // SHOW activar tutorial
        if (tipo_tutorial != 0)
        {
            // The prefab is loaded from Resources. status_game is set to 2 only when it carries
            // ModeTutorial, which enables play input before the tutorial starts.
            GameObject newtutorial = GameObject.Instantiate(Resources.Load("Prefabs/MODE_TUTORIAL")) as GameObject;
            newtutorial.name = "MODE_TUTORIAL";
            ModeTutorial findmodetutorial = newtutorial.GetComponent<ModeTutorial>();
            if (findmodetutorial)
            {
                weapon_models.SetActive(true);
                DeadHunter.status_game = 2;
                findmodetutorial.ActivarTutorialGame(tipo_tutorial);
            }
        }

    }

    /// <summary>
    /// Called once the scene is ready. Spawn 0 without a helicopter goes straight into play. Other
    /// spawns run the rope camera and path intro first when CameraBlack exists, else go straight
    /// into play.
    /// </summary>
    public void startgame() // después de la parte asesina y cuando se carga la escena es invocado para permitir la interacción del resto de scripts
    {
       
        // si encontramos cam black y no es un respawn activamos los efectos
        camblack = GameObject.Find("CameraBlack");
        Debug.Log("LoadMission.CarPathId:" + LoadMission.CarPathId);
        // Car-path missions start the AICar found in the scene; if no car is found, the call only
        // logs.
        if (LoadMission.CarPathId >= 1)
        {
            car_controller = FindObjectOfType<AICar>();
            if (car_controller)
            {
                Debug.Log("encontrado car controller");
                car_controller.start_audio();
                car_controller.start_car_game();
            }
            else
            {
                Debug.Log("NO encontrado car controller");
            }
        }
        // Weapons stay hidden during the intro, and startgame2 runs 0.1 s later.
        if (spawnID != 0 || LoadMission.helicopter >= 1)
        {
            if (camblack)
            {
                Invoke("startgame2", 0.1f);
                weapon_models.SetActive(false);
            }
            else
            {
                startgame5();
            }
        }
        else
        {
            startgame5();
        }
    }
    public void PreCargaDOF()
    {
    }

    void deactivateDOF()
    {
    }

   /// <summary>
   /// Each intro step falls through to startgame5 when its path or CameraBlack is missing, so play
   /// always starts, and once. Without the rope camera the path runs on with the player camera.
   /// </summary>
   void startgame2()
    {
        // buscamos cutscenescam del spawn
        camcuerda = GameObject.Find("PathSpawnsCameras/CameraCuerda");
        // The rope camera replaces both player cameras and shows the action camera object.
        // disparar refuses to fire while that object is active.
        if (camcuerda)
        {
            CamCuerda_activada = true;
            camcuerda.GetComponent<Camera>().enabled = true;
            camaraplayer.enabled = false;
            camaraUI.enabled = false;
            camara_action_obj.SetActive(true);
            camaraUI_actioncam.enabled = true;
            
        }
        // reproducimos el path que sería la cámara que mira a los zombies y lo desactivamos al final del path.
      

        GameObject PathCamara = GameObject.Find("PathSpawnsCameras/PathCamera" + spawnID);
        if (LoadMission.helicopter >= 1)
        {
            helicopter_controller = FindObjectOfType<HelicopterController>();
            PathCamara = GameObject.Find("PathSpawnsCameras/PathCameraHelicopter");
            if(helicopter_controller)
            {
                helicopter_controller.start_audio();
            }
            Debug.Log("cam helicopter");
        }
        if (PathCamara)
        {
            CameraPathBezierAnimator CamPATH = PathCamara.GetComponent<CameraPathBezierAnimator>();
            if(CamPATH)
            {
                CamPATH.Play();
                // startgame3 is timed 0.3 s before the path ends, so the fade overlaps its last
                // moments; a 6 s path calls it at 5.7 s.
                Invoke("startgame3", CamPATH.pathTime - 0.3f);
            }
            else
            {
                startgame5();
            }

           
        }
        else
        {
            startgame5();
        }
    }

    void startgame3()
    {
        if (camblack)
        {
            // muestro un fade de un segundo para reiniciar la carga de parámetros.
            camblack.SendMessage("activar", SendMessageOptions.DontRequireReceiver);
            // After the fade is triggered, startgame4 runs 0.5 s later.
            Invoke("startgame4", 0.5f);
        }
        else
        {
            startgame5();
        }
    }

    void startgame4()
    {
        // Restores the player and UI cameras only when the rope camera was used.
        if (camcuerda)
        {
            CamCuerda_activada = false;

            camcuerda.GetComponent<Camera>().enabled = false;
            camaraplayer.enabled = true;
            camaraUI.enabled = true;
            camara_action_obj.SetActive(false);
            camaraUI_actioncam.enabled = false;
        }
      
        startgame5();
     
    }


   

    /// <summary>
    /// Every intro branch ends here. The method turns the rope camera off again, checks for a
    /// tutorial, shows the weapons, activates the zombies and starts the look raycast, which runs
    /// every 0.1 s after a 1 s delay.
    /// </summary>
    void startgame5()
    {
        Debug.Log("startgame5");
        if (camcuerda)
        {
            camcuerda.GetComponent<Camera>().enabled = false;
            CamCuerda_activada = false;
        }

        // check_tutorial runs before the zombies activate; for a tutorial mission it sets
        // status_game to 2.
        check_tutorial();
        weapon_models.SetActive(true);
        mycreatemutantes.activarZombies();
        // actualizamos la mirilla del jugador pata que siempre apunte en la posición del zombie
        InvokeRepeating("detectar_look_position", 1f, 0.1f);
        // cam funciones helicoptero
        if (LoadMission.helicopter >= 1)
        {
            // The helicopter game starts only if startgame2 found the controller.
            if (helicopter_controller)
            {
                Debug.Log("Encontrado Helicoptero");
                helicopter_controller.start_helicopter_game();
            }
            
        }
    }
    /// <summary>
    /// Casts along the camera's forward axis against HitLayers only. The human crosshair is hidden
    /// at the start of each tick and shown again only when the scope overlay is on and the hit
    /// object, on layer 8, has a root PersonControl2 marked as human.
    /// </summary>
    void detectar_look_position()
    {
        //no hace falta multiplicar por la rotacion de la camara está en el parent del gameobject que lo contiene.
        Physics.Raycast(mytransform.position, mytransform.forward, out rayHitInfo, 100000f, HitLayers.value);
        look_position = rayHitInfo.point;
        if(crosshuman.activeSelf)
        {
            crosshuman.SetActive(false);
        }
        if (rayHitInfo.transform && gui_zoom_mirilla.enabled)
        {
            // mostramos la mirilla de humano si apuntamos a un humano
            if (rayHitInfo.transform.gameObject.layer == 8)
            {
                PersonControl2 find_is_human = rayHitInfo.transform.root.GetComponent<PersonControl2>();
                if(find_is_human)
                {
                    if(find_is_human.ishuman && !crosshuman.activeSelf)
                    {
                        crosshuman.SetActive(true);
                    }
                }
            }

        }
    }
    #endregion

    #region update and moviemiento de camara
    /// <summary>
    /// When a shot is in progress with a weapon whose selected_actual_automatic is 0, the whole
    /// frame is skipped: no camera turn, no lateral step, no position update until end_dispara
    /// clears isfiring. Because panels and the tutorial also set isfiring, such weapons freeze
    /// Update while those are open.
    /// </summary>
    void Update()
    {
      
        // control touches. No disparamos cuando zoom timescale a 0

        if (isfiring && Weapon.selected_actual_automatic == 0)
            return;
        // cogemos arma para controlar el factor de desplazamiento segun sea escopeta, con mirilla o sin.
        int id_arma_actual = Weapon.id_arma_selected;
        if (DeadHunter.es_arma_cedida)
        {
            id_arma_actual = DeadHunter.id_arma_cedida;
        }
        int has_mirilla = Weapon.has_mirilla_zoom[id_arma_actual];
        if (DeadHunter.iszoom && has_mirilla == 1)
        {
            // Scoped zoom: turn speed follows the field of view, so narrower views turn slower. A
            // field of view of 20 with a factor of 0.5 gives 1.0, and the result never drops below
            // 0.1.
            rotateSpeed = Mathf.Max(0.1F, camaraplayer.fieldOfView * 0.1f * DeadHunter.factor_desptouchconzoom); //Time time camara zoom for calibrar sensibilidad.
        }
        else if (DeadHunter.iszoom && has_mirilla == 0)
        {
            // Zoom without a scope: primary weapons, or a lent primary, keep the base speed and
            // all others get half. The condition groups as A || (B && C).
            if (Weapon.is_primary[Weapon.id_arma_selected]== 1 || DeadHunter.es_arma_cedida && Weapon.is_primary[DeadHunter.id_arma_cedida] == 1) // es arma primaria
            {
                rotateSpeed = DeadHunter.factor_desptouchsinzoom; //Time time camara zoom for calibrar sensibilidad.
            }
            else
            {
                rotateSpeed = DeadHunter.factor_desptouchsinzoom * 0.5f;
            }
        }
        else
        {
            rotateSpeed = DeadHunter.factor_desptouchsinzoom;
        }
        // Applied after the zoom rules, so a helicopter scales whichever speed was chosen.
        if (helicopter_controller)
        {
            // en helicoptero mas sensibilidad
            rotateSpeed = rotateSpeed * 1.25f;
        }
        if (myfingermanager)
        {
            // los toques los gestiona el FingerManager
        }
        else
        {
            // Runs only when no FingerManager exists; each touch's phase is checked separately.
            if (Input.touches.Length > 0)
            {
                // touch movimiento de camara
                for (int i = 0; i < Input.touchCount; ++i)
    
                {
                    // control si se reinicia initialposition del dedo para evitar brusquedades.
                    if (Input.GetTouch(i).phase == TouchPhase.Began && !is_scroll_zooming)
                    {
                        // A new touch resets the reference to zero, so the delta is not measured
                        // from an old point. This is skipped during scroll zoom.
                        initialmouseposition = new Vector3(0, 0, 0);
                    }
                    // A cancelled touch clears the delta, the reference and the scroll-zoom flag.
                    if (Input.GetTouch(i).phase == TouchPhase.Canceled)
                    {
                        initialmouseposition = new Vector3(0, 0, 0); // nos aseguramos del recalculo de rotacion.
                        posX = 0;
                        posY = 0;
                        is_scroll_zooming = false;
                    }
                    // touch no moving cam
                    if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        if (!is_scroll_zooming)
                        {
                            // A moving touch's delta becomes the camera input unless the slider is
                            // being used, in which case it is zeroed so dragging the slider does
                            // not turn the view.
                            id_touch_moved = i; //nos guardarmos el dedo que está moviendo las camaras. por si el otro mueve y para
                            posY = Input.GetTouch(i).deltaPosition.y;
                            posX = Input.GetTouch(i).deltaPosition.x;
                        }
                        else
                        {
                            posX = 0;
                            posY = 0;
                        }
                    }
                    // Only the finger that was moving the camera can stop it by holding still.
                    if (Input.GetTouch(i).phase == TouchPhase.Stationary && id_touch_moved == i)
                    {
                        posX = 0;
                        posY = 0;
                    }


                }
            }
        }

        // The camera is moved only while playing.
        if (DeadHunter.status_game == 2)
        {
            moveCam();
        }
        // auto iniciar control para camara mouse
        if (iniciarmouse)
        {
            // While iniciarmouse is set, the reference follows the mouse on each frame, and
            // moveCam subtracts it from posX and posY.
            initialmouseposition = Input.mousePosition;
        }
        // control para keys en pc de mover player derecha / izquierda
        if (player_move_leftright != 0 && DeadHunter.status_game == 2)
        {
            // Each frame steps 0.1 × ±4 × invertX: at x = 10 with range 8..12, the right button
            // adds 0.4 per frame and reaches 12 after 5 frames, where the clamp holds it. The Z
            // branch subtracts, so the same button moves the opposite way on Z-axis spawns.
            if (spawnplayervalues[spawnID].offsetX_max != 0)
            {
                // Este control se haya hecho de arriba a abajo para que calcule las X 
                float newX = Mathf.Min(spawnplayervalues[spawnID].offsetX_max, Mathf.Max(spawnplayervalues[spawnID].offsetX_min, (playerPOS.x + (0.1f * player_move_leftright * spawnplayervalues[spawnID].invertX))));
                playerPOS = new Vector3(newX, playerPOS.y, playerPOS.z);
            }
            else
            {
                float newZ = Mathf.Min(spawnplayervalues[spawnID].offsetZ_max, Mathf.Max(spawnplayervalues[spawnID].offsetZ_min, (playerPOS.z - (0.1f * player_move_leftright * spawnplayervalues[spawnID].invertX))));
                playerPOS = new Vector3(playerPOS.x, playerPOS.y, newZ);
            }
         }
        if (helicopter_controller)
        {
            // In a helicopter the player rides the helicopter's position and recoil is not added.
            player.position = helicopter_controller.helicopter_obj.transform.position;
        }
        else
        {
            // Recoil decays with a lerp factor of deltaTime × 2.5, about 4% of the remaining
            // offset per frame at 60 fps.
            player_dispersion_disparo = Vector3.Lerp(player_dispersion_disparo, Vector3.zero, Time.deltaTime * 2.5f);
            player.position = playerPOS + (player_dispersion_disparo * 0.1f);
        }

    }

    /// <summary>
    /// Builds the final view rotation from drag input, per-spawn angle limits, weapon sway and
    /// recoil.
    /// </summary>
    void moveCam()
    {
        
        if (freezeMovingOnPlay)
        {
            return;
        }
        // Each axis sways by the sine or cosine of t × the weapon's pulse, scaled by that weapon's
        // amplitude for the axis. The sign of random_stability picks which of the two.
        float estabilidad_x = random_stability.x > 0 ? Mathf.Sin (t* Weapon.pulso[Weapon.id_arma_selected]) * Weapon.stability_amplitude[Weapon.id_arma_selected].x: Mathf.Cos(t * Weapon.pulso[Weapon.id_arma_selected]) * Weapon.stability_amplitude[Weapon.id_arma_selected].x;
        float estabilidad_y = random_stability.y > 0 ? Mathf.Sin(t * Weapon.pulso[Weapon.id_arma_selected]) * Weapon.stability_amplitude[Weapon.id_arma_selected].y : Mathf.Cos(t * Weapon.pulso[Weapon.id_arma_selected]) * Weapon.stability_amplitude[Weapon.id_arma_selected].y;

        // añadimos dispersion de disparo en esta linea
        estabilidad_x += player_dispersion_disparo.x * 125;
        // Recoil is folded into the sway target, so automatic fire shakes the view as well as the
        // player position.
        estabilidad_y += player_dispersion_disparo.y * 85;
        // The lerp factor deltaTime × 0.025 is tiny: at 60 fps the sway closes about 0.04% of the
        // gap per frame, so the view drifts slowly and the oscillation is smoothed.
        sintarget = Vector3.Lerp(sintarget, new Vector3(estabilidad_x, estabilidad_y, 0), Time.deltaTime*0.025f);
        t++;


        // modo zoom aumentamos estabilidad y disminuimos la dispersion de sinus animation
        float multiplicadorzoom_estabilidad = 1f;
        // Zoom raises the sway multiplier to 1.5.
        if (DeadHunter.iszoom)
        {
            multiplicadorzoom_estabilidad = 1.5f;
        }
        // excepcion arma 26. no disminuimos estabilidad.
        if (Weapon.id_arma_selected == 26 && DeadHunter.iszoom)
        {
            // Weapon 26, which getweaponmodel marks as the cutter, keeps 1 while zoomed.
            multiplicadorzoom_estabilidad = 1f;
        }

        // Yaw change = drag × rotateSpeed × move_sensibilidad × 0.01 × screen scale: a 10-pixel
        // drag with speed 2 and sensitivity 1.25 on a 1024-wide screen gives 0.25°. Pitch gets
        // half of that and is subtracted.
        pitch -= (posY - initialmouseposition.y) * rotateSpeed * move_sensibilidad * 0.01f * 0.5f * multiplicadorScreen_Y;
        yaw += (posX - initialmouseposition.x) * rotateSpeed * move_sensibilidad * 0.01f * multiplicadorScreen_X;
        // Consumed here, so each delta turns the view only once.
        posX = 0; // nos aseguramos resetear las posiciones touch de forma local nosotros.
        posY = 0;
        if (!helicopter_controller)
        {

            // The limits test the player's current local yaw, not the new one. Once the yaw is
            // past yaw_min on the 0–180 side, the target is clamped to 0..yaw_min; once it is
            // below yaw_max on the 180–360 side, the target is clamped to yaw_max..360.
            float turn_player_yaw = player.localEulerAngles.y;
            //limitamos el Y (YAW - horizonte) para no poder mirar por detras

            if (!spawnplayervalues[spawnID].ladooPuesto) // control para poder girar el personaje desde angulos superiores o inferiores. o al reves.
            {
                if (turn_player_yaw > spawnplayervalues[spawnID].yaw_min && turn_player_yaw < 180f)
                {
                    yaw = Mathf.Clamp(yaw, 0f, spawnplayervalues[spawnID].yaw_min);
                }

                if (turn_player_yaw < spawnplayervalues[spawnID].yaw_max && turn_player_yaw > 180f)
                {
                    yaw = Mathf.Clamp(yaw, spawnplayervalues[spawnID].yaw_max, 360);
                }
            }
            else
            {
                // Spawns with ladooPuesto set clamp yaw straight to yaw_min..yaw_max.
                yaw = Mathf.Clamp(yaw, spawnplayervalues[spawnID].yaw_min, spawnplayervalues[spawnID].yaw_max);
            }

            //limitamos el X (PITCH - vertical)
            float turn_player_pitch = player.localEulerAngles.x;
            float min_player_pitch = spawnplayervalues[spawnID].pitch_min;
            // Same rule for pitch: pitch_min bounds the 0–180 side and pitch_max the 180–360 side.
            if (turn_player_pitch > min_player_pitch && turn_player_pitch < 180)
            {
                pitch = Mathf.Clamp(pitch, 0, min_player_pitch);
            }
            if (turn_player_pitch < spawnplayervalues[spawnID].pitch_max && turn_player_pitch > 180)
            {
                pitch = Mathf.Clamp(pitch, spawnplayervalues[spawnID].pitch_max, 360);
            }

            //Control del sin stabilidad.
            float multiplicador_stability = 0.2f + Mathf.Min(1, Weapon.selected_actual_stability / DeadHunter.stability_max_value * 4);
            // Sway multiplier = 0.2 + min(1, stability / max × 4). Stability 1 of 10 gives 0.6,
            // and from a quarter of the maximum upward it stays at 1.2. An active spanky halves
            // it.
            if (bool_spankys)
            {
                multiplicador_stability = multiplicador_stability * 0.5f;
            }

            // Roll is always 0; the sway is scaled by both the stability and the zoom multipliers.
            player.eulerAngles = new Vector3(DeadHunter.ejes * pitch, DeadHunter.ejes * yaw, 0) + (sintarget * multiplicador_stability) * multiplicadorzoom_estabilidad;

        }
        else // si es control de helicoptero
        {
            // In a helicopter, pitch and yaw are added to the helicopter's rotation with no limits
            // and no sway.
            player.eulerAngles = helicopter_controller.helicopter_obj.transform.eulerAngles + new Vector3(DeadHunter.ejes * pitch, DeadHunter.ejes * yaw, 0);
        }
    }

    #endregion

    #region movimiento izquierda / derecha
    /// <summary>
    /// Lateral moves and their hand animation start only while playing; StartMoveRight and StopMove
    /// apply the same check.
    /// </summary>
    void StartMoveLeft()
    {
        if (DeadHunter.status_game == 2)
        {
            player_move_leftright = -4;
            weapon_zoomINOUT.Play("weaponMoveStart");
        }
    }

    void StartMoveRight()
    {
        if (DeadHunter.status_game == 2)
        {
            player_move_leftright = 4;
            weapon_zoomINOUT.Play("weaponMoveStart");
        }
    }

    void StopMove()
    {
        if (DeadHunter.status_game == 2)
        {
            weapon_zoomINOUT.Play("weaponMoveStop");
            player_move_leftright = 0;
        }
    }
    #endregion

    #region zoom

    /// <summary>
    /// utilizado por el slider para cargar o disminuir el zoom de la camara.
    /// </summary>
    void scroll_zoom()
    {
        // The slider is shown only in scoped zoom, so this does nothing otherwise.
        if (scrollzoombar.gameObject.activeSelf)
        {
            is_scroll_zooming = true;
            // Base field of view = zoom − (zoom − (zoom_min + 2)) × slider: weapon zoom 30 and
            // zoom_min 10 give 30 at slider 0 and 12 at slider 1. The result is then scaled by the
            // corrector and three multipliers.
            camaraplayer.fieldOfView = correctorZoomSpawnPlayer * DeadHunter.multiplier_cam_size_aditional_forzoom * multiplicador_cam_rect *  DeadHunter.multiplier_cam_size_aditional * (Weapon.selected_actual_zoom - (Weapon.selected_actual_zoom - (Weapon.zoom_min[Weapon.id_arma_selected] + 2)) * scrollzoombar.Value);
            // movemos el texto
            float num_mirilla = (DeadHunter.zoom_max_value - (camaraplayer.fieldOfView / (correctorZoomSpawnPlayer * DeadHunter.multiplier_cam_size_aditional_forzoom * DeadHunter.multiplier_cam_size_aditional * multiplicador_cam_rect))) * 0.5f;
            // The text divides out the same multipliers to recover the base value: zoom_max 60 and
            // base 12 give (60 − 12) × 0.5, shown as "24.0x".
            scroolzoomtext.text = num_mirilla.ToString("n1") + "x";
            scroolzoomtext.Commit();
        }
    }

    private void update_gui_text()
    {
        // Limited weapons show "/-" (for example "3/-"); the others show remaining over capacity
        // (for example "7/15").
        if (!bullets_limited)
        {
            gui_bullets_remain.text = bullets_remain + "/" + Weapon.selected_actual_capacity;
        }
        else
        {
            gui_bullets_remain.text = bullets_remain + "/-";
        }

        gui_bullets_remain.Commit();
    }

    /// <summary>
    /// Coroutine that toggles zoom in or out. It keeps is_scroll_zooming raised through every wait,
    /// so firing and swapping are blocked until the transition ends. It is started by name, so the
    /// string callers must match.
    /// </summary>
    public IEnumerator cambiazoom()
    {
        if (!is_scroll_zooming && !is_reloading && DeadHunter.status_game == 2)
        {
            desactivaButtonFire();
            is_scroll_zooming = true; //cambia para no clickar mientras hace el zoom.
            if (cambia_zoom_sound && DeadHunter.effects_volumen > 0f)
            {
                disparo_sound.PlayOneShot(cambia_zoom_sound, DeadHunter.effects_volumen);
            }
            if (!DeadHunter.iszoom)
            {
                desactivaButtonZoom();
                if (allow_radar)
                {
                    desactivaButtonRadar();
                }
                weapon_zoomINOUT.Play("weaponZoomIN");
                // Waits for the zoom-in animation's length (in scaled time) before switching the
                // game into zoom mode.
                yield return new WaitForSeconds(weapon_zoomINOUT.animation["weaponZoomIN"].length);
                // After a reload-triggered zoom change the zoom button stays off;
                // next_action_recarga's call restores it.
                if (!zoom_after_recarga)
                {
                    activaButtonZoom();
                }
                DeadHunter.iszoom = true; //estoy en modo zoom.
                btn_move_right.SetActive(false);
                btn_move_left.SetActive(false);
                btn_cambiarweapon.SetActive(false);
                // si es con o sin mirilla?
                if (Weapon.has_mirilla_zoom[Weapon.id_arma_selected] == 1)
                {
                    // With a scope, the overlay replaces the crosshair, optimize_cam_screen
                    // shrinks the viewport (during play), the weapon model is hidden and the
                    // slider is shown.
                    gui_zoom_mirilla.enabled = true;
                    gui_mirilla.enabled = false;
                    optimize_cam_screen();
                    weapon_models.SetActive(false);
                    scrollzoombar.gameObject.SetActive(true);
                    
                }
                else
                {
                    // si aumentamos en mirilla simple la mirilla aumentamos
                    if (gui_mirilla.enabled && gui_mirilla_sprite)
                    {
                        gui_mirilla_sprite.scale = new Vector3(17, 17, 17);
                    }
                }
                // Base zoomed field of view. For scopes, scroll_zoom replaces it at once from the
                // slider; for other weapons the slider is hidden, scroll_zoom does nothing and
                // this value stays.
                camaraplayer.fieldOfView = correctorZoomSpawnPlayer * Weapon.zoom_min[Weapon.id_arma_selected] * DeadHunter.multiplier_cam_size_aditional_forzoom;
                scroll_zoom();
                is_scroll_zooming = false; //cambia para no clickar mientras hace el zoom.
                // Non-automatic weapons wait another 0.15 s before the fire button returns.
                if (Weapon.automatic[Weapon.id_arma_selected] != 1)
                {
                    yield return new WaitForSeconds(0.15f);
                }
                // The fire button stays off while reloading, because next_action_recarga turns it
                // on.
                if (!is_reloading)
                {
                    activaButtonFire();
                }
            }
            else
            {
                desactivaButtonZoom();
                // Zoom-out restores the unzoomed field of view, hides the overlay, returns the
                // crosshair to scale 25 and the viewport to full screen, and brings back the move
                // buttons and, if allowed, the swap button.
                optimize_cam_screen();
                 camaraplayer.fieldOfView = correctorZoomSpawnPlayer * DeadHunter.default_cam_size * DeadHunter.multiplier_cam_size_aditional;
                Debug.Log("multiplier CAM:" + DeadHunter.multiplier_cam_size_aditional);
                DeadHunter.iszoom = false; //salgo del modo zoom.
                gui_zoom_mirilla.enabled = false;
                gui_mirilla.enabled = true;
                gui_mirilla_sprite.scale = new Vector3(25, 25, 25);
                optimize_cam_screen();
                btn_move_right.SetActive(true);
                btn_move_left.SetActive(true);
                if (allow_swap_weapon)
                {
                    btn_cambiarweapon.SetActive(true);
                }
                weapon_zoomINOUT.Play("weaponZoomOUT");
                weapon_models.SetActive(true);
                scrollzoombar.gameObject.SetActive(false);
                // Waits for the zoom-out animation before re-enabling the buttons.
                yield return new WaitForSeconds(weapon_zoomINOUT.animation["weaponZoomOUT"].length);
                if (!zoom_after_recarga)
                {
                    activaButtonZoom();
                }
                if (Weapon.automatic[Weapon.id_arma_selected] != 1)
                {
                    yield return new WaitForSeconds(0.15f);
                }
                if (!is_reloading)
                {
                    activaButtonFire();
                }
                // The radar button returns only after a zoom-out; activarButtonRadar still applies
                // its own conditions.
                if (allow_radar)
                {
                    activarButtonRadar();
                }
            }



         
            // After any transition outside a reload, the weapon goes back to whichever idle clip
            // it has.
            if (!is_reloading)
            {
                if (rifle_animation.animation["idle"])
                {
                    hand_animator.PlayQueued("idle");
                    rifle_animation.PlayQueued("idle");
                }
                else if (rifle_animation.animation["idle_pistol"])
                {
                    hand_animator.PlayQueued("idle_pistol");
                    rifle_animation.PlayQueued("idle_pistol");
                }
            }
            // Cleared only at the end, so every yield above kept input blocked.
            is_scroll_zooming = false; //cambia para no clickar mientras hace el zoom.
        }


    }

    /// <summary>
    /// Instant zoom-out with no waits and no change to the fire, zoom or radar buttons;
    /// post_activate_radar uses it.
    /// </summary>
    void quitarzoomya()
    {
        camaraplayer.fieldOfView = correctorZoomSpawnPlayer * DeadHunter.default_cam_size * DeadHunter.multiplier_cam_size_aditional;
        DeadHunter.iszoom = false; //salgo del modo zoom.
        gui_zoom_mirilla.enabled = false;
        gui_mirilla.enabled = true;
        gui_mirilla_sprite.scale = new Vector3(25, 25, 25);
        optimize_cam_screen();
        btn_move_right.SetActive(true);
        btn_move_left.SetActive(true);
        if (allow_swap_weapon)
        {
            btn_cambiarweapon.SetActive(true);
        }

        weapon_zoomINOUT.Play("weaponZoomOUT");
        weapon_models.SetActive(true);
        scrollzoombar.gameObject.SetActive(false);
    }

    void optimize_cam_screen()
    {
        // The viewport shrinks only while the crosshair is off during play. Rect (0.2, 0.12, 0.6,
        // 0.76) is a centered area 60% wide and 76% high.
        if (!gui_mirilla.enabled && DeadHunter.status_game == 2)
        {
            // desactivamos la mirilla de la pantalla y reorganizamos la imagen de la cámara.
            camaraplayer.rect = new Rect(0.2f, 0.12f, 0.6f, 0.76f);
            multiplicador_cam_rect = 0.75f;
        }
        else
        {
            camaraplayer.rect = new Rect(0f, 0f, 1.0f, 1.0f);
            multiplicador_cam_rect = 1.0f;
        }
    }
    #endregion

    #region estabilidad de la cámara
    void check_stability()
    {
        stability_target = new Vector3(Random.Range(-1f * Weapon.selected_actual_stability, Weapon.selected_actual_stability), Random.Range(-1f * Weapon.selected_actual_stability, Weapon.selected_actual_stability), 0);
        // Each axis is drawn from −1..1 and only its sign is used, so every 2 s each axis picks
        // sine or cosine with even odds.
        random_stability = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }

    #endregion

    #region controles y comprobaciones de botones visibles
    /// <summary>
    /// Buttons are switched by alpha and collider: with the collider disabled, taps do not reach
    /// the button. Fire dims to alpha 0.1 and the others to 0.25.
    /// </summary>
    void activaButtonFire()
    {
        button_fire_sprite.color = new Color(1, 1, 1, 1f);
        button_fire_sprite.collider.enabled = true;
    }

    void desactivaButtonFire()
    {
        button_fire_sprite.color = new Color(1, 1, 1, 0.1f);
        button_fire_sprite.collider.enabled = false;
    }

    void desactivaButtonRadar()
    {
        button_radar_sprite.color = new Color(1, 1, 1, 0.25f);
        button_radar_sprite.collider.enabled = false;
    }

    void activarButtonRadar()
    {
        // The radar button stays off while reloading, while a spanky runs, or when radar is not
        // allowed.
        if (is_reloading || bool_spankys || !allow_radar)
        {
            return; // si esta recargando no habilitamos botón radar hasta que acaba de recargar.
        }
        button_radar_sprite.color = new Color(1, 1, 1, 1f);
        button_radar_sprite.collider.enabled = true;
    }

    void activarButtonSpanky()
    {
        // The spanky, hollow-bullet and dog button helpers do nothing when their power-up is not
        // allowed, so a disallowed button is never lit or dimmed.
        if(!allow_spankys)
        {
            return;
        }
        button_spanky_sprite.color = new Color(1, 1, 1, 1f);
        button_spanky_sprite.collider.enabled = true;
    }

    void desactivaButtonSpanky()
    {
        if (!allow_spankys)
        {
            return;
        }
        button_spanky_sprite.color = new Color(1, 1, 1, 0.25f);
        button_spanky_sprite.collider.enabled = false;
    }

    void activarButtonHollowBullets()
    {
        if (!allow_hollows)
        {
            return;
        }
        button_hollowbullets_sprite.color = new Color(1, 1, 1, 1f);
        button_hollowbullets_sprite.collider.enabled = true;
    }

    void desactivaButtonHollowBullets()
    {
        if (!allow_hollows)
        {
            return;
        }
        button_hollowbullets_sprite.color = new Color(1, 1, 1, 0.25f);
        button_hollowbullets_sprite.collider.enabled = false;
    }

    void activarButtonDogs()
    {
        if (!allow_dogs)
        {
            return;
        }
        button_dogs_sprite.color = new Color(1, 1, 1, 1f);
        button_dogs_sprite.collider.enabled = true;
    }

    void desactivaButtonDogs()
    {
        if (!allow_dogs)
        {
            return;
        }
        button_dogs_sprite.color = new Color(1, 1, 1, 0.25f);
        button_dogs_sprite.collider.enabled = false;
    }

    void activaButtonZoom()
    {
        button_zoom_sprite.color = new Color(1, 1, 1, 1f);
        button_zoom_sprite.collider.enabled = true;
    }

    void desactivaButtonZoom()
    {
        button_zoom_sprite.color = new Color(1, 1, 1, 0.25f);
        button_zoom_sprite.collider.enabled = false;
    }

    public void desactivaButtonsTutorial()
    {
        // Tutorial lock. isfiring set to true makes dispara refuse to shoot until
        // ReactivaButtonsTutorial clears it.
        desactivaButtonZoom();
        desactivaButtonFire();
        btn_recargarmanual.SetActive(false);
        Collider btn_cambio_weapon_collider = btn_cambiarweapon.GetComponentInChildren<Collider>();
        if (btn_cambio_weapon_collider)
        {
            btn_cambio_weapon_collider.enabled = false;
        }
        isfiring = true;
    }

    public void ReactivaButtonsTutorial()
    {
        activaButtonFire();
        activaButtonZoom();
        btn_recargarmanual.SetActive(true);
        isfiring = false;
    }

    #endregion

    #region funciones recarga y balas
    void recarga_manual()
    {
        // Runs only during play. Held fire is stopped first, so repeating disparar calls do not
        // continue into the reload.
        if (DeadHunter.status_game != 2)
            return;
        // controlamos siempre que balas 
        stop_dispara();
        desactivaButtonFire();
        action_recarga();
    }

    /// <summary>
    /// Also called automatically after the last round is fired and after a missile's flight.
    /// </summary>
    public void action_recarga()
    {
        if (DeadHunter.status_game != 2)
            return;

        desactivaButtonFire();
        desactivaButtonZoom();
        if (allow_radar)
        {
            desactivaButtonRadar();
        }
       
        btn_recargarmanual.SetActive(false);
        // When zoomed, the view zooms out first, and next_action_recarga zooms back in afterwards.
        if (DeadHunter.iszoom)
        {
            zoom_after_recarga = true;
            StartCoroutine("cambiazoom");
        }

        btn_cambiarweapon.SetActive(false);
        // Missile weapons save their count to "missiles" unless the weapon is lent. With 0
        // missiles left, the controls are restored and no reload runs.
        if (bullets_limited)
        {
            // actualizamos el numero de misiles en el arma projectil
            if (!LoadMission.armamento_especifico)
            {
                SaveLoadData.saveInt("missiles", bullets_remain, true);
            }
            if (bullets_remain <= 0)
            {
                if (allow_swap_weapon)
                {
                    btn_cambiarweapon.SetActive(true);
                }

                Time.timeScale = DeadHunter.TimeScaleGame;
                is_reloading = false;
                activaButtonFire();
                activaButtonZoom();
                return;
            }
        }


        // The out-animation starts now; the in-animation is scheduled near the end.
        recarga_animation_out();

        float time_recarga = Weapon.time_next_recarga[Weapon.id_arma_selected];
        // Per-round reload type 1: 0.25 s plus the per-round time for each missing round. Capacity
        // 8 with 3 left at 0.5 s per round gives 0.25 + 5 × 0.5 = 2.75 s.
        if (Weapon.tipo_recarga[Weapon.id_arma_selected] == 1)
        {
            // recarga 1 bala mostramos 0.25s + el tiempo por bala * la veces que ha recargado la bala
            time_recarga = 0.25f + (Weapon.selected_actual_capacity - bullets_remain) * Weapon.time_next_recarga[Weapon.id_arma_selected];
        }

        // tiempos de animacion
        time_last_fire = time_last_fire + time_recarga + 0.3f;
        // The earliest next shot moves back by the reload time plus 0.3 s, and by 0.4 s more when
        // the zoom comes back after the reload.
        if (zoom_after_recarga)
        {
            time_last_fire = time_last_fire + 0.4f;
        }
        Invoke("next_action_recarga", time_recarga);
        // The in-animation starts time_pre before the end: 1 s, or 1.5 s for weapons with a
        // chamber clip. A 2.75 s reload with a chamber clip starts it at 1.25 s.
        float time_pre = 1f;
       
        if (rifle_animation.animation["recarga_recamara"])
        {
            time_pre = 1.5f;
            
        }
        // Stays true until next_action_recarga; fire, zoom, swap and the radar button check it.
        is_reloading = true;
        Invoke("recarga_animation_in", time_recarga - time_pre);
    }

    void next_action_recarga()
    {
        // Restores the game's time scale. With a zoom pending, cambiazoom handles the buttons;
        // otherwise they return here.
        Time.timeScale = DeadHunter.TimeScaleGame;
        is_reloading = false;
        if (zoom_after_recarga)
        {

            StartCoroutine("cambiazoom");
            zoom_after_recarga = false;
        }
        else
        {
            activaButtonFire();
            activaButtonZoom();
            if (allow_radar)
            {
                   activarButtonRadar();
            }
         
            if (allow_swap_weapon)
            {
                btn_cambiarweapon.SetActive(true);
            }
        }
        
        // Only unlimited weapons refill to capacity; missile counts change only through purchases.
        if (!bullets_limited)
        {
            bullets_remain = Weapon.selected_actual_capacity;
        }
        update_gui_text();
    }

 
    void recarga_animation_out()
    {
        // The first clip found on the weapon decides the style: magazine, per-round, or pistol.
        if (rifle_animation.animation["recarga_out"])
        {
            hand_animator.Play("recarga_dragunov_out");
            rifle_animation.Play("recarga_out");
            StartCoroutine("sound_saca_cartucho");
        }
        else if (rifle_animation.animation["recarga_bala_out"])
        {
            // disparar con retraso el sonido
            rifle_animation.Play("recarga_bala_out");
            hand_animator.Play("recarga_bala_out");
            // Per-round style: one latch sound and one queued clip per missing round, so capacity
            // 8 with 3 left queues 5 clips.
            StartCoroutine("sound_recarga_bala" ,(Weapon.selected_actual_capacity - bullets_remain));
            for(int i = 0; i < (Weapon.selected_actual_capacity - bullets_remain); i++)
            {
                rifle_animation.PlayQueued("recarga_bala");
                hand_animator.PlayQueued("recarga_bala_one");
            }
        }
        else if (rifle_animation.animation["pistol_reload_out"])
        {
            hand_animator.Play("recarga_pistol_out");
            rifle_animation.Play("pistol_reload_out");
        }
    }
    //control de sonidos de recarga
    IEnumerator sound_saca_cartucho()
    {
        // The cartridge sound plays 40% of the way into the out-animation.
        yield return new WaitForSeconds(rifle_animation["recarga_out"].length * 0.4f);
        if (DeadHunter.effects_volumen > 0f)
        {
            disparo_sound.PlayOneShot(cartridge_clip_out, DeadHunter.effects_volumen);
        }

    }
    IEnumerator sound_coloca_cartucho()
    {
        yield return new WaitForSeconds(rifle_animation["recarga_out"].length * 0.4f);
        if (DeadHunter.effects_volumen > 0f)
        {
            disparo_sound.PlayOneShot(cartridge_clip, DeadHunter.effects_volumen);
        }
    }

    IEnumerator sound_coloca_misil()
    {
        // The missile sound plays 60% of the way into the missile reload clip.
        yield return new WaitForSeconds(rifle_animation["recarga_rpg"].length * 0.6f);
        if (DeadHunter.effects_volumen > 0f)
        {
            disparo_sound.PlayOneShot(cartridge_clip, DeadHunter.effects_volumen);
        }
    }

    IEnumerator sound_recarga_bala(int veces)
    {
        int i = 0;
        // Plays the latch sound after each per-round clip's length, veces times; with 0 it plays
        // nothing.
        while (i < veces)
        {
            yield return new WaitForSeconds(rifle_animation.animation["recarga_bala"].length);
            if (DeadHunter.effects_volumen > 0f)
            {
                disparo_sound.PlayOneShot(pestillo_clip, DeadHunter.effects_volumen);
            }
            i++;
        }
        
    }

  
    void recarga_animation_in()
    {
        // The first matching clip wins. The chamber and per-round clips are queued behind the
        // current clip, and the missile clip also creates the next missile 1 s later.
        if (rifle_animation.animation["recarga_in"])
        {
            hand_animator.Play("recarga_dragunov_in");
            rifle_animation.Play("recarga_in");
            StartCoroutine("sound_coloca_cartucho");
        }
        else if (rifle_animation.animation["recarga_recamara"])
        {
            rifle_animation.PlayQueued("recarga_recamara");
            hand_animator.PlayQueued("recarga_recamara");
        }
        else if (rifle_animation.animation["recarga_bala_in"])
        {
            rifle_animation.PlayQueued("recarga_bala_in");
            hand_animator.PlayQueued("recarga_bala_in");
        }
        else if (rifle_animation.animation["pistol_reload_in"])
        {
            hand_animator.Play("recarga_pistol_in");
            rifle_animation.Play("pistol_reload_in");
        }
        else if (rifle_animation.animation["recarga_rpg"])
        {
            rifle_animation.Play("recarga_rpg");
            hand_animator.Play("recarga_rpg");
            StartCoroutine("sound_coloca_misil");
            Invoke("create_misil", 1f);
        }
        else if (rifle_animation.animation["recarga_arc"])
        {
            rifle_animation.Play("recarga_arc");
            hand_animator.Play("recarga_rpg");
        }
    }

    void swap_weapon()
    {
        // Swaps only when idle, not zoomed, and with the swap button visible, so not during the
        // 0.5 s after a previous swap.
        if (!is_scroll_zooming && !is_reloading && !isfiring && DeadHunter.status_game == 2 && !DeadHunter.iszoom && btn_cambiarweapon.activeSelf)
        {
            btn_cambiarweapon.SetActive(false);
            // control de balas restantes
            if (Weapon.id_arma_selected == Weapon.id_arma_primaria)
            {
                // Stores the count of the weapon being put away; getweaponmodel loads the other
                // weapon's slot.
                Weapon.id_arma_selected = Weapon.id_arma_secundaria;
                bullets_remain_primaria = bullets_remain;

            }
            else
            {
                Weapon.id_arma_selected = Weapon.id_arma_primaria;
                bullets_remain_secundaria = bullets_remain;
            }
            desactivaButtonZoom();
            desactivaButtonFire();
            // The model switches 0.2 s into the change animation; fire and zoom return at 0.5 s
            // and the swap button at 0.6 s.
            Invoke("show_btn_cambiarweapon", 0.5f);
            weapon_zoomINOUT.Play("weaponChange");
            Invoke("getweaponmodel", 0.2f);
        }
        // The tutorial step advances even if the swap itself was refused.
        if (DeadHunter.tutorial_status == 7)
        {
            DeadHunter.tutorial_status = 8;
        }
    }

    void show_btn_cambiarweapon()
    {
        Invoke("show_btn_cambiarweapon_2", 0.1f);
        if (!DeadHunter.iszoom)
        {
            activaButtonZoom();
        }
        activaButtonFire();
        // The manual reload button shows whenever the count does not exceed capacity.
        if (bullets_remain <= Weapon.selected_actual_capacity)
        {
            btn_recargarmanual.SetActive(true);
        }

    }
    void show_btn_cambiarweapon_2()
    {
        if (allow_swap_weapon && btn_cambiarweapon)
        {
            btn_cambiarweapon.SetActive(true);
        }
    }
    #endregion

    #region disparando
    public void start_dispara()
    {
        // The held-fire flag keeps a second press from stacking another repeat.
        if (!isholdfirebutton)
        {
            isholdfirebutton = true;
            if (Weapon.automatic[Weapon.id_arma_selected] == 1)
            {
                // Automatic weapons call disparar every time_next_fire seconds from now until
                // stop_dispara; dispara's own rate check still applies to each call.
                InvokeRepeating("disparar", 0, Weapon.time_next_fire[Weapon.id_arma_selected]);
            }
            else
            {
                disparar();
            }
        }
    }

    void stop_dispara()
    {
        isholdfirebutton = false;
        isdispersion = false;
        // Stops both the fire repeat and the recoil repeat.
        CancelInvoke("disparar");
        CancelInvoke("change_dispersion_disparo");
    }

    void change_dispersion_disparo()
    {
        // usado por ametralladoras - fusil automatico
        player_dispersion_disparo = new Vector3(Random.Range(DeadHunter.dispersion_disparo_min, DeadHunter.dispersion_disparo_max), Random.Range(DeadHunter.dispersion_disparo_min, DeadHunter.dispersion_disparo_max), Random.Range(DeadHunter.dispersion_disparo_min, DeadHunter.dispersion_disparo_max));
    }

    void change_dispersion_disparo_low()
    {
    }

    void disparar()
    {
        // No firing while the action camera object is on, whether for the rope camera or a bullet
        // camera.
        if (camara_action_obj.activeSelf)
        {
            return; // no disparamos si la cam cuerda esta activada.
        }
        // Runs as a coroutine so that a shot can wait out a bullet camera or a missile flight.
        StartCoroutine("dispara");
           
     
    }
    IEnumerator dispara()
    {
        // Rate check: with time_next_fire 0.5 and the last shot at 10.0, the next shot is accepted
        // from 10.5 on.
        if (!isfiring && bullets_remain > 0 && !is_scroll_zooming && !is_reloading && Time.time >= (time_last_fire + Weapon.time_next_fire[Weapon.id_arma_selected]) && DeadHunter.status_game == 2)
        {
            // Held until end_dispara 0.1 s later, which also blocks a second shot within that
            // time.
            isfiring = true;
            // Counted on every shot; bullethole takes the count back for shots on interactive
            // boxes.
            DeadHunter.disparos++;

            if (Weapon.id_arma_selected == Weapon.id_arma_primaria)
            {
                Metricas.played_balas_primarias_gastadas++;
            }
            else
            {
                Metricas.played_balas_secundarias_gastadas++;
            }
            // The reload button appears after the first shot for every weapon except missile
            // weapons (type 3).
            if (!btn_recargarmanual.activeSelf && Weapon.tipo_recarga[Weapon.id_arma_selected] != 3)
            {
                btn_recargarmanual.SetActive(true);
            }
            bool flecha = false;
            bool precisionmaxima = false;
            bool isrpg = false;
            // metralleta tipo fire
            if (Weapon.automatic[Weapon.id_arma_selected] == 1)
            {
                // Automatic weapons with a shoot clip play the automatic sound, and other weapons
                // with that clip play the single-shot sound. The three checks below are separate
                // ifs, so a weapon with several of these clips plays each matching one.
                if (rifle_animation.animation["shoot"])
                {
                    hand_animator.Play("shoot_short");
                    rifle_animation.Play("shoot");
                    if (DeadHunter.effects_volumen > 0f)
                    {
                        disparo_sound.PlayOneShot(disparo_ametralladora_clip, DeadHunter.effects_volumen);
                    }

                }
            }
            // rifle tipo sniper
            else if (rifle_animation.animation["shoot"])
            {
                hand_animator.Play("shoot_dragunov");
                rifle_animation.Play("shoot");
                if (DeadHunter.effects_volumen > 0f)
                {
                    disparo_sound.PlayOneShot(disparo_clip, DeadHunter.effects_volumen);
                }
            }
            // pistola - escopeta
            if (rifle_animation.animation["shoot_pistol"])
            {
                // Pistols and shotguns set maximum precision, which removes the
                // zoomed-without-scope spread.
                hand_animator.Play("shoot_pistol");
                rifle_animation.Play("shoot_pistol");
                precisionmaxima = true;
                if (DeadHunter.effects_volumen > 0f)
                {
                    disparo_sound.PlayOneShot(disparo_clip, DeadHunter.effects_volumen);
                }
            }
            //crossbow
            if (rifle_animation.animation["shoot_arc"])
            {
                // The crossbow shoots an arrow: no muzzle flash, no bullet line, and an arrow
                // stuck at the hit point.
                hand_animator.Play("shoot_rpg");
                rifle_animation.Play("shoot_arc");
                precisionmaxima = true;
                flecha = true;
                if (DeadHunter.effects_volumen > 0f)
                {
                    disparo_sound.PlayOneShot(crossbow_clip, DeadHunter.effects_volumen);
                }
            }
            // control del rpg
            if (rifle_animation.animation["shoot_rpg"])
            {
                // Missile launchers also skip the bullet line.
                hand_animator.Play("shoot_rpg");
                rifle_animation.Play("shoot_rpg");
                isrpg = true;
                if (DeadHunter.effects_volumen > 0f)
                {
                    disparo_sound.PlayOneShot(disparo_rpg_clip, DeadHunter.effects_volumen);

                }
            }

            if (gui_zoom_mirilla.enabled)
            {
                // The scope overlay kicks from scale 1.1 back to normal over 0.25 s, after a 0.05
                // s delay.
                iTween.ScaleFrom(gui_zoom_mirilla.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.25f, "delay", 0.05f, "easetype", "spring"));
            }

            /// DISPARO PRINCIPAL
            Vector3 finalpos = mytransform.position;
            // si no estamos haciendo zoom añadimos un offset a la hora de rayar hacia la posición de disparo
            if (!DeadHunter.iszoom)
            {
                // añadimos dispersion centrada alrededor de la mirilla
                finalpos = finalpos + new Vector3(Random.Range(DeadHunter.dispersion_arma_min, DeadHunter.dispersion_arma_max), Random.Range(DeadHunter.dispersion_arma_min, DeadHunter.dispersion_arma_max), Random.Range(DeadHunter.dispersion_arma_min, DeadHunter.dispersion_arma_max));
            }
            else if (DeadHunter.iszoom && !gui_zoom_mirilla.enabled && !precisionmaxima)
            {
                // añadimos la mitad de la dispersion centrada alrededor de la mirilla
                finalpos = finalpos + (0.5f * new Vector3(Random.Range(DeadHunter.dispersion_arma_min, DeadHunter.dispersion_arma_max), Random.Range(DeadHunter.dispersion_arma_min, DeadHunter.dispersion_arma_max), Random.Range(DeadHunter.dispersion_arma_min, DeadHunter.dispersion_arma_max)));
            }
            // controlamos activar el primer fogonazo
            if (!flecha)
            {
                // The flash shows for every weapon except the crossbow; end_dispara hides it.
                muzzleFlashFront.active = true;
            }
            Invoke("end_dispara", 0.1f);
            // raycast from camera ray to see
            RaycastHit hitInfo;
            // finalpos shifts the ray's start, not its direction. Hip fire adds a random offset
            // per axis, zoom without a scope on non-precision weapons adds half of it, and scoped
            // shots add none. A miss skips all hit handling but still spends a round below.
            if (Physics.Raycast(finalpos, mytransform.forward, out hitInfo, 100000f, HitLayers.value))
            {
                if (!isdispersion)
                {
                    isdispersion = true;
                    // Automatic weapons start recoil that is redrawn every 0.1 s; for other
                    // weapons the call has no effect.
                    if (Weapon.automatic[Weapon.id_arma_selected] == 1)
                    {
                        InvokeRepeating("change_dispersion_disparo", 0.1f, 0.1f);
                    }
                    else
                    {
                        change_dispersion_disparo_low();
                    }
                }
                //controlamos si la bala coincide con un zombie o personaje
                PersonControl2 zombie = hitInfo.transform.root.GetComponent<PersonControl2>();
                // Layer of the hit collider, which bullethole uses to choose the effect.
                int layerobj = hitInfo.transform.gameObject.layer;

                // Decal rotation aligned with the surface normal at the hit.
                Quaternion rotat = Quaternion.LookRotation(hitInfo.normal, Vector3.down);
              
                // Reload type 3 is the missile weapon. The missile prefab already made by
                // create_misil is detached and flown to the hit point, with lifetime = distance /
                // speed (40 m at 20 m/s gives 2 s). The routine then waits out that flight and
                // reloads. The missile makes its own hit where it lands (BulletwithCam), so the
                // normal hit handling below is skipped.
                if (Weapon.tipo_recarga[Weapon.id_arma_selected] == 3)
                {
                    // The fire button stays off for the flight, and the missile leaves the
                    // weapon's hierarchy.
                    desactivaButtonFire();
                    misil_created.transform.parent = null;
                    BulletwithCam mymisilCam = misil_created.GetComponent<BulletwithCam>();
                    mymisilCam.lifeTime = hitInfo.distance / mymisilCam.speed;
                    mymisilCam.distance = hitInfo.distance;
                    mymisilCam.targetpoint = hitInfo.point;
                    mymisilCam.activateCam(); //camara misil y rotar
                    // The missile branch counts its own round and leaves the coroutine before the
                    // shared decrement below.
                    bullets_remain--;
                    update_gui_text();
                    // Waits out the flight in scaled time, then reloads; the reload makes the next
                    // missile if any remain.
                    yield return new WaitForSeconds(mymisilCam.lifeTime);
                    stop_dispara();
                    action_recarga();
                    yield break;
                }
                // The bullet trail shows only for shots without the scope overlay, and never for
                // arrows or missiles.
                if (!gui_zoom_mirilla.enabled && !flecha && !isrpg)
                {
                    GameObject newbulletline = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/bulletline"), spawnPoint.position, mytransform.rotation) as GameObject;
                    newbulletline.transform.LookAt(hitInfo.point);
                }
                // ZONE BODY: 1 HEAD ZONE 2 REST BODY / 3 LEGS
                Vector3 newhitpoint = hitInfo.point;
                // PersonControl2 is found on the root of the hit, so humans take this branch too.
                if (zombie)
                {
                    ZombieBodyParameter zombiePart = hitInfo.transform.GetComponent<ZombieBodyParameter>();
                    // A hit part without ZombieBodyParameter keeps a multiplier of 0, so the shot
                    // deals no damage.
                    float damagemultiplier = 0;
                    if (zombiePart)
                    {
                        damagemultiplier = zombiePart.damage_multiplier;
                    }
                    // Damage = hollow multiplier × part multiplier × weapon power: power 50, a
                    // head multiplier of 3 and hollow 1 give 150, and with 20 already taken
                    // postshoot is 170.
                    float damageshoot = DeadHunter.multiplier_bullet_hollow * damagemultiplier * Weapon.selected_actual_power;
                    // postshoot is only compared here; the body's damage is updated through
                    // activaBody.
                    float postshoot = zombie.damage + damageshoot;
                    if (isCutter)
                    {
                        // The cutter deals 10 times the kill threshold, so any hit with it kills.
                        postshoot = zombie.damage_objetive * 10;
                    }
                    // golpes criticos
                    if(allow_golpe_critico || isCutter)
                    {
                        // With hollow bullets or the cutter, every body hit is critical.
                        is_golpe_critico = true;
                        DeadHunter.CriticalHit = true;
                    }
                    
                    // A critical roll happens only when the shot covers more than half of what
                    // remains. With a threshold of 200 and 20 taken, half of the remaining 180 is
                    // 90, so 150 qualifies.
                    if (damageshoot > (0.5f * (zombie.damage_objetive - zombie.damage)))
                    {
                        
                        // Roll threshold = 100 − rate × 100. A rate of 0.2 gives 80, so
                        // Random.Range(0, 100) ≥ 80 passes 20 times in 100; automatic weapons
                        // raise the threshold by 3, to 83, or 17 in 100.
                        int probabilidadcritica = 100 - Mathf.CeilToInt(Weapon.criticalhit_rate[Weapon.id_arma_selected] * 100f);
                        if (Weapon.automatic[Weapon.id_arma_selected] == 1)
                        {
                            // controles para que al disparar aunque no siempre sea especial se den mas casos de especiales
                            probabilidadcritica = probabilidadcritica + 3;
                        }
                        else
                        {
                            // Each qualifying non-automatic shot lowers the counter; for automatic
                            // weapons this code does not lower it.
                            DeadHunter.lastCriticalHit = DeadHunter.lastCriticalHit -1;
                        }
                        int random_golpe_critico = Random.Range(0, 100);
                        // A critical hit needs the counter at Max − 4 or less and a passing roll,
                        // or is forced at 0 or less. With Max 10, after a reset the 4th qualifying
                        // shot (counter 6) can roll, and the 10th is forced.
                        if ((DeadHunter.lastCriticalHit <= (DeadHunter.MaxlastCriticalHit - 4) && random_golpe_critico >= probabilidadcritica) || DeadHunter.lastCriticalHit <= 0)
                        {
                            // controlamos que acierto critico no esté en mission_1-1 hasta mostrar el nuevo sistema de puntuacion
                            if(LoadMission.mission_map == 1 && LoadMission.last_type_mission_selected == 1 && LoadMission.number_mission == 1 && !DeadHunter.MODE_EXTREMEv2)
                            {
                                 //   do nothing
                            }
                            else
                            {
                                // A critical resets the counter to its maximum. Map 1, type 1,
                                // mission 1 is skipped outside the extreme mode.
                                is_golpe_critico = true;
                                DeadHunter.CriticalHit = true;
                                DeadHunter.lastCriticalHit = DeadHunter.MaxlastCriticalHit;
                            }
                         
                        }
                    }
                    if (is_golpe_critico)
                    {
                        // A critical deals 10000 times the kill threshold.
                        postshoot = zombie.damage_objetive * 10000;
                    }
                    // Dead bodies are not counted again, but the human check, the arrow and the
                    // effects below still run for them.
                    if (!zombie.isdead)
                    {
       

                        float time_wait = 0;
                        if (Weapon.id_arma_selected == Weapon.id_arma_primaria)
                        {
                            Metricas.played_disparos_alcanzados_primaria += 1;
                        }
                        else
                        {
                            Metricas.played_disparos_alcanzados_secundaria += 1;
                        }
                        // The kill test uses this shot's total against the threshold, or a
                        // critical.
                        if (is_golpe_critico || postshoot >= zombie.damage_objetive)
                        {

                            // actualizamos contador de zombies muertos y de salvados los que no
                            if (!zombie.ishuman)
                            {
                                // Counts the kill and returns true only for the last objective
                                // zombie.
                                bool ultimo_objetivo = cuenta_zombie_muerto(zombie);
                                if (zombiePart && zombiePart.zone_body == 1)
                                {
                                    // activa fxanimation headshot
                                    DeadHunter.headshots++;
                                    Metricas.estadisticas_saveIntIncremental("zombies_headshots", 1);
                                    // While the objective is incomplete the headshot effect plays
                                    // now; on the final kill it is skipped here and played after
                                    // the bullet camera.
                                    if (DeadHunter.zombies_objetivo < LoadMission.mission_zombies_objetive + humans_convert_to_zombie)
                                    {
                                        fx_headshot.animar(zombie.transform.position + new Vector3(0, 2.5f, 0), player.position, 1);
                                    }
                                    if (Weapon.id_arma_selected == Weapon.id_arma_primaria)
                                    {
                                        Metricas.played_headshots_primaria += 1;
                                    }
                                    else
                                    {
                                        Metricas.played_headshots_secundaria += 1;
                                    }
                                }

                                if (ultimo_objetivo && !endgame)
                                {
                                    // Final kill: endgame stops this from running twice, the fire
                                    // repeat is stopped, the zombie slows down, and the scene and
                                    // rain freeze.
                                    endgame = true;
                                    CancelInvoke("disparar");
                                    zombie.changeSpeedAndAnimation(0f, 0.5f);
                                    zombie.slowmotion_die(); // ralentiza el modelo 3d.
                                    mycreatemutantes.freezeSceneAnimations();
                                    mycreatemutantes.freeze_rain();
                                    // Non-automatic weapons use BulletwithCam (the arrow prefab
                                    // for the crossbow); automatic weapons use
                                    // BulletSecundariawithCam.
                                    if (Weapon.selected_actual_automatic == 0)
                                    {
                                        GameObject newbulletCam = new GameObject();
                                        if (flecha)
                                        {
                                            newbulletCam = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/bulletwithCamFlecha"), spawnPoint.position, spawnPoint.rotation) as GameObject;
                                        }
                                        else
                                        {
                                            newbulletCam = GameObject.Instantiate(bulletwithCamprefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
                                        }

                                        BulletwithCam bulletcontrol = newbulletCam.GetComponent<BulletwithCam>();
                                        // Flight time = distance / speed, capped at 1.5 s: 30 m at
                                        // 40 m/s gives 0.75 s, and 100 m is capped at 1.5 s.
                                        bulletcontrol.lifeTime = Mathf.Min(hitInfo.distance / bulletcontrol.speed, 1.5f);
                                        bulletcontrol.zombieobj = zombie.tr;
                                        time_wait = bulletcontrol.lifeTime;
                                        bulletcontrol.distance = hitInfo.distance;
                                        // The target leads the moving zombie by flight time × its
                                        // speed along its forward axis: 0.75 s at 2 m/s aims 1.5 m
                                        // ahead.
                                        newhitpoint = hitInfo.point + (zombie.tr.forward * bulletcontrol.lifeTime * zombie.actualspeed);
                                        bulletcontrol.targetpoint = newhitpoint;
                                        if (triggersBulletsCams)
                                        {
                                            isbulletcam_active = true;
                                            // The bullet is given the camera for the zombie's
                                            // spawn, and setting the flag keeps the ordinary kill
                                            // camera below from starting.
                                            bulletcontrol.nexttarget = triggersBulletsCams.CameraFromSpawn(zombie.actual_spawnID);
                                        }
                                    }
                                    else
                                    {
                                        // cam bala ametralladora
                                        GameObject newmultiplebulletCam = GameObject.Instantiate(bulletSecundariawithCamprefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
                                        BulletSecundariawithCam bulletcontrol = newmultiplebulletCam.GetComponent<BulletSecundariawithCam>();
                                        bulletcontrol.lifeTime = Mathf.Min(hitInfo.distance / bulletcontrol.speed, 1.5f);
                                        time_wait = bulletcontrol.lifeTime;
                                        bulletcontrol.distance = hitInfo.distance;
                                        bulletcontrol.zombieobj = zombie.tr;
                                        // incremento target en funcion velocidad del zombie
                                        newhitpoint = hitInfo.point + (zombie.tr.forward * bulletcontrol.lifeTime * zombie.actualspeed);
                                        bulletcontrol.targetpoint = newhitpoint;
                                        if (triggersBulletsCams)
                                        {
                                            isbulletcam_active = true;
                                            bulletcontrol.nexttarget = triggersBulletsCams.CameraFromSpawn(zombie.actual_spawnID);
                                        }
                                    }


                                    // The player and UI cameras turn off for the flight, and an
                                    // explosion effect is left at the muzzle.
                                    camaraplayer.enabled = false;
                                    camaraUI.enabled = false;
                                    weapon_models.SetActive(true);
                                    GameObject newexplosion = GameObject.Instantiate(explosionFX, spawnPoint.position, spawnPoint.rotation) as GameObject;
                                    newexplosion.transform.parent = null;
                                    if (helicopter_controller)
                                    {
                                        helicopter_controller.audio_slowly_off();
                                    }
                                    if (car_controller)
                                    {
                                        car_controller.audio_slowly_off();
                                        car_controller.stop_car();
                                    }
                                    // Waits out the flight, replays the headshot effect for a head
                                    // kill, then ends the mission as won.
                                    yield return new WaitForSeconds(time_wait);
                                    if (zombiePart && zombiePart.zone_body == 1)
                                    {
                                        fx_headshot.animar(zombie.transform.position + new Vector3(0, 2.5f, 0), player.position, 0.5f);
                                    }
                                    final(true);
                                }

                                // bullet cam
                                if (triggersBulletsCams)
                                {
                                    // Ordinary kill camera for non-final kills: it needs a camera
                                    // for the spawn, no other bullet camera active, and the
                                    // zombie's activar_cam_muerte flag.
                                    activeBulletCamera = triggersBulletsCams.CameraFromSpawn(zombie.actual_spawnID);
                                    if (activeBulletCamera && !isbulletcam_active && zombie.activar_cam_muerte)
                                    {
                                        // activamos segunda cam
                                        isbulletcam_active = true;
                                        activeBulletCamera.enabled = true;
                                        camaraplayer.enabled = false;
                                        camaraUI.enabled = false;
                                        camara_action_obj.SetActive(true);
                                        camaraUI_actioncam.enabled = true;
                                        // Half speed plus frozen animations and rain. Invoke runs
                                        // on scaled time, so the configured delay lasts twice as
                                        // long in real time.
                                        Time.timeScale = 0.5f;
                                        mycreatemutantes.freezeAllanimations();
                                        mycreatemutantes.freeze_rain();
                                        Invoke("desactiveBulletCam", DeadHunter.time_desactive_secundary_cams);
                                    }


                                }
                            }
                        }
                        // Force factor = max(1, hollow × 0.75): hollow 8.1 gives 6.075, and the
                        // normal 1 gives 0.75, raised to 1.
                        float potencia = Mathf.Max(1, DeadHunter.multiplier_bullet_hollow * 0.75f);
                        if (isCutter)
                        {
                            potencia = 0.1f;
                        }
                        if (isCutter || is_golpe_critico)
                        {
                            // The critical flags are cleared so the next hit rolls afresh.
                            is_golpe_critico = false;
                            DeadHunter.CriticalHit = false;
                            // ponemos fuerza alucinante al bicho
                            zombie.activaBody(10000, 1, new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(1f, 1.5f), 0) + (mytransform.forward * 1f), hitInfo.transform, hitInfo.point, zombiePart ? zombiePart.zone_body : 0);
                            potencia = 0.1f;
                            // si es cuter y hit sobre cortocircuito
                            HackOnStart myhack = hitInfo.transform.root.GetComponent<HackOnStart>();
                            // A HackOnStart on the hit root gets a cutter cut at the hit point.
                            if (myhack)
                            {
                                myhack.manual_cutter(newhitpoint, hitInfo.normal, 0f);
                            }
                            criticalhitUI.show();
                        }
                        else
                        {
                            // Normal hit: the body receives the weapon power, the damage
                            // multiplier, a force of factor × forceShoot along the camera's
                            // forward axis, the hit part and its zone (0 when no part is found).
                            zombie.activaBody(Weapon.selected_actual_power, DeadHunter.multiplier_bullet_hollow * damagemultiplier, (potencia * Weapon.forceShoot[Weapon.id_arma_selected]) * mytransform.forward, hitInfo.transform, hitInfo.point, zombiePart ? zombiePart.zone_body : 0);
                        }
                    }
                    // humano atacado
                    humano_disparado(zombie);
                }

                // The arrow is placed 1 cm off the surface and aimed back toward a random point
                // above and around the player.
                if (flecha)
                {
                    GameObject flechanew = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/DH_flecha"), newhitpoint + (hitInfo.normal * 0.01f), rotat) as GameObject;
                    flechanew.transform.LookAt(mytransform.position + new Vector3(Random.Range(-10, 10), Random.Range(10, 20), Random.Range(-10, 10)));
                    // Parented through a new empty child of the hit transform, so the arrow moves
                    // with what it hit.
                    GameObject emptyobj = new GameObject();
                    emptyobj.transform.parent = hitInfo.transform;
                    flechanew.transform.parent = emptyobj.transform;
                }
                // Effect chosen by layer, placed 1 cm off the surface.
                bullethole(hitInfo.transform, newhitpoint + (hitInfo.normal * 0.01f), rotat, layerobj);
            }

            // Every shot that reaches here spends one round, hit or miss.
            bullets_remain--;
            update_gui_text();

            // With rounds left, the fire button returns after the fire interval.
            if (bullets_remain > 0)
            {

                time_last_fire = Time.time;
                desactivaButtonFire();
                Invoke("activaButtonFire", Weapon.time_next_fire[Weapon.id_arma_selected]);
            }
            else
            {
                // On the last round, time_last_fire is set one interval back so the interval is
                // already spent. The reload starts 0.5 s later and adds its own delay.
                time_last_fire = Time.time - Weapon.time_next_fire[Weapon.id_arma_selected];
                stop_dispara();
                if (allow_radar)
                {
                    desactivaButtonRadar();
                }
                yield return new WaitForSeconds(0.5f);
                action_recarga();
            }
        }
        else if(bullets_limited && bullets_remain <= 0)
        {
            // enseñamos panel mostrar compra
            Debug.Log("no tienes missiles");
            // A missile weapon with no missiles opens the purchase panel instead of firing.
            activate_more_missiles();
        }
    }

    /// <summary>
    /// Ends an ordinary bullet camera, or, while the rope camera shows, skips the rest of the
    /// intro.
    /// </summary>
    void desactiveBulletCam()
    {
        Debug.Log("desactiveBulletCam");
        // Bullet-camera end: animations, rain, time scale and the player and UI cameras are
        // restored, and the action camera is turned off.
        if (!CamCuerda_activada)
        {
            CancelInvoke("desactiveBulletCam");
            isbulletcam_active = false;
            if (mycreatemutantes)
            {
                mycreatemutantes.UnfreezeAllanimations();
                mycreatemutantes.UNfreeze_rain();
            }
            Time.timeScale = DeadHunter.TimeScaleGame;
            if (camaraplayer)
            {
                camaraplayer.enabled = true;
            }
            if (camaraUI)
            {
                camaraUI.enabled = true;
            }
            if (camara_action_obj)
            {
                camara_action_obj.SetActive(false);
            }
            if (camaraUI_actioncam)
            {
                camaraUI_actioncam.enabled = false;
            }
            if (activeBulletCamera)
            {
                activeBulletCamera.enabled = false;
            }
        }
        else
        {
            // desactivamos la camara cuerda y arrancamos todo.
            CancelInvoke("startgame3");
            // Intro skip: the pending steps are cancelled and the fade and startgame4 run now.
            CancelInvoke("startgame4");
            startgame3();
        }

       

    }
    #endregion

    #region funciones humanos y zombies

    /// <summary>
    /// Counts a zombie killed by a shot or by a missile: the kill metrics, the objective and death
    /// counts, the saved total and the panel. True when it was the last objective zombie.
    /// </summary>
    public bool cuenta_zombie_muerto(PersonControl2 zombie)
    {
        // Kills are credited to the weapon that is currently selected.
        if (Weapon.id_arma_selected == Weapon.id_arma_primaria)
        {
            Metricas.played_zombies_matados_primaria += 1;
        }
        else
        {
            Metricas.played_zombies_matados_secundaria += 1;
        }
        // Only objective zombies advance the objective; every kill counts toward the deaths.
        if (zombie.isobjetive == 1)
        {
            DeadHunter.zombies_objetivo += 1;
        }
        DeadHunter.zombies_died += 1;
        // metricas asssets
        Metricas.estadisticas_saveIntIncremental("zombies_killed", 1);
        // The player's saved kill total grows by one on every kill.
        SaveLoadData.saveIntIncremental("zombies_killed", 1);
        /// actualizo panel zombies localmente.
        DeadHunter.zombies_objetivo = Mathf.Min(DeadHunter.zombies_objetivo, LoadMission.mission_zombies_objetive + humans_convert_to_zombie);
        // The panel updates 0.35 s later.
        Invoke("alerta_panel_zombies", 0.35f);
        // Objective 5 plus 1 converted human gives 6: when an objective zombie brings the counter
        // to 6, this returns true. Non-objective kills never return true.
        return zombie.isobjetive == 1 && DeadHunter.zombies_objetivo >= LoadMission.mission_zombies_objetive + humans_convert_to_zombie;
    }

    /// <summary>
    /// A human hit by a shot or caught in a missile's blast fails the mission.
    /// </summary>
    public void humano_disparado(PersonControl2 zombie)
    {
        // Only the first human hit ends the game; endgame blocks repeats.
        if (zombie.ishuman && !endgame)
        {
            DeadHunter.has_disparado_humano = true;
            DeadHunter.ultimo_humanodisparado = zombie.transform.name;
            // final is itself guarded by status_game 4, so it runs once even if called from
            // elsewhere.
            final(false);
            endgame = true;
        }
    }

    /// <summary>
    /// Ignored after the game has ended and in cutscene mode.
    /// </summary>
    public void humano_atacado() // esta función se llama durante el juego para comprobar panel y preparar efecto cam mordida del último humano
    {
        // ignoramos si ya hemos terminado juego
        if (endgame)
        {
            return;
        }
        if (DeadHunter.MODE_CUTSCENE)
        {
            return;  
        }
        Debug.Log("HAN ATACADO A UN HUMANO!!");
        mensaje(LoadLanguage.gettext("HUMAN ATTACKED!!"));
        DeadHunter.humanos_alcanzados++;
        // Clamped so the counter never exceeds the permitted number, even when several attacks
        // arrive together.
        DeadHunter.humanos_alcanzados = Mathf.Min(DeadHunter.humanos_alcanzados, LoadMission.human_died_permitted); // pueden llegar a morir en diferentes zonas del código . esto controla mostrar max hasta ese numero y no mas.
        alerta_panel_humans();
        // When the limit is reached, the death camera runs toward the last biting zombie's
        // position and the mission fails.
        if (DeadHunter.humanos_alcanzados >= LoadMission.human_died_permitted)
        {
            Debug.Log("TODOS MUERTOS");
            activa_cam_muerte(lastzombiemordiendo_pos);
            final(false);
            endgame = true;
        }
    }

    public void alerta_panel_zombies()
    {
        // Remaining = objective + converted humans − killed: 6 − 4 shows 2.
        int numero_panel = LoadMission.mission_zombies_objetive + humans_convert_to_zombie - DeadHunter.zombies_objetivo;
        zombies_uipanel_counter.text = numero_panel + string.Empty;
        zombies_uipanel_counter.Commit();
        // With 1 left the panel pulses in a loop; otherwise it gives a single 1.5 s pulse.
        if (numero_panel == 1)
        {
            iTween.ScaleFrom(zombies_uipanel_obj.gameObject, iTween.Hash("name", "panelzombie", "x", 1.2f, "y", 1.2f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        }
        else
        {
            iTween.ScaleFrom(zombies_uipanel_obj.gameObject, iTween.Hash("name", "panelzombie", "x", 1.2f, "y", 1.2f, "time", 1.5f, "easetype", iTween.EaseType.linear));
        }

    
    }
    /// <summary>
    /// Switches to the tension clip and fades the music to full volume over 2 s when music is on.
    /// </summary>
    void play_audio_tension()
    {
        if (DeadHunter.music_volumen > 0f)
        {
            music.clip = clip_tension;
            iTween.AudioTo(music.gameObject, iTween.Hash("volume", 1, "time", 2f, "easetype", iTween.EaseType.linear));
             music.Play();
        }
         
    }

    void alerta_panel_humans()
    {
        // Shows humans still allowed to be attacked: 3 permitted with 1 reached shows 2.
        humans_uipanel_counter.text = (LoadMission.human_died_permitted - DeadHunter.humanos_alcanzados) + string.Empty;
        humans_uipanel_counter.Commit();
        iTween.ScaleFrom(humans_uipanel_obj.gameObject, iTween.Hash("name", "panelzombie", "x", 1.2f, "y", 1.2f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Stops any tween on the humans panel.
    /// </summary>
    void cancel_alerta_panel_humans()
    {
        iTween.Stop(humans_uipanel_obj);
    }

    void updateSpriteColor_panel_humans(Color32 newcolor)
    {
        Debug.Log("que pasa:" + newcolor);
    }

    public void activa_cam_muerte(Vector3 human_position)
    {
        // Runs once, only when the human limit is reached and a TriggerBulletCam exists.
        if (DeadHunter.humanos_alcanzados >= LoadMission.human_died_permitted && !camaramuertefinal_activada)
        {
            if(triggersBulletsCams)
            {
                camaramuertefinal_activada = true;
                Debug.Log("ACTIVA CAMARA MUERTE!" + human_position);
                // The death camera starts 2 m in front of the player with the player's rotation.
                triggersBulletsCams.camref_whenzombiemuerde.transform.position = mytransform.position + (mytransform.forward * 2f);
                triggersBulletsCams.camref_whenzombiemuerde.transform.rotation = mytransform.rotation;
                // Tween schedule: it looks at the human from 0.5 s to 1.5 s, moves to the human's
                // position plus (2, 5, −5) from 1.5 s over 4 s, and rotates to 45° pitch from 2.5
                // s over 2 s.
                Vector3 postion_mirar = human_position + new Vector3(2f, 5f, -5f);
                iTween.MoveTo(triggersBulletsCams.camref_whenzombiemuerde.gameObject, iTween.Hash("position", postion_mirar, "time", 4, "delay", 1.5f, "easetype", iTween.EaseType.easeOutCubic));
                iTween.RotateTo(triggersBulletsCams.camref_whenzombiemuerde.gameObject, iTween.Hash("rotation", new Vector3(45f, 0f, 0f), "time", 2, "delay", 2.5f, "easetype", iTween.EaseType.easeOutBack));
                iTween.LookTo(triggersBulletsCams.camref_whenzombiemuerde.gameObject, iTween.Hash("looktarget", human_position, "time", 1, "delay", 0.5f, "easetype", iTween.EaseType.linear));

                // mostramos ui de animacion blacks
                if (camblack)
                {
                    camblack.SendMessage("activar", SendMessageOptions.DontRequireReceiver);
                }
                // The camera switch happens 0.5 s in, under the fade.
                Invoke("activa_cam_muerte_step2", 0.5f);
            }
            else
            {
                Debug.Log(" NO SE HA ACTIVA CAMARA MUERTE!");
            }
            
        }
    }

    /// <summary>
    /// Hides the weapons, turns the player camera off and turns the death camera on.
    /// </summary>
    void activa_cam_muerte_step2()
    {
        weapon_models.SetActive(false);
        camaraplayer.enabled = false;
        triggersBulletsCams.camref_whenzombiemuerde.enabled = true;
    }

    /// <summary>
    /// Freezes zombie animations and rain.
    /// </summary>
    void activa_cam_muerte_step3()
    {
        mycreatemutantes.freezeAllanimations();
        mycreatemutantes.freeze_rain();
    }

    /// <summary>
    /// Fails the mission and turns the death camera off.
    /// </summary>
    void hide_cammuerde()
    {
        final(false);
        if (triggersBulletsCams)
        {
            triggersBulletsCams.camref_whenzombiemuerde.enabled = false;
        }
    }

    public void final(bool iscompleted)
    {
        // Runs only once per mission: the first call sets status_game to 4 and later calls do
        // nothing.
        if (DeadHunter.status_game != 4)
        {
            // Listeners run while status_game still holds its previous value.
            if (OnEndGame != null)
            {
                OnEndGame();
            }
            DeadHunter.status_game = 4;
            sounds_emergency findsiren = FindObjectOfType<sounds_emergency>();
            if (findsiren)
            {
                findsiren.muting();
            }
            if (LoadMission.helicopter >= 1)
            {
                if (helicopter_controller)
                {
                    helicopter_controller.stop_helicopter();
                }
            }

            if (car_controller)
            {
                car_controller.stop_car();
            }
           
            // The music fades out only when music volume is on and a music source is set.
            if(DeadHunter.music_volumen > 0f)
            if (music)
            {
                iTween.AudioTo(music.gameObject, iTween.Hash("volume", 0, "time", 2f, "easetype", iTween.EaseType.linear));
            }
            // The result music starts 0.5 s later.
            if (iscompleted)
            {
                Invoke("sonido_final_win", 0.5f);
            }
            else
            {
                if (music)
                {
                    Invoke("sonido_final_failed", 0.5f);
                }
            }
            if (fx_freeze.activeSelf)
            {
                fx_freeze.SetActive(false);
            }
            // Zoom is reset to the unzoomed field of view.
            camaraplayer.fieldOfView = correctorZoomSpawnPlayer * DeadHunter.default_cam_size * DeadHunter.multiplier_cam_size_aditional;

            DeadHunter.iszoom = false; //salgo del modo zoom.
            gui_zoom_mirilla.enabled = false;
            // Both crosshairs are off, and since status_game is now 4, optimize_cam_screen
            // restores the full-screen rect.
            gui_mirilla.enabled = false;
            optimize_cam_screen();
            weapon_models.SetActive(false);
            scrollzoombar.gameObject.SetActive(false);
            // The slider value is saved for the next mission.
            SaveLoadData.saveFloat("last_scrollzoom", scrollzoombar.Value, false);
            // Bonus mode stops here: the GUI stays, no end menu is made and no result is stored.
            if (DeadHunter.MODE_BONUS)
            {
                return;  //no hacemos nada más en el bonus
            }
            // desactivamos el objeto de la GUI
            if (cameragui)
            {
                cameragui.SetActive(false);
            }
            if (mycreatemutantes)
            {
                mycreatemutantes.findejuego();
                // Humans still standing: 3 permitted with 1 reached stores 2.
                DeadHunter.safehumans = LoadMission.human_died_permitted - DeadHunter.humanos_alcanzados;
            }
            DeadHunter.iscompleted = iscompleted;

            if (iscompleted)
            {
                // The end menu appears 1.1 s later for both results.
                Invoke("creamenufinal", 1.1f);
            }
            else
            {
                Invoke("creamenufinal", 1.1f);
            }
        }
    }


    /// <summary>
    /// Plays the failure clip once at 1.5 times the music volume, fading in over 1 s.
    /// </summary>
    void sonido_final_failed()
    {
        if (music && DeadHunter.music_volumen > 0f)
        {
            music.loop = false;
            music.clip = clip_final_failed;
            iTween.AudioTo(music.gameObject, iTween.Hash("volume", DeadHunter.music_volumen * 1.5f, "time", 1f, "easetype", iTween.EaseType.linear));
            music.Play();

        }
    }

    /// <summary>
    /// Plays the win clip once at 1.5 times the music volume, fading in over 1 s.
    /// </summary>
    void sonido_final_win()
    {
        if (music && DeadHunter.music_volumen > 0f)
        {
            music.clip = clip_final_ok;
            music.loop = false;
            iTween.AudioTo(music.gameObject, iTween.Hash("volume", DeadHunter.music_volumen * 1.5f, "time", 1f, "easetype", iTween.EaseType.linear));
            music.Play();
        }
    }
    void creamenufinal()
    {
        // The end panel is loaded from Resources and renamed so other scripts can find it by name.
        GameObject newpanel = GameObject.Instantiate(Resources.Load("Prefabs/UIFinalGame")) as GameObject;
        if (newpanel)
        {
            newpanel.name = "UIFinalGame";
        }
        // The next mission is unlocked only on a campaign win: not in level-test mode, on a community level nor in the play-as-a-zombie round.
        if (DeadHunter.iscompleted && !DeadHunter.MODE_LEVEL_TEST && !DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_MULTIPLAYER)
        {
            // Unlocks the next mission in LoadMission.
            LoadMission.unlock_next_mission();
        }
    }

    #endregion

    #region efectos de disparos y muertes
    /// <summary>
    /// Spawns the impact effect for a hit by layer and passes hits on to boxes and alarms.
    /// </summary>
    void bullethole(Transform obj, Vector3 point, Quaternion rot, int tipo)
    {
        // datos de la collision en la piel
        switch (tipo)
        {
            case 8: //zombie
                 GameObject newblood;
                Quaternion myrotat = mytransform.rotation;
                // Blood appears only when blood effects are enabled.
                if(DeadHunter.show_bloodfx)
                newblood = GameObject.Instantiate(bloodsplatter, point, myrotat) as GameObject;
                break;
            // Layers 12 and 0 both get a random concrete decal.
            case 12:
            case 0: // 0 y low wall son concrete por ahora
                GameObject bulletholenew0;
                bulletholenew0 = GameObject.Instantiate(concretesplatter[Random.Range(0, concretesplatter.Length)], point, rot) as GameObject;
                break;
            case 11: // cristal window
                GameObject bulletholenew11;
                bulletholenew11 = GameObject.Instantiate(glassplatter[Random.Range(0, glassplatter.Length)], point, rot) as GameObject;
                // Glass gets a glass decal, and the hit root is told to raise its alarm if it has
                // a receiver.
                obj.root.SendMessage("activa_alarma", SendMessageOptions.DontRequireReceiver);
                break;
            // Layer 14 gets a concrete decal plus the alarm message.
            case 14: // puertas metalicas y cristales, de momento siempre activamos puerta
                GameObject bulletholenew14;
                bulletholenew14 = GameObject.Instantiate(concretesplatter[Random.Range(0, concretesplatter.Length)], point, rot) as GameObject;
                obj.root.SendMessage("activa_alarma", SendMessageOptions.DontRequireReceiver);
                break;
            case 20: //interactive object tag
                // Box shots do not count: this cancels the increment made in dispara.
                DeadHunter.disparos--; // los disparos a las cajas no cuentan
                if (DeadHunter.MODE_BONUS)
                {
                    // activamos caja bonus.
                    bonusbox mybon = obj.GetComponent<bonusbox>();
                    if (mybon)
                    {
                        mybon.activarCaja(mytransform.forward, point);
                    }
                }
                else
                {
                    boxhelp myboxhelp = obj.GetComponent<boxhelp>();
                    if (myboxhelp)
                    {
                        if (myboxhelp.isActive)
                        {
                            // guardamos el estado antes de mandarlo a estado musica.
                            int oldstatus = DeadHunter.status_game;
                            // An active help box puts the game into state 99 and keeps the
                            // previous state on the box.
                            DeadHunter.status_game = 99;
                            myboxhelp.oldstatus = oldstatus;
                        }

                        // dispara subtracts the round after this call, so ≤ 1 here means this shot
                        // used the last round, and the box is then destroyed.
                        if (bullets_remain <= 1)
                        {
                            // destruimos la caja si no quedan balas porque ya no ayuda en nada.
                            myboxhelp.desactivarCaja(mytransform.forward, point, true);
                        }
                        else
                        {
                            myboxhelp.desactivarCaja(mytransform.forward, point, false);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }


    void activabody()
    {
    }

    /// <summary>
    /// Ends a shot 0.1 s after it started: clears isfiring and hides the flash.
    /// </summary>
    void end_dispara()
    {
        isfiring = false;
        muzzleFlashFront.active = false;
    }
    #endregion

    #region crea zombies extra en el panel y muestra humanos y zombies
    /// <summary>
    /// A human turned zombie raises the objective by one and refreshes the panel; ignored in
    /// cutscene mode.
    /// </summary>
    public void add_zombie_panels_zombies()
    {
        if (DeadHunter.MODE_CUTSCENE)
        {
            return;
        }
        Debug.Log("adding a new zombie in panel");
        humans_convert_to_zombie++;
        alerta_panel_zombies();
    }

    void create_panels_zombies_humans()
    {
        // The humans panel is hidden when 0 or 1 attacks are permitted.
        if (LoadMission.human_died_permitted <= 1)
        {
            humans_uipanel_obj.SetActive(false);
        }
        else
        {
            humans_uipanel_counter.text = (LoadMission.human_died_permitted - DeadHunter.humanos_alcanzados) + string.Empty;
            humans_uipanel_counter.Commit();
        }
        // The zombie panel starts at the full objective.
        zombies_uipanel_counter.text = LoadMission.mission_zombies_objetive + string.Empty;
        zombies_uipanel_counter.Commit();
    }

    #endregion

    #region make weapon model with prefabs
    /// <summary>
    /// Instantiates the weapon models under weapon_models from Resources; must run before
    /// getweaponmodel.
    /// </summary>
    private void createweaponmodels()
    {
        if (weapon_object != null)
            Destroy(weapon_object);
        if (LoadMission.armamento_especifico)
        {
            // montamos la referencia del arma prefijada en la mision en la que estamos jugando.
            DeadHunter.es_arma_cedida = true;
            DeadHunter.id_arma_cedida = LoadMission.temporal_arma_cedida_id;
            // Prefab path is "Prefabs/" + the weapon's prefab name + "_game"; a lent weapon builds
            // only this one model and no secondary.
            string temporal_nombre_prefab = "Prefabs/" + Weapon.arma_prefab_name[LoadMission.temporal_arma_cedida_id] + "_game";
            weapon_object = GameObject.Instantiate(Resources.Load(temporal_nombre_prefab)) as GameObject;
            weapon_object.transform.parent = weapon_models.transform;
            // The model's child named spawnweapon marks its muzzle; without it the spawn point
            // stays where it was.
            spawnweapon_principal = weapon_object.transform.FindChild("spawnweapon");
        }
        else
        {
            DeadHunter.es_arma_cedida = false;
            string temporal_nombre_prefab = "Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_primaria] + "_game";
            weapon_object = GameObject.Instantiate(Resources.Load(temporal_nombre_prefab)) as GameObject;
            weapon_object.transform.parent = weapon_models.transform;
            spawnweapon_principal = weapon_object.transform.FindChild("spawnweapon");

            temporal_nombre_prefab = "Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_secundaria] + "_game";
            weapon_object_secundaria = GameObject.Instantiate(Resources.Load(temporal_nombre_prefab)) as GameObject;
            weapon_object_secundaria.transform.parent = weapon_models.transform;
            spawnweapon_secundaria = weapon_object_secundaria.transform.FindChild("spawnweapon");
        }
        //igual para la radio with prefab
        string temporal_radar_prefab = "Prefabs/radarcells_game";
        // The radar model is built for every mission and stays hidden until a radar cell is used.
        weapon_object_radar = GameObject.Instantiate(Resources.Load(temporal_radar_prefab)) as GameObject;
        weapon_object_radar.transform.parent = weapon_models.transform;
        weapon_object_radar.SetActive(false);
        myradarcontrol = weapon_object_radar.GetComponent<RadarControl>();
    }

    private void getweaponmodel()
    {
        // controlamos la animacion activa.

        if (!LoadMission.armamento_especifico)
        {
            
            
            // Refreshes the selected weapon's parameters before its capacity is read.
            Weapon.update_parameters_selected();
            if (Weapon.id_arma_selected == Weapon.id_arma_primaria)
            {
                // An empty slot is refilled, so a weapon swapped out at 0 comes back full.
                if (bullets_remain_primaria == 0)
                {
                    bullets_remain_primaria = Weapon.selected_actual_capacity;
                }
                bullets_remain = bullets_remain_primaria;
                weapon_object.SetActive(true);
                weapon_object_secundaria.SetActive(false);
                // rifle_animation points to the active model; every clip check for shooting,
                // reloading and idling reads it.
                rifle_animation = weapon_object.GetComponent<Animation>();
                if (spawnweapon_principal)
                {
                    // The bullet spawn point and the flash move to the model's muzzle.
                    spawnPoint.position = spawnweapon_principal.position;
                    muzzleFlashFront.transform.position = spawnweapon_principal.position;
                }
                
            }
            else
            {
                if (bullets_remain_secundaria == 0)
                {
                    bullets_remain_secundaria = Weapon.selected_actual_capacity;
                }
                bullets_remain = bullets_remain_secundaria;
                weapon_object.SetActive(false);
                weapon_object_secundaria.SetActive(true);
               rifle_animation = weapon_object_secundaria.GetComponent<Animation>();
                if (spawnweapon_secundaria)
                {
                    spawnPoint.position = spawnweapon_secundaria.position;
                    muzzleFlashFront.transform.position = spawnweapon_secundaria.position;
                }
            }
        }
        else
        {
            // A lent weapon always starts full and disables swapping.
            Weapon.update_parameters_arma_cedida();
            bullets_remain_primaria = Weapon.selected_actual_capacity;
            bullets_remain = bullets_remain_primaria;
            weapon_object.SetActive(true);
            rifle_animation = weapon_object.GetComponent<Animation>();
            if (spawnweapon_principal)
            {
                spawnPoint.position = spawnweapon_principal.position;
                muzzleFlashFront.transform.position = spawnweapon_principal.position;
            }
            allow_swap_weapon = false;
            btn_cambiarweapon.SetActive(false);
        }

        // limitación de balas. (solo weapon con prefab tipo rpg)
        if (Weapon.tipo_recarga[Weapon.id_arma_selected] == 3)
        {
            // Missile weapons override the count with the saved "missiles" value, or with the
            // mission's objective count when the weapon is lent.
            bullets_limited = true;
            if (!LoadMission.armamento_especifico)
            {
                // solo cargamos desde archivo si el arma no es un arma cedida!
                bullets_remain = SaveLoadData.loadInt("missiles", 0);
            }else
            {
                bullets_remain = LoadMission.mission_zombies_objetive;
            }
        }
        else
        {
            bullets_limited = false;
        }
        // velocidades de animación para visualización de disparo
        if (Weapon.automatic[Weapon.id_arma_selected] == 1)
        {
            // animaciones hand mas rapidas para automaticos.
            hand_animator["shoot_dragunov"].speed = 4;
            // Automatic weapons play the shot clips at 4 times speed to keep up with the fire
            // rate; others use 1.
            rifle_animation["shoot"].speed = 4;
        }
        else if (rifle_animation.animation["shoot"])
        {
            hand_animator["shoot_dragunov"].speed = 1;
            rifle_animation["shoot"].speed = 1;
        }
        // compilar las animaciones a mano, no actuan sobre start
        if (rifle_animation.animation["idle"])
        {
            // The first idle clip found starts, so the weapon has a pose before any input.
            hand_animator.PlayQueued("idle");
            rifle_animation.PlayQueued("idle");
        }
        else if (rifle_animation.animation["idle_pistol"])
        {
            hand_animator.Play("idle_pistol");
            rifle_animation.Play("idle_pistol");
        }
        else if (rifle_animation.animation["idle_rpg"])
        {
            hand_animator.Play("idle_rpg");
            rifle_animation.Play("idle_rpg");
        }
        else if (rifle_animation.animation["idle_arc"])
        {
            hand_animator.Play("idle_rpg");
            rifle_animation.Play("idle_arc");
        }

        // Missile weapons get their first missile now.
        if (Weapon.tipo_recarga[Weapon.id_arma_selected] == 3)
        {
            create_misil();
        }
        // control arma cutter
        if (Weapon.id_arma_selected == 26)
        {
            // Weapon 26 is flagged as the cutter, which dispara treats as an instant kill.
            isCutter = true;
        }
        else
        {
            isCutter = false;
        }
        update_gui_text(); // actualizar num. balas

    }

    void create_misil()
    {
        // misiles RPG
        hand_animator.Play("idle_rpg");
        // Plays the missile idle pose, and makes a missile on the weapon only when it is a limited
        // weapon with missiles left.
        rifle_animation.Play("idle_rpg");
        if (bullets_remain > 0 && bullets_limited)
        {
            misil_created = GameObject.Instantiate(MisilwithCamprefab, spawnMisilPoint.position, spawnMisilPoint.rotation) as GameObject;
            misil_created.transform.parent = weapon_models.transform;
        }
    }
    #endregion



    #region UI BOTONES EXTRA PODERES - over muerte
    /// <summary>
    /// Reloads all four counts from saved data and refreshes the buttons.
    /// </summary>
    public void update_powers_from_secretbox()
    {
        balas_especiales = SaveLoadData.loadInt("bullets_hollow", 0);
        spankys = SaveLoadData.loadInt("spankys", 0);
        dogs = SaveLoadData.loadInt("dogs_received", 0);
        radarcells = SaveLoadData.loadInt("radarcells", 0);
        update_extrapowers();
    }

    /// <summary>
    /// Hides disallowed power-ups, writes their counts, and lights active ones with a visible timer
    /// while greying the others.
    /// </summary>
    void update_extrapowers()
    {
        if (!allow_spankys)
        {
            spanky_btn.SetActive(false);
        }
        if (!allow_hollows)
        {
            bullets_btn.SetActive(false);
        }
        if (!allow_dogs)
        {
            dog_btn.SetActive(false);
        }
        if (!allow_radar)
        {
            radar_btn.SetActive(false);
        }

        spankys_text.text = spankys + string.Empty;
        spankys_text.Commit();
        bullets_hollow.text = balas_especiales + string.Empty;
        bullets_hollow.Commit();
        dogs_text.text = dogs + string.Empty;
        dogs_text.Commit();
        radar_text.text = radarcells + string.Empty;
        radar_text.Commit();
        // update color
        if (bool_spankys)
        {
            spanky_btn_sprite.color = color_iluminado;
            spankys_timer_text.gameObject.SetActive(true);
        }
        else
        {
            spanky_btn_sprite.color = Color.grey;
            spankys_timer_text.gameObject.SetActive(false);
        }
        if (bool_balasespeciales)
        {
            bullets_btn_sprite.color = color_iluminado;
            bullets_timer_hollow.gameObject.SetActive(true);
        }
        else
        {
            bullets_btn_sprite.color = Color.grey;
            bullets_timer_hollow.gameObject.SetActive(false);
        }
        if (bool_dogs)
        {
            dog_btn_sprite.color = color_iluminado;
            dogs_timer_text.gameObject.SetActive(true);
        }
        else
        {
            dog_btn_sprite.color = Color.grey;
            dogs_timer_text.gameObject.SetActive(false);
        }
        if (bool_radar)
        {
            radar_btn_sprite.color = color_iluminado;
            radar_timer_text.gameObject.SetActive(true);
        }
        else
        {
            radar_btn_sprite.color = Color.grey;
            radar_timer_text.gameObject.SetActive(false);
        }
    }
    #endregion

    #region BOTONES UI ACTIVADOS Y RECARGA POWERUPS
    void activate_powerup()
    {
        // Confirmation: runs the chosen power-up's effect; the radar effect runs as a coroutine.
        ui_aceptar_powerup.SetActive(false);
        switch (pre_select_powerup)
        {
            case (1):
                post_activate_spanky();
                break;
            case (2):
                post_activate_bullet_hollow();
                break;
            case (3):
                post_activate_dog_helper();
                break;
            case (4):
                post_activate_more_missiles();
                break;
            case (5):
                StartCoroutine("post_activate_radar");
                break;
            default:
                break;
        }
        // Always resets the panel state afterwards (time scale 1, isfiring false, selection
        // cleared), so each post_activate method runs while pre_select_powerup still holds its
        // code.
        no_activate_powerup();
    }
    void no_activate_powerup()
    {
        // Closing any panel, confirmed or not, brings the zombie warnings back.
        mycreatemutantes.activar_warnings();
        isfiring = false;
        DeadHunter.is_ui_window_opened = false;
        ui_aceptar_powerup.SetActive(false);
        ui_comprar_mas.SetActive(false);
        pre_select_powerup = 0;
        pre_tipo_moneda = 0;
        pre_valor_moneda = 0;
        Time.timeScale = 1; //seguimos el juego
        purchasing_opened = false;
    }

    /// <summary>
    /// Purchase panel: pauses the game and shows the price of the selected power-up in the matching
    /// currency.
    /// </summary>
    void open_comprar_mas()
    {
        ui_aceptar_powerup.SetActive(false);
        ui_comprar_mas_money_icon.SetActive(false);
        ui_comprar_mas_gold_icon.SetActive(false);

        Time.timeScale = 0f;

        DeadHunter.is_ui_window_opened = true;
        ui_comprar_mas.SetActive(true);
        pre_tipo_moneda = 0;
        pre_valor_moneda = 0;
        // Price table indices are 12 for spanky, 13 for hollow bullets, 14 for missiles and 16 for
        // radar; any other code leaves a price of 0 in money.
        switch (pre_select_powerup)
        {
            case (1):
                Debug.Log("SPANKY:" + Weapon.price[12] + " TIPO " + Weapon.ismoneyorgold[12]);
                pre_tipo_moneda = Weapon.ismoneyorgold[12];
                pre_valor_moneda = Weapon.price[12];
                ui_comprar_mas_title.text = LoadLanguage.gettext("YOU DONT HAVE ANY SPANKY BAR AVAILABLE");
                break;
            case (2):
                pre_tipo_moneda = Weapon.ismoneyorgold[13];
                pre_valor_moneda = Weapon.price[13];
                ui_comprar_mas_title.text = LoadLanguage.gettext("YOU DONT HAVE ANY HOLLOW BULLETS AVAILABLE");
                break;
            case (4):
                pre_tipo_moneda = Weapon.ismoneyorgold[14];
                pre_valor_moneda = Weapon.price[14];
                ui_comprar_mas_title.text = LoadLanguage.gettext("YOU DONT HAVE ANY MISSILES AVAILABLE");
                break;
            case (5):
                pre_tipo_moneda = Weapon.ismoneyorgold[16];
                pre_valor_moneda = Weapon.price[16];
                ui_comprar_mas_title.text = LoadLanguage.gettext("YOU DONT HAVE ANY RADAR CELLS AVAILABLE");
                break;
            default:
                break;
        }
        ui_comprar_mas_title.Commit();
        if (pre_tipo_moneda == 0)
        {
            ui_comprar_mas_money_icon.SetActive(true);
            ui_comprar_mas_money_value.text = pre_valor_moneda + string.Empty;
            ui_comprar_mas_money_value.Commit();
        }
        else
        {
            ui_comprar_mas_gold_icon.SetActive(true);
            ui_comprar_mas_gold_value.text = pre_valor_moneda + string.Empty;
            ui_comprar_mas_gold_value.Commit();
        }
    }

    void comprar_una_mas()
    {
        int money = SaveLoadData.loadInt("money", 0);
        int gold = SaveLoadData.loadInt("gold", 0);
        string tipomoneda = string.Empty;
        int valormoneda = 0;
        if (pre_tipo_moneda == 0)
        {
            tipomoneda = "money";
            valormoneda = money;
        }
        else if (pre_tipo_moneda == 1)
        {
            tipomoneda = "gold";
            valormoneda = gold;
        }
        // Without enough currency, the in-app store opens.
        if (valormoneda < pre_valor_moneda)
        {
            // no tienes dinero
            open_IAP_purchases();
        }
        else
        {
            // compra en firme
            SaveLoadData.saveInt(tipomoneda, (valormoneda - pre_valor_moneda), false);
            // A purchase adds a shop pack, then activate_powerup consumes one of it at once.
            switch (pre_select_powerup)
            {
                case (1):
                    spankys = spankys + DeadHunter.shop_pack_consumibles_count;
                    Debug.Log("te has gastado" + pre_valor_moneda);
                    activate_powerup();
                    break;
                case (2):
                    balas_especiales = balas_especiales + DeadHunter.shop_pack_consumibles_count;
                    activate_powerup();
                    break;
                case (4):
                    bullets_remain = bullets_remain + DeadHunter.shop_pack_consumibles_count;
                    // Missile and radar counts are saved here; spanky and hollow counts are saved
                    // when post_activate consumes one.
                    SaveLoadData.saveInt("missiles", bullets_remain, false);
                    activate_powerup();
                    break;
                case (5):
                    radarcells = radarcells + DeadHunter.shop_pack_consumibles_count;
                    SaveLoadData.saveInt("radarcells", radarcells, false);
                    activate_powerup();
                    break;
                default:
                    break;
            }
          
        }
    }

    void open_IAP_purchases()
    {
        Time.timeScale = 0f;
        purchasing_opened = true;
        DeadHunter.is_ui_window_opened = true;
        // generamos interfaz de compras para reponer consumibles
        GameObject creatediv = GameObject.Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
        // The store opens on page 1 for money or 2 for gold and receives the purchase panel.
        DHStorekit myiap = creatediv.GetComponent<DHStorekit>();
        if(myiap)
        {
            if (pre_tipo_moneda == 0)
            {
                myiap.pre_load_store(1, ui_comprar_mas);
            }else
            {
                myiap.pre_load_store(2, ui_comprar_mas);
            }
        }
    }
    /// <summary>
    /// Missile purchase: pauses, blocks firing and opens the purchase panel directly.
    /// </summary>
    void activate_more_missiles()
    {
        pre_select_powerup = 4; // aqui indicamos que boton pulso.
        Time.timeScale = 0f;
        isfiring = true; // bloqueamos el uso del arma principal en caso de pulsar pausa
        DeadHunter.is_ui_window_opened = true;
        open_comprar_mas();
    }

    void post_activate_more_missiles()
    {
        Debug.Log("post_activate_more_missiles activate");
        // Puts a missile on the weapon now that the count is above 0.
        create_misil();
        activaButtonFire();
        update_gui_text();
    }
    void activate_bullet_hollow()
    {
        // Ignored while hollow bullets are already running.
        if (bool_balasespeciales)
        {
            return;
        }
        mycreatemutantes.desactivar_warnings();
        pre_select_powerup = 2; // aqui indicamos que boton pulso.
        Time.timeScale = 0f;
        isfiring = true; // bloqueamos el uso del arma principal en caso de pulsar pausa
        DeadHunter.is_ui_window_opened = true;
        // With stock, asks for confirmation or, if questions are off, activates at once; with no
        // stock, opens the purchase panel.
        if (balas_especiales > 0 && !bool_balasespeciales) // solo habilitamos si tenemos balas.
        {
            if (open_question_powerups)
            {
                ui_aceptar_powerup.SetActive(true);
            }
            else
            {
                activate_powerup();
            }
            aceptar_powerup_text.text = LoadLanguage.gettext("ARE YOU SURE YOU WANT TO USE HOLLOW BULLETS?");
            aceptar_powerup_text.Commit();
        }
        else
        {
            Debug.Log("debes mostrar comprar powerup");
            open_comprar_mas();
        }
    }
    void post_activate_bullet_hollow()
    {
        if (balas_especiales > 0 && !bool_balasespeciales) // solo habilitamos si tenemos balas.
        {
            // For DeadHunter.tiempo_para_consumibles seconds every body hit is critical and the
            // damage multiplier is 8.1, so a 150-point hit becomes 1215.
            allow_golpe_critico = true;

            DeadHunter.hollowbullets_usados++;
            balas_especiales--;
            actual_timer_bullets = Time.time;
            // The countdown ticks every second, starting now.
            InvokeRepeating("counterdown_bullet", 0f, 1f);
            desactivaButtonRadar();
            bool_balasespeciales = true;
            DeadHunter.multiplier_bullet_hollow = 8.1f;
            SaveLoadData.saveInt("bullets_hollow", balas_especiales, true);
            fx_freeze.SetActive(true);
            fx_freeze.SendMessage("activared", SendMessageOptions.DontRequireReceiver);
            Metricas.estadisticas_saveIntIncremental("hollow_bullets_usados", 1);
            update_extrapowers();

            iTween.ScaleTo(bullets_btn_sprite.transform.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
            bullets_btn_sprite_bg.spriteId = 2;
            // Advances the tutorial to step 6 if it was earlier.
            if (DeadHunter.tutorial_status <= 5)
            {
                DeadHunter.tutorial_status = 6;
            }
            if (DeadHunter.ALLOW_LOGGER)
            {
                ScreenCapture.logger_add_line("CONSUMES UN HOLLOW BULLET");
            }
        }

        Metricas.played_bulletshollows_consumidos++;
    }

    void counterdown_bullet()
    {
        float time_reference = Time.time;
        // With a start at 100, a duration of 30 and the time now 112.4, the label shows
        // floor(17.6) = "17s"; from 130 on the effect ends.
        if (time_reference < (actual_timer_bullets + DeadHunter.tiempo_para_consumibles))
        {
            bullets_timer_hollow.text = Mathf.FloorToInt((actual_timer_bullets + DeadHunter.tiempo_para_consumibles) - time_reference) + "s";
            bullets_timer_hollow.Commit();
        }
        else
        {
            CancelInvoke("counterdown_bullet");
            iTween.Stop(bullets_btn_sprite.transform.gameObject);
            // actualizamos imagen fantasma moneda a seleccionable
            bullets_btn_sprite_bg.spriteId = 9;
            // The end restores multiplier 1, turns criticals off and brings back the radar button.
            DeadHunter.multiplier_bullet_hollow = 1f;
            bool_balasespeciales = false;
            allow_golpe_critico = false;
            activarButtonRadar();
            update_extrapowers();
        }
    }

    /// <summary>
    /// Same flow as hollow bullets: ignored while running, confirmation or purchase otherwise.
    /// </summary>
    void activate_spanky()
    {
        if (bool_spankys)
        {
            return;
        }
        pre_select_powerup = 1; // aqui indicamos que boton pulso.
        mycreatemutantes.desactivar_warnings();
        Time.timeScale = 0f;
        isfiring = true; // bloqueamos el uso del arma principal en caso de pulsar pausa
        DeadHunter.is_ui_window_opened = true;
         
        if (spankys > 0) // solo habilitamos si tenemos spankys
        {
            if (open_question_powerups)
            {
                ui_aceptar_powerup.SetActive(true);
            }
            else
            {
                activate_powerup();
            }
           
            aceptar_powerup_text.text = LoadLanguage.gettext("ARE YOU SURE YOU WANT TO USE SPANKY BAR?");
            aceptar_powerup_text.Commit();
        }
        else
        {
            Debug.Log("debes mostrar comprar powerup spankys");
            open_comprar_mas();
        }
    }

    void post_activate_spanky()
    {
        // Spanky: slows every zombie and vehicle, freezes the rain and halves the sway in moveCam
        // for the consumable duration.
        if (spankys > 0 && !bool_spankys)
        {
            DeadHunter.spankys_usados++;
            spankys--;
            bool_spankys = true; // activa o desactiva para mostrar el menu extra de consumibles
            // realizar efecto de suavidad de naranja y freeze de balas.
            fx_freeze.SetActive(true);
            fx_freeze.SendMessage("activafreeze", SendMessageOptions.DontRequireReceiver);

            desactivaButtonRadar();
            actual_timer_spanky = Time.time;
            InvokeRepeating("counterdown_spanky", 0f, 1f);
            SaveLoadData.saveInt("spankys", spankys, true);
            Metricas.estadisticas_saveIntIncremental("spankys_usados", 1);
            mycreatemutantes.UpdateSpeedAllanimations(true);
            mycreatemutantes.activarSpankyMatZombies();
            mycreatemutantes.freeze_rain();
            if (helicopter_controller)
            {
                helicopter_controller.slowmotion_ON();
            }
            if (car_controller)
            {
                car_controller.slowmotion_ON();
            }
            update_extrapowers();
            iTween.ScaleTo(spanky_btn_sprite.transform.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
            Debug.Log("activado spanky");
            spanky_btn_sprite_bg.spriteId = 2;
            // tutorial value
            if (DeadHunter.tutorial_status <= 5)
            {
                DeadHunter.tutorial_status = 6;
            }
            Metricas.played_spankys_consumidos++;
            if (DeadHunter.ALLOW_LOGGER)
            {
                ScreenCapture.logger_add_line("CONSUMES UN SPANKY");
            }
        }

    }
    void counterdown_spanky()
    {
        float time_reference = Time.time;
        // Same countdown rule as hollow bullets, on the spanky timer.
        if (time_reference < (actual_timer_spanky + DeadHunter.tiempo_para_consumibles))
        {
            spankys_timer_text.text = Mathf.FloorToInt((actual_timer_spanky + DeadHunter.tiempo_para_consumibles) - time_reference) + "s";
            spankys_timer_text.Commit();
        }
        else
        {
            CancelInvoke("counterdown_spanky");
            // actualizamos imagen fantasma moneda a seleccionable
            spanky_btn_sprite_bg.spriteId = 9;
            iTween.Stop(spanky_btn_sprite.transform.gameObject);
            // necesitamos llamar a los controladores de animacion de los zombies.
            mycreatemutantes.UpdateSpeedAllanimations(false);
            // The end restores zombie speed and materials, the rain, the vehicles and the radar
            // button.
            mycreatemutantes.desactivarSpankyMatZombies();
            mycreatemutantes.UNfreeze_rain();
            bool_spankys = false;
            if (helicopter_controller)
            {
                helicopter_controller.slowmotion_OFF();
            }
            if (car_controller)
            {
                car_controller.slowmotion_OFF();
            }
            activarButtonRadar();
            update_extrapowers();
        }
    }

    void activate_radar()
    {
        // Radar is blocked while reloading or while a spanky runs.
        if (is_reloading || bool_spankys)
        {
            return; // si esta recargando no mostramos panel comprar radar celdas hasta que acaba de recargar.
        }
        // A second press while the radar is on ends it early.
        if (bool_radar)
        {
            StartCoroutine("desactivar_radar");
            return;
        }
        pre_select_powerup = 5; // aqui indicamos que boton pulso.
        isfiring = true; // bloqueamos el uso del arma principal en caso de pulsar pausa
        Time.timeScale = 0f;
        DeadHunter.is_ui_window_opened = true;
        // With cells, asks for confirmation or activates at once; without, opens the purchase
        // panel.
        if (radarcells > 0) // solo habilitamos si tenemos radars
        {
            if (open_question_powerups)
            {
                ui_aceptar_powerup.SetActive(true);
            }
            else
            {
                activate_powerup();
            }
            aceptar_powerup_text.text = LoadLanguage.gettext("ARE YOU SURE YOU WANT TO USE A RADAR CELL?");
            aceptar_powerup_text.Commit();
        }
        else
        {
            Debug.Log("debes mostrar comprar powerup spankys");
            open_comprar_mas();
        }
    }

    IEnumerator post_activate_radar()
    {
        if (radarcells > 0 && !bool_radar)
        {
            DeadHunter.radarcells_usados++;
            radarcells--;
            bool_radar = true;
            // Zoom is removed instantly, so the radar view starts unzoomed.
            if (DeadHunter.iszoom)
            {
                // si está en mirilla y tiene zoom - desactivamos....
                quitarzoomya();
            }
            mycreatemutantes.freezeAllanimations();
            mycreatemutantes.activarRadarMatPersons();
            mycreatemutantes.freezeSceneAnimations();
            mycreatemutantes.freeze_rain();
            desactivaButtonSpanky();
            desactivaButtonHollowBullets();
            desactivaButtonDogs();
            // All weapon controls are hidden while the radar is up.
            btn_fire.SetActive(false);
            btn_zoom.SetActive(false);
            btn_recargarmanual.SetActive(false);
            btn_cambiarweapon.SetActive(false);
            btn_panelbalas.SetActive(false);
            weapon_zoomINOUT.Play("weaponChange");
            // activamos radar dentro del control!
            if (myradarcontrol)
            {
                myradarcontrol.activarRadar();
            }
            // 0.1 s into the change animation, the radar model replaces the active weapon.
            yield return new WaitForSeconds(0.1f);
            weapon_object_radar.SetActive(true);
            // desactivamos weapon que estemos usando....
            if (Weapon.id_arma_secundaria == Weapon.id_arma_selected)
            {
                weapon_object_secundaria.SetActive(false);
            }
            else
            {
                weapon_object.SetActive(false);
            }
            // Stores the hand clip so desactivar_radar can restore it.
            old_handanimation = hand_animator.animation.clip.name;
            hand_animator.Play("idle_rpg");

            actual_timer_radar = Time.time;
            // The countdown uses DeadHunter.tiempo_para_radar.
            InvokeRepeating("counterdown_radar", 0f, 1f);
            SaveLoadData.saveInt("radarcells", radarcells, true);
            Metricas.estadisticas_saveIntIncremental("radarcells_usados", 1);
            update_extrapowers();
            iTween.ScaleTo(radar_btn_sprite.transform.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
            radar_btn_sprite_bg.spriteId = 2;


            Metricas.played_radar_consumidos++;
            if (DeadHunter.ALLOW_LOGGER)
            {
                ScreenCapture.logger_add_line("CONSUMES UN RADAR CELL");
            }
        }
    }
    void counterdown_radar()
    {
        // Ticks outside play are skipped, but the deadline is absolute, so time keeps running out
        // meanwhile.
        if (DeadHunter.status_game != 2)
            return; // sino estoy en modo juego no llamo al TIC.
        float time_reference = Time.time;
        if (time_reference < (actual_timer_radar + DeadHunter.tiempo_para_radar))
        {
            radar_timer_text.text = Mathf.FloorToInt((actual_timer_radar + DeadHunter.tiempo_para_radar) - time_reference) + "s";
            radar_timer_text.Commit();
            // sonido indicador
            if (DeadHunter.effects_volumen > 0f)
            {
                // The radar beep plays 0.5 s after each tick.
                Invoke("sound_radar", 0.5f);
            }
        }
        else
        {
            StartCoroutine("desactivar_radar");
        }
    }

    void sound_radar()
    {
        disparo_sound.PlayOneShot(radar_soundclip, DeadHunter.effects_volumen);
    }

    /// <summary>
    /// Lets the radar control end the radar early.
    /// </summary>
    public void desactivar_radar_from_radar()
    {
        // control para forzar desactivacion ya.
        if (bool_radar)
        {
            StartCoroutine("desactivar_radar");
        }
    }

    IEnumerator desactivar_radar()
    {
        // The countdown is cancelled first so a tick cannot start the end a second time.
        CancelInvoke("counterdown_radar"); // cancelamos llamada cuenta atras!
        weapon_zoomINOUT.Play("weaponChange");
        mycreatemutantes.UnfreezeAllanimations();
        mycreatemutantes.desactivarRadarMatPersons();
        mycreatemutantes.unfreezeSceneAnimations();
        mycreatemutantes.UNfreeze_rain();
        // After 0.25 s the radar control turns off and the buttons come back.
        yield return new WaitForSeconds(0.25f);
        // desactivamos radar dentro del control
        if (myradarcontrol)
        {
            myradarcontrol.desactivarRadar();
        }
       
        ///// animacion update gui
        iTween.ScaleTo(radar_btn_sprite.transform.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "easetype", iTween.EaseType.linear));
        // Other power-up buttons and weapon controls return, and the weapon that was in use
        // reappears.
        bool_radar = false;
        radar_btn_sprite_bg.spriteId = 9;
        activarButtonHollowBullets();
        activarButtonSpanky();
        activarButtonDogs();
        weapon_object_radar.SetActive(false);
        // activamos el arma correspondiente.
        if (Weapon.id_arma_secundaria == Weapon.id_arma_selected)
        {
            weapon_object_secundaria.SetActive(true);
        }
        else
        {
            weapon_object.SetActive(true);
        }
        btn_fire.SetActive(true);
        btn_zoom.SetActive(true);
        btn_recargarmanual.SetActive(true);
        btn_panelbalas.SetActive(true);
        if (allow_swap_weapon)
        {
            btn_cambiarweapon.SetActive(true);
        }
        // Restores the stored hand clip unless its name is empty.
        if (old_handanimation != string.Empty)
        {
            hand_animator.Play(old_handanimation);
        }
        update_extrapowers();
    }

    public void add_dogs_from_fb()
    {
        // Sets the count to the login reward, not adds to it, then opens the confirmation.
        dogs = DeadHunter.dogs_for_login_facebook;
        activate_dog_helper();
    }

    void activate_dog_helper()
    {

        if(bool_dogs) // control que no acepten seguido
        {
            return;
        }
        // With dogs in stock, the confirmation panel always opens, whatever open_question_powerups
        // says.
        if (dogs > 0) // solo habilitamos si tenemos dogs
        {
            isfiring = true; // bloqueamos el uso del arma principal en caso de pulsar pausa
            DeadHunter.is_ui_window_opened = true;
            Time.timeScale = 0f;
            ui_aceptar_powerup.SetActive(true);
            pre_select_powerup = 3; // aqui indicamos que boton pulso.
            aceptar_powerup_text.text = LoadLanguage.gettext("ARE YOU SURE YOU WANT TO USE A HELPER DOG?");
            aceptar_powerup_text.Commit();
        }
        else
        {
            pre_select_powerup = 3; // aqui indicamos para lanzar comprar una vez la has pulsado
            Debug.Log("debes loguearte a facebook");
            // With no dogs, a login prompt opens and pre_select_powerup marks the dog as pending.
            GameObject ui_login_fb = GameObject.Instantiate(Resources.Load("Prefabs/ui_question_login_fb")) as GameObject;
            login_to_fb_opened = true;
     
        }
        
    }

    void post_activate_dog_helper()
    {
        // Runs only with a dog in stock and none active.
        if (dogs > 0 && !bool_dogs) // doble control
        {
            DeadHunter.dogs_usados++;
            dogs--;
            bool_dogs = true; // activa o desactiva para mostrar el menu extra de consumibles
            Metricas.played_dogs_consumidos++;
            desactivaButtonRadar(); // bloqueamos la posibilidad de seleccionar radar mientras hay powerup armado
            actual_timer_dog = Time.time;
            InvokeRepeating("counterdown_dog_helper", 0f, 1f);
            SaveLoadData.saveInt("dogs_received", dogs, false);
            Metricas.estadisticas_saveIntIncremental("dogs_usados", 1);
            // Sends the dog toward the zombie chosen by createDog; if none is found, the dog is
            // still spent.
            createDog();
            update_extrapowers();
            iTween.ScaleTo(dog_btn_sprite.transform.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
            Debug.Log("activado dog");
            dog_btn_sprite_bg.spriteId = 2;
            if (DeadHunter.ALLOW_LOGGER)
            {
                ScreenCapture.logger_add_line("CONSUMES UN DOG");
            }
        }
    }

    void counterdown_dog_helper()
    {
        float time_reference = Time.time;
        // Same countdown rule, using DeadHunter.action_dog_time_buttonactive.
        if (time_reference < (actual_timer_dog + DeadHunter.action_dog_time_buttonactive))
        {
            dogs_timer_text.text = Mathf.FloorToInt((actual_timer_dog + DeadHunter.action_dog_time_buttonactive) - time_reference) + "s";
            dogs_timer_text.Commit();
        }
        else
        {
            CancelInvoke("counterdown_dog_helper");
            // actualizamos imagen fantasma moneda a seleccionable
            dog_btn_sprite_bg.spriteId = 9;
            iTween.Stop(dog_btn_sprite.transform.gameObject);
            activarButtonRadar();
            bool_dogs = false;
            update_extrapowers();
        }
    }

    void createDog()
    {
        // buscamos el zombie mas peligroso para el objetivo!  
        PersonControl2 targetZombie = mycreatemutantes.zombieMasPeligrosoParaPerro();
        // No dog is made when no zombie is returned or the chosen body is human.
        if(!targetZombie)
        {
            return;
        }
        if (targetZombie.ishuman)
        {
           return;
        }
        Debug.Log("creo perro");
        Transform newtarget = targetZombie.transform;
        Vector3 newpos = targetZombie.transform.position;
        // The dog starts at the person the zombie targets, or 1.2 m in front of the zombie when it
        // has no target.
        if (targetZombie.targetOfthePerson != null)
        {
            // buscamos posicion inicial en el target del zombie
            newtarget = targetZombie.targetOfthePerson;
            newpos = targetZombie.targetOfthePerson.position;
            Debug.Log("zombie target person:" + newtarget);
        }
        else
        {
            newpos = targetZombie.transform.position + (targetZombie.transform.forward * 1.2f);
        }
        // preparamos lista de waypoints que seguir antes de llegar a su humano!
        List<Transform> lista_waypoints = new List<Transform>();
        if (targetZombie.waypoints_intermedios.Count > 0)
        {
            // The zombie's waypoints are reversed, so [A, B, C] becomes [C, B, A], and the zombie
            // itself is added last.
            for (int k = targetZombie.waypoints_intermedios.Count - 1; k >= 0; k--)
            {
                lista_waypoints.Add(targetZombie.waypoints_intermedios[k]);
            }
        }
        lista_waypoints.Add(targetZombie.transform.gameObject.transform); // guardamos posicion absoluta para que siempre mire al ultimo target absoluto
        Transform newpointtoinitial = targetZombie.initialpos;
        // creamos el perro
        GameObject newdogcontrol = GameObject.Instantiate(Resources.Load("Prefabs/dog"), newpos, Quaternion.identity) as GameObject;
        // The dog is registered in both lists on createmutantes so other scripts can find and stop
        // it.
        mycreatemutantes.create_dog_warning();
        mycreatemutantes.dogstr.Add(newdogcontrol.transform);
        dogControl newdoghumanocontrol = newdogcontrol.GetComponent<dogControl>();

        // The dog follows the zombie's target and then returns it to the zombie's starting point.
        newdoghumanocontrol.initialpos = newtarget; // inicial posicion que siga al target.
        // dog list para poder parar cuando cargamos los perros.
        mycreatemutantes.dogs_controls.Add(newdoghumanocontrol);
        newdoghumanocontrol.waypoints_intermedios = lista_waypoints;
        newdoghumanocontrol.targetOfthePerson = newpointtoinitial; // target que vuelve a recoger el perro y le lleva a su origen
        newdoghumanocontrol.isActive = true;
    }
    #endregion

    #region mensajes en UI y muestra de mirilla sobre humano.
    /// <summary>
    /// Shows a message for 3 s.
    /// </summary>
    void mensaje(string texto)
    {
        ui_sms.renderer.enabled = true;
        ui_sms.text = texto;
        ui_sms.Commit();
        Invoke("hide_mensaje", 3f);

    }

    /// <summary>
    /// Hides and empties the message; also called from Start.
    /// </summary>
    void hide_mensaje()
    {
        ui_sms.renderer.enabled = false;
        ui_sms.text = string.Empty;
        ui_sms.Commit();
    }

    #endregion

    #region controles de reaparecer por salida de app

    /// <summary>
    /// When the app is paused during play, outside bonus mode, the pause menu opens.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // force pause if we make iclick button android home or tap button in menu main like share...
        if (pauseStatus && DeadHunter.status_game == 2 && !DeadHunter.MODE_BONUS)
        {
            pause();
        }
    }
    /// <summary>
    /// Refuses while the action camera, the login prompt or the store is open, or when not playing.
    /// </summary>
    void pause()
    {
        // no permitir pausar con la camara de accion activa
        if(camara_action_obj.activeSelf)
        {
            return;
        }
        if(login_to_fb_opened)
        {
            return;
        }
        if(purchasing_opened)
        {
            return;
        }
        if (DeadHunter.status_game != 2)
            return; // si estoy en algo que no sea juego cancelo.

        GameObject findpauseobj = GameObject.Instantiate(panel_pause_template) as GameObject;
        findpauseobj.name = "pause";
        ControlPause findControlpause = findpauseobj.GetComponent<ControlPause>();
        if (findControlpause)
        {
            // The pause panel gets the UI camera.
            findControlpause.uicamera = camaraUI;
        }
        // The slider value is saved in case the app does not return.
        SaveLoadData.saveFloat("last_scrollzoom", scrollzoombar.Value, false);
    }
    #endregion
}
