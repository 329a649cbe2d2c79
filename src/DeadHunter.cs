// The game's static settings and state, shared by every scene.
using System.Collections.Generic;

/// <summary>
/// This class holds no logic, only static fields with starting values, so a value set in one scene
/// stays in place for the next until other code overwrites it.
/// </summary>
public static class DeadHunter
{
	/// <summary>
	/// Two quality levels; resolucion starts at maxima.
	/// </summary>
	public enum calidad { media, maxima }

	// build and services
	public static string version = "1.0";
	/// <summary>
	/// Taken from the LEVEL_SERVER_URL environment variable; the local default applies only when
	/// that variable is unset, because ?? replaces null but keeps an empty string.
	/// </summary>
	public static string ZHunterEditorURL = System.Environment.GetEnvironmentVariable("LEVEL_SERVER_URL") ?? "http://127.0.0.1:8765/";
	/// <summary>
	/// Part of the bundle file name that AssetBundleManager.GetAsset looks for: with 1 it opens
	/// missions1.unity3d under persistentDataPath.
	/// </summary>
	public static int ZHunterAssetBundleVersion = 1;
	public static bool FirstLoadFromAssetBundle = true;
	public static bool MODE_LEVEL_LOADFROMRESOURCES = true;
	public static string description_name = string.Empty;
	public static string iabbillingid = string.Empty;
	public static string fyber_appId = string.Empty;
	public static string fyber_secret = string.Empty;
	/// <summary>
	/// When false, HeartsControl sends no out-of-energy event.
	/// </summary>
	public static bool sendGA = true;
	public static bool enviarAdjust = false;
	public static bool show_admob = true;
	public static bool doBackup = false;
	public static bool REGISTRY_METRICAS_LOCALLY = true;
	public static bool ALLOW_LOGGER = true;
	public static bool ALLOW_M16GIFT = true;
	public static bool ALLOW_NOTIFICATIONS = true;
	public static bool allow_temp_notifications = true;
	public static bool googleplay_try_connection = false;
	public static int maxFramesPerSecond = 30;
	public static int lastTipNumber = 3;
	public static int numero_regiones = 5;

	// modes
	public static bool MODE_CUTSCENE = false;
	public static bool MODE_BONUS = false;
	public static bool MODE_TRAILER = false;
	public static bool MODE_EXTREME = false;
	public static bool MODE_EXTREMEv2 = false;
	public static bool show_MODE_EXTREME = false;
	public static bool MODE_LEVEL_EDITOR = false;
	public static bool MODE_LEVEL_LOCAL_EDITOR = false;
	public static bool MODE_LEVEL_TEST = false;
	public static bool MODE_TEST_LOCALMISSION = false;
	public static bool MODE_MULTIPLAYER = false;
	public static bool MODE_MULTIPLAYER_ISZOMBIE = false;
	public static int region_multiplayer = 1;
	public static int counter_playbeZombie = 0;
	public static bool downloadFromURL = false;
	public static string URLLevel = string.Empty;

	// quality and settings
	public static calidad resolucion = calidad.maxima;
	public static bool show_GLOW_EFFECTS = true;
	public static bool show_HIGH_EFFECTS = false;
	public static bool show_SpecialEffectsFX = false;
	public static bool show_shadows = false;
	public static bool show_bloodfx = true;
	public static bool firstrun = false;
	public static float music_volumen = 0.15f;
	/// <summary>
	/// AICar and HelicopterController use this as their engine AudioSource volume, and play the
	/// sound only when it is above 0.
	/// </summary>
	public static float effects_volumen = 1f;
	public static int ejes = 1;
	public static float move_sensibilidad_default = 1f;
	public static float move_sensibilidad_min = 0.1f;
	public static float factor_desptouchconzoom = 1f;
	public static float factor_desptouchsinzoom = 1f;
	public static float default_cam_size = 60f;
	public static float multiplier_cam_size_aditional = 1f;
	public static float min_multiplier_cam_size_aditional = 0.5f;
	public static float multiplier_cam_size_aditional_forzoom = 1f;
	public static float TimeScaleGame = 1f;
	public static float time_desactive_secundary_cams = 2f;

	// ui state
	public static bool is_ui_window_opened = false;
	public static bool press_android_button = false;
	public static bool open_ui_options = false;
	public static bool nopausestatus = false;
	public static string ultima_pantalla_visitada = string.Empty;
	public static int shop_show_id_weapon = 0;
	public static bool shop_show_best_weapon = false;
	public static bool hasupdateeweapon = false;
	public static bool starterlastopportunidad = false;
	public static bool openIAPforOffer = false;
	public static string lastIAPPurchased = string.Empty;
	public static int counter_show_offer_powerups = 0;
	public static List<string> notif_id = new List<string>();
	public static List<int> notif_upgrade_weapon = new List<int>();
	public static List<string> notif_upgrade_mejoraname = new List<string>();
	public static List<string> notif_upgrade_mejoraarmaname = new List<string>();

	// progress and rewards
	public static int tutorial_status = 0;
	public static int nivel_id_completado = 100;
	public static float multiplicador_rank = 1f;
	/// <summary>
	/// Day number since the epoch, set by ConvertTime.CalculateisNextDay as whole seconds divided
	/// by 86400. HeartsControl appends it to its out-of-energy event name.
	/// </summary>
	public static int actualday = 0;
	public static int dayslogged = 0;
	public static bool show_daily_reward = false;
	public static bool new_daily_reward_shown = false;
	public static int multiplier_coins = 1;
	public static int multiplier_secretbox = 1;
	public static bool PUSH_active = false;
	public static string PUSH_GIFT = string.Empty;
	/// <summary>
	/// Minutes per regained heart. HeartsControl.Awake replaces this default with the saved value
	/// when there is one, and refill treats anything under 1 as 1. With 30, one heart comes back
	/// every 1800 seconds.
	/// </summary>
	public static int heart_every_minutes = 30;
	public static int contadorsegundosjugados = 0;
	public static int initial_spankys = 3;
	public static int initial_bullets_hollow = 3;
	public static int initial_radarcells = 3;
	public static int shop_pack_consumibles_count = 5;
	public static int money_for_each_extra = 10;
	public static int money_for_headshot = 5;
	public static int gold_for_login_facebook = 10;
	public static int dogs_for_login_facebook = 3;
	public static int money_for_each_fb_friend = 100;
	public static int max_friends_rewards = 20;
	public static int max_dogs_received_facebook_each_time = 5;
	public static int max_zombies_killed = 100000;
	public static int GetOneDogEverySeconds = 3600;
	public static int OneDogEverySeconds = 86400;
	public static int RequestOneDogEverySeconds = 86400;

	// weapons
	public static int num_max_status = 4;
	public static float zoom_max_value = 60f;
	public static float stability_max_value = 5f;
	public static float dispersion_arma_min = -0.5f;
	public static float dispersion_arma_max = 0.5f;
	public static float dispersion_disparo_min = -0.2f;
	public static float dispersion_disparo_max = 0.2f;
	public static float multiplier_bullet_hollow = 1f;
	public static float tiempo_para_consumibles = 10f;
	public static float tiempo_para_radar = 10f;
	public static float action_dog_time = 5f;
	public static float action_dog_time_buttonactive = 10f;
	public static int MaxlastCriticalHit = 10;
	public static int lastCriticalHit = 10;
	public static bool CriticalHit = false;
	public static bool es_arma_cedida = false;
	public static int id_arma_cedida = 0;
	public static int not_recomended_requeriments_weapon = 0;

	// the mission being played
	public static int status_game = 0;
	public static bool iszoom = false;
	public static bool iscompleted = false;
	public static bool has_disparado_humano = false;
	public static string ultimo_humanodisparado = string.Empty;
	public static string ultimo_zombie = string.Empty;
	public static int disparos = 0;
	public static int headshots = 0;
	public static int zombies_died = 0;
	public static int zombies_objetivo = 0;
	public static int humanos_alcanzados = 0;
	public static int safehumans = 0;
	public static int money_objetivo = 0;
	public static int secretbox_dinero_conseguido = 0;
	public static int spankys_usados = 0;
	public static int hollowbullets_usados = 0;
	public static int radarcells_usados = 0;
	public static int dogs_usados = 0;
}
