/*
 * Runs the main menu scene. On Start it first applies saved progress and timed rewards: weapon
 * unlocks, a gift weapon, and a temporary weapon 24 with an expiry time. It then calls
 * create_weapons to place the primary and secondary weapon models and sets up music, extreme mode,
 * tutorials, login streaks, offers and popups. The weapon ids live in the static Weapon fields, so
 * each rule that changes them sets both the static field and the saved value before create_weapons
 * reads them. The boolean isWindowOpened, set by the popups along the way, stops the review prompt
 * from opening on top of another window. Swipes and the two buttons switch the centred weapon and
 * refresh the stat texts, and the scene loaders save the weapon ids before leaving.
 */
using System;
using UnityEngine;

public class MenuControl : MonoBehaviour
{
    /// <summary>
    /// Weapon model shown on the left, or centred when selected. create_weapons hides whatever
    /// instance this held and replaces it with a pooled or newly created model.
    /// </summary>
    public GameObject arma_primaria;
    /// <summary>
    /// Weapon model shown on the right, or centred when selected. It is replaced the same way as
    /// arma_primaria.
    /// </summary>
    public GameObject arma_secundaria;
    /// <summary>
    /// Centre point that the selected weapon slides to. Only its x is used by the slide tweens.
    /// </summary>
    public Transform arma_pos_ref;
    /// <summary>
    /// Left slot: the primary model is placed here at creation and the unselected primary slides
    /// back to this x.
    /// </summary>
    public Transform arma_pos_ref_Left;
    /// <summary>
    /// Right slot: the secondary model is placed here at creation and rests here while the primary
    /// is centred.
    /// </summary>
    public Transform arma_pos_ref_Right;
    /// <summary>
    /// Ease applied to every horizontal slide in show_firstweapon and show_secondweapon.
    /// </summary>
    public iTween.EaseType default_ease;
    public tk2dTextMesh ui_weapon_name;
    public tk2dTextMesh ui_power_value;
    public tk2dTextMesh ui_maxzoom_value;
    public tk2dTextMesh ui_stability_value;
    public tk2dTextMesh ui_capacity_value; 
    public tk2dTextMesh ui_infrared_value;

    /// <summary>
    /// Button that centres the first weapon. It is visible only while the second weapon is centred.
    /// </summary>
    public GameObject btn_firstweapon;
    /// <summary>
    /// Button that centres the second weapon. It is visible only while the first weapon is centred.
    /// </summary>
    public GameObject btn_secondweapon;

    public moneycontrol moneycontroller;
    public GameObject musicmenu_prefab;
    public GameObject ui_options;

    /// <summary>
    /// Refreshed at the start of every updateWeaponTexts call.
    /// </summary>
    public changeTextconditional texto_change;

    /// <summary>
    /// Optional decoration. When set, create_weapons parents it to the primary weapon model with
    /// fixed local placement.
    /// </summary>
    public Transform calabaza;

    void Awake()
    {
        // The static flag keeps the statistics from being read from file more than once per run,
        // even though Awake runs every time the menu scene loads.
        if (Metricas.estadisticas_fileloaded == false)
        {
            Metricas.estadisticas_load_from_file();
        }
        LoadLanguage.check_language();
    
        
    }

#region WEAPONS
    /// <summary>
    /// Places the two weapon models in the menu. It loads weapon data and the saved ids only on
    /// first use, or when no weapon is selected (-1). For each of the two slots it takes an
    /// existing model from the AllocateObjects pool when the pool has one under the prefab path
    /// name, and otherwise creates the model from Resources and adds it to the pool. It then
    /// centres one weapon, refreshes the texts and attaches the decoration.
    /// </summary>
    public void create_weapons()
    {
        if (Weapon.weapons_loaded == false || Weapon.id_arma_selected == -1)
        {
            // The saved ids are read only on this path. When weapons are already loaded, the ids
            // set earlier in Start, which were also saved, are used as they are.
            Weapon.Load_armas();

            Weapon.id_arma_selected = SaveLoadData.loadInt("id_arma_selected", 0);
            Weapon.id_arma_primaria = SaveLoadData.loadInt("id_arma_primaria", 0);
            // Without saved data, the primary defaults to weapon 0 and the secondary to weapon 1.
            Weapon.id_arma_secundaria = SaveLoadData.loadInt("id_arma_secundaria", 1);
        }
       //arma principal (vs)
        if (arma_primaria)
        { arma_primaria.SetActive(false); }
        
        //arma secundaria (vr)
        if (arma_secundaria)
        { arma_secundaria.SetActive(false); }

        //INSTANCIA ARMA PRIMARIA
        String prefab_name_ptmp = "Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_primaria] + "_menu";
        // The pool object may be absent. Every use below checks aloptmp first, so with no pool the
        // models are always created fresh.
        AllocateObjects aloptmp = GameObject.FindObjectOfType(typeof(AllocateObjects)) as AllocateObjects;
        bool primary_instanced_fromObjects = false;
        if (aloptmp && aloptmp.allocate_weapons_name.Contains(prefab_name_ptmp))
        {
            // The pool keeps two parallel lists: the index of the name in allocate_weapons_name is
            // the index of the object in allocate_weapons.
            int indextmp_overworld = aloptmp.allocate_weapons_name.IndexOf(prefab_name_ptmp);
            arma_primaria = aloptmp.allocate_weapons[indextmp_overworld];
            arma_primaria.transform.position = arma_pos_ref_Left.position;
            // The same fixed tilt (9, 223, 16) is used for both models on both the pooled and the
            // created path, so the two paths look the same.
            arma_primaria.transform.rotation = Quaternion.Euler(new Vector3(9, 223, 16));
            // Pooled models may have been switched off when they were last used, so they are
            // switched on again here.
            arma_primaria.SetActive(true);

            primary_instanced_fromObjects = true;
        }


        if (primary_instanced_fromObjects == false)
        {

            //ARMA seleccionada para el jugador
            arma_primaria = Instantiate(Resources.Load("Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_primaria] + "_menu"), arma_pos_ref_Left.position, Quaternion.Euler(new Vector3(9, 223, 16))) as GameObject;
            // The instance is named with the same prefab path that serves as its pool key, which
            // makes it identifiable in the scene.
            arma_primaria.name = "Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_primaria] + "_menu";

            if (aloptmp)
            {
                // Registered under the path key so the next create_weapons call reuses this model
                // instead of creating another.
                aloptmp.addobject(arma_primaria, prefab_name_ptmp);
            }
        }



        //obtenemos datos de arma secundaria (vr)

        //INSTANCIA ARMA SECUNDARIA
        String prefab_name_stmp = "Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_secundaria] + "_menu";
        bool secondary_instanced_fromObjects = false;
        if (aloptmp && aloptmp.allocate_weapons_name.Contains(prefab_name_stmp))
        {
            int indextmp_overworld = aloptmp.allocate_weapons_name.IndexOf(prefab_name_stmp);
            // Same pooled lookup as the primary, but placed in the right slot.
            arma_secundaria = aloptmp.allocate_weapons[indextmp_overworld];

            arma_secundaria.transform.position = arma_pos_ref_Right.position;
            arma_secundaria.transform.rotation = Quaternion.Euler(new Vector3(9, 223, 16));
            arma_secundaria.SetActive(true);

            secondary_instanced_fromObjects = true;

        }
        
        if (secondary_instanced_fromObjects == false)
        {
            //ARMA seleccionada para el jugador
            arma_secundaria = Instantiate(Resources.Load("Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_secundaria] + "_menu"), arma_pos_ref_Right.position, Quaternion.Euler(new Vector3(9, 223, 16))) as GameObject;
            arma_secundaria.name = "Prefabs/" + Weapon.arma_prefab_name[Weapon.id_arma_secundaria] + "_menu";

            if (aloptmp)
            {
                aloptmp.addobject(arma_secundaria, prefab_name_stmp);
            }
        }


        // The primary is always taken as the starting selection here.
        Weapon.id_arma_selected = Weapon.id_arma_primaria;

        
        // Because the selection was just set to the primary id, this test is true only when the
        // primary and secondary ids are equal. In that case the second slot is centred. Otherwise
        // the first is.
        if (Weapon.id_arma_secundaria == Weapon.id_arma_selected)
        { show_secondweapon(); }
        else
        { show_firstweapon(); }

        // show_firstweapon and show_secondweapon both refresh the texts already. This call
        // refreshes them once more after the slot has been chosen.
        updateWeaponTexts();


        if (calabaza)
        {
            calabaza.parent = arma_primaria.transform;
            // Local values are relative to the primary model, so the decoration follows that model
            // when it slides or rotates.
            calabaza.localPosition = new Vector3(0.643f, 0.113f, 0.022f);
            calabaza.localScale = new Vector3(3, 3, 3);
            calabaza.localEulerAngles = new Vector3(270, 108, 0);
        }

        DeadHunter.press_android_button = false;
    }
#endregion   

    /// <summary>
    /// Runs the menu start sequence. The order matters. The weapon id changes from the gift and
    /// timed rewards happen before create_weapons. The coin multiplier is loaded before the
    /// double-reward check can raise it to 2. The review prompt comes after every popup that can
    /// set isWindowOpened.
    /// </summary>
    void Start()
    {
        DeadHunter.ultima_pantalla_visitada = "Main Screen";
        DeadHunter.MODE_TRAILER = false;
        DeadHunter.is_ui_window_opened = false;



        // ---------> ANTI GARANTIZADO  <---------
        if ((PlayerPrefs.GetInt("gifm16", 0) == 0))
        {
            // anti garantizado
            int weapon_27_unlocked = SaveLoadData.loadInt("weapon_27_unlocked", 0);
            if (weapon_27_unlocked == 0)
            {
                int usuarioPago = SaveLoadData.loadInt("usuarioPago", 0);
                int weapon_2_unlocked = SaveLoadData.loadInt("weapon_2_unlocked", 0);
                int weapon_6_unlocked = SaveLoadData.loadInt("weapon_6_unlocked", 0);

                if (usuarioPago == 1 && weapon_2_unlocked == 1 && weapon_6_unlocked == 1)
                {
                    //GARANTIZADO DESBLOQUEADO
                    SaveLoadData.saveInt("weapon_27_unlocked", 1, false);
                }
            }
        }

        // ---------> ANTI GARANTIZADO  <---------


        // ---------> M16 GIFT <---------
        bool gift_shown = false;
        if (DeadHunter.ALLOW_M16GIFT == true)
        {
            int weapon_2_unlocked = SaveLoadData.loadInt("weapon_2_unlocked", 0);
            int blockturno = SaveLoadData.loadInt("last_diary_day_unblocked_1", 0);

            // Example: with weapon 2 still locked and a saved diary day of 3 or more, weapon 2
            // becomes the secondary weapon and is unlocked, and the gift popup opens.
            if (weapon_2_unlocked == 0 && blockturno >= 3)
            {
                SaveLoadData.saveInt("id_arma_secundaria", 2,false); // ponemos que la segunda arma que es la que se abre ya es la Semiauto m16

                SaveLoadData.saveInt("weapon_2_unlocked", 1,false); // desbloqueamos el arma Semiauto m16

                // The static field must match the saved value, because create_weapons may skip
                // reloading from save and read this field directly.
                Weapon.id_arma_secundaria = 2; // modificamos la variable para que en este script se refleje el cambio de m16

                //Abrimos popup para hacer noticia del regalo
                GameObject ui_welcomeGift = Instantiate(Resources.Load("Prefabs/ui_welcomeGift")) as GameObject;

                // Later in Start this suppresses the older daily reward window, so the gift popup
                // is not covered by it.
                gift_shown = true;

            }

        }

        // ---------> M16 GIFT <---------

        // ---------> APPOXEE FIRESTORM <---------
        if (PlayerPrefs.HasKey("appoxeefirestorm_datefin"))
        {
            int dateExp = PlayerPrefs.GetInt("appoxeefirestorm_datefin");

            // Both times are in the seconds unit from ConvertTime.convert_seconds, so they can be
            // compared directly with the stored end time.
            int dateNow = (int)ConvertTime.convert_seconds(DateTime.Now);
            Debug.Log("APPOXEE FIRESTORM REWARD." + "  DATENOW:" + dateNow + "   //    INSTALL APPOXEE:" + dateExp + "  dif:" + (dateExp - dateNow));
  


            // While the stored end time has not passed, weapon 24 is forced as the primary and
            // selected weapon on every visit to the menu.
            if (dateNow <= dateExp)
            {
                //seguimos con el premio


                //abrimos la ventana del premio de appoxee actual
                GameObject ui_appoxee_firestormgif = Instantiate(Resources.Load("Prefabs/ui_appoxee_firestormgif")) as GameObject;

                //Seteamos el firestorm para que se muestre en el menu
                Weapon.id_arma_primaria = 24;
                // Saved as well as set in the static field, so the forced weapon holds whether or
                // not create_weapons reloads from save.
                SaveLoadData.saveInt("id_arma_primaria", 24, false);
                SaveLoadData.saveInt("id_arma_selected", 24, false);
            }
            else
            {
                //finalizo el tiempo

                //eliminamos la fecha de duracion
                PlayerPrefs.DeleteKey("appoxeefirestorm_datefin");

                //volvemos a poner el arma que teniamos cargada seleccionada anteriormente
                int lastweaponprimaria = SaveLoadData.loadInt("lastweaponprimaria", 0);
                SaveLoadData.saveInt("id_arma_primaria", lastweaponprimaria, false);
                SaveLoadData.saveInt("id_arma_selected", lastweaponprimaria, false);

                //Era la primera vez que tenia el firestorm
                int poseiaarma24 = SaveLoadData.loadInt("poseiaarma24", 0);
                // Weapon 24 is locked again only when poseiaarma24 is 0. A player who already had
                // it keeps it unlocked.
                if (poseiaarma24 == 0)
                {
                    //lo bloqueamos
                    SaveLoadData.saveInt("weapon_24_unlocked", 0, false);
                }


                Weapon.id_arma_primaria = lastweaponprimaria;


                String keystatus_power24 = "status_weapon_24_power";
                String keystatus_stability24 = "status_weapon_24_stability";
                String keystatus_capacity24 = "status_weapon_24_capacity";
                String keystatus_zoom24 = "status_weapon_24_zoom";

                // Each of the four upgrade stats of weapon 24 is put back to the value kept under
                // its pre_ key, defaulting to 0.
                SaveLoadData.saveInt(keystatus_power24, SaveLoadData.loadInt("pre_status_weapon_24_power", 0), true);
                SaveLoadData.saveInt(keystatus_stability24, SaveLoadData.loadInt("pre_status_weapon_24_stability", 0), true);
                SaveLoadData.saveInt(keystatus_capacity24, SaveLoadData.loadInt("pre_status_weapon_24_capacity", 0), true);
                SaveLoadData.saveInt(keystatus_zoom24, SaveLoadData.loadInt("pre_status_weapon_24_zoom", 0), true);
            }

        }
        // ---------> APPOXEE <---------



        create_weapons();



        // ---------> MUSIC <---------
        if (GameObject.Find("MusicMenu") == null)
        {
            GameObject musicmenu = Instantiate(musicmenu_prefab) as GameObject;
            musicmenu.name = "MusicMenu";
            DontDestroyOnLoad(musicmenu);
        }


        // If no axis setting is saved, the current static value is kept. Music defaults to 0.15
        // and effects to 1.0.
        DeadHunter.ejes = PlayerPrefs.GetInt("axis", DeadHunter.ejes);
        DeadHunter.music_volumen = PlayerPrefs.GetFloat("music", 0.15f);
        DeadHunter.effects_volumen = PlayerPrefs.GetFloat("soundfx", 1.0f);
        DeadHunter.ALLOW_NOTIFICATIONS = PlayerPrefs.GetInt("allow_notifications", 1) > 0 ? true : false;

        // The flag is set from outside this scene. open_options clears it, so the options window
        // opens only on the visit that asked for it.
        if (DeadHunter.open_ui_options == true)
        {
            open_options();
        }

        // ---------> MUSIC <---------

        if (DeadHunter.show_MODE_EXTREME == true)
        {
            // Cleared before the popup is created, so the extreme mode unlock window shows only
            // once.
            DeadHunter.show_MODE_EXTREME = false;
            //abrimos ventana de desbloqueo de modo extremo
            GameObject ui_box_unlockEXTREME = Instantiate(Resources.Load("Prefabs/ui_box_unlockEXTREME")) as GameObject;
        }

        // ---------> MODO EXTREMO <--------- 

        int mode_extreme = SaveLoadData.loadInt("mode_extreme", 0);
        // Example: a saved mode_extreme of 2 turns on both MODE_EXTREME and MODE_EXTREMEv2, while
        // 1 turns on only the first.
        DeadHunter.MODE_EXTREME = mode_extreme > 0 ? true : false;
        DeadHunter.MODE_EXTREMEv2 = mode_extreme > 1 ? true : false;

        if (DeadHunter.MODE_EXTREME)
        {
            GameObject modeextreme = Instantiate(Resources.Load("Prefabs/modeextreme")) as GameObject;

            LoadMission.activar_mapa4_updates();
        }

        // Joins three saved numbers into one code. Example: map 1, type 1, mission 2 gives "112".
        // Mission 15 gives "1115", which is the code the newsletter check looks for below.
        String last_mission_unblocked = SaveLoadData.loadInt("last_map_unblocked", 1) + "" + SaveLoadData.loadInt("last_type_mission_unblocked", 1) + "" + SaveLoadData.loadInt("last_mission_number_unblocked", 1);
        String last_mission_completed = LoadMission.last_map_played + "" + LoadMission.last_type_mission_played + "" + LoadMission.last_number_mission_played;
        Debug.Log("last played:" + last_mission_unblocked);

        int show_mode_tutorial = 0;

        // Picks which tutorial stage to start: 1 after "112", 2 for the codes that share the next
        // case, and 3 or 4 after "118". Codes not listed leave it at 0.
        switch (last_mission_unblocked)
        {
            case "112": // fin del tutorial
                show_mode_tutorial = 1;
                break;

            // Case labels with no body share the code of the next case that has one, so "113"
            // through "142" all select stage 2.
            case "113": // fin del tutorial

            case "114": // fin del tutorial

            case "115": // fin del tutorial

            case "116": // fin del tutorial

            case "141": // fin del tutorial

            case "142": // fin del tutorial
                show_mode_tutorial = 2;
                break;

            case "118":
                // Stage 3 is chosen while the selected weapon has no capacity, power or stability
                // upgrades. Once any of them has been upgraded, stage 4 is chosen.
                if (Weapon.selected_status_upgrade_capacity == 0 && Weapon.selected_status_upgrade_power == 0 && Weapon.selected_status_upgrade_stability == 0)
                {
                    //mejora tutorial para las mejoras
                    show_mode_tutorial = 3;
                }
                else
                {
                    //mejora tutorial para lo de la doble mirilla
                    show_mode_tutorial = 4;
                }
                break;

        }


        int last_diary_day_unblocked_1 = SaveLoadData.loadInt("last_diary_day_unblocked_1", 0);

        // si el jugador paso el dia del encargo no mostramos el tutorial
            int region_unlocked_2 = SaveLoadData.loadInt("region_unlocked_2", 0);
            // Overrides the switch: after diary day 9, or once region 2 is unlocked, no tutorial
            // is shown whatever the mission code.
            if (last_diary_day_unblocked_1 > 9 || region_unlocked_2 == 1)
            {
                show_mode_tutorial = 0;
            }


        Debug.Log("APPOXEE SetCustomField Call lastmissionplayed POSTCODIGO");



        {
            if (show_mode_tutorial != 0)
            {
                GameObject MODE_TUTORIAL = Instantiate(Resources.Load("Prefabs/MODE_TUTORIAL")) as GameObject;
                MODE_TUTORIAL.name = "MODE_TUTORIAL";
                // The component is checked before use, so a prefab without ModeTutorial only
                // creates the object and starts no tutorial.
                ModeTutorial MODE_TUTORIAL_script = MODE_TUTORIAL.GetComponent<ModeTutorial>();
                if (MODE_TUTORIAL_script)
                {
                    MODE_TUTORIAL_script.ActivarTutorialMenu(show_mode_tutorial);
                }
            }
        }


        // ---------> PUBLICIDAD MENU  <--------- 
        bool isWindowOpened = false;
        ConvertTime.CalculateisNextDay();


        // ---------> MULTIPLIER EVENTO BE ZOMBIE <--------- 
        DeadHunter.MODE_MULTIPLAYER = false;
        DeadHunter.MODE_MULTIPLAYER_ISZOMBIE = false;
        PlayerPrefs.SetInt("eventoBeZombie", 1);
        int eventoBeZombie = PlayerPrefs.GetInt("eventoBeZombie", 0);
        // Example: on diary day 5 or later, with no lasteventoBeZombie key yet, the key is created
        // with a time four minutes before now. It is written only once, because the HasKey test
        // skips the block afterwards.
        if (eventoBeZombie == 1 && last_diary_day_unblocked_1 >= 5 && !PlayerPrefs.HasKey("lasteventoBeZombie"))
        {
            //añadimos el key del tiempo por primera vez
            int date_lastog = (int)ConvertTime.convert_seconds(DateTime.Now.AddMinutes(-4));
            PlayerPrefs.SetInt("lasteventoBeZombie", date_lastog);
        }


        // ---------> MULTIPLIER EVENTO BE ZOMBIE <--------- 


        // ---------> CLARITY MODE EXPLORER <---------
        if (PlayerPrefs.HasKey("ExplorerAvailable1"))
        {
            // The popup is created 0.1 seconds later through Invoke by method name, so
            // crear_explorer must keep that exact name.
            Invoke("crear_explorer", .1f);
        }
        // ---------> CLARITY MODE EXPLORER <---------




        // ---------> NUEVO REWARD <---------
        int newRewardExplorer = PlayerPrefs.GetInt("newRewardExplorer", 0);
        if (newRewardExplorer == 1)
        { 
            bool newday = false;
            // The first time this runs at mission "116", both streak keys start at 0 and newday is
            // forced. The day difference then exceeds 1, which resets the streak to start today,
            // and the ticket window opens.
            if (last_mission_unblocked == "116")
            { //Tuvito 1er completado
                if (PlayerPrefs.HasKey("nlastdayloggedv2") == false)
                {
                    PlayerPrefs.SetInt("nlastdayloggedv2", 0);
                    PlayerPrefs.SetInt("firstdayloggedv2", 0);
                    newday = true;
                }
            }
            
            int dayday = DeadHunter.actualday;


            // Streak rule. A difference of 1 extends the streak by one day. Above 1 the streak
            // restarts today. At 0 nothing changes. Example: first day 10, last day 12, today 13
            // gives a difference of 1, the last day becomes 13, the streak is 3, and the ticket
            // window opens.
            int dayslogged = dayday - PlayerPrefs.GetInt("nlastdayloggedv2", 0);
            if (dayslogged == 1)
            {
                //he pasado un dia
                PlayerPrefs.SetInt("nlastdayloggedv2", dayday);
                newday = true;
            }
            else if (dayslogged > 1)
            {
                //ha pasado mas de 1 dia, incumple el consecutivo de dias, reseteamos dias que se ha logueado el usuario consecutivamente
                PlayerPrefs.SetInt("firstdayloggedv2", dayday);
                PlayerPrefs.SetInt("nlastdayloggedv2", dayday);
            }
            DeadHunter.dayslogged = dayday - PlayerPrefs.GetInt("firstdayloggedv2", 0);
            // The daily ticket window opens only on a new day while the streak is 5 days or fewer.
            if (newday && DeadHunter.dayslogged <= 5)
            {
             
                GameObject ui_ticketsdailyExplorer = Instantiate(Resources.Load("Prefabs/ui_ticketsdailyExplorer")) as GameObject;
            }

            Debug.Log("HOY ES EL DIA: " + dayday + " Y EL PRIMER DIA QUE ME LOGUEE ES: " + PlayerPrefs.GetInt("firstdayloggedv2", 0) + "   DIAS LOGUEADO CONSECUTIVAMENTE: " + DeadHunter.dayslogged);

        }
        else
        {
            int newnewRewards = PlayerPrefs.GetInt("newnewRewards", 0);
            if (newnewRewards == 1)
            {
             
                if (last_mission_unblocked == "116")
                { //Tuvito 1er completado
                    if (PlayerPrefs.HasKey("nlastdaylogged") == false)
                    {
                        PlayerPrefs.SetInt("nlastdaylogged", 0);
                        PlayerPrefs.SetInt("firstdaylogged", 0);

                        // Seeds the coin generation time six hours in the past on the first visit
                        // at mission "116".
                        int date_lastogcoins = (int)ConvertTime.convert_seconds(DateTime.Now.AddHours(-6));
                        PlayerPrefs.SetInt("lastgencoins", date_lastogcoins);
                    }
                }
                int dayday = DeadHunter.actualday;
                Debug.Log("0 HOY ES EL DIA: " + dayday + " Y EL PRIMER DIA QUE ME LOGUEE ES: " + PlayerPrefs.GetInt("firstdaylogged", 0) + "   DIAS LOGUEADO CONSECUTIVAMENTE: " + DeadHunter.dayslogged);


                // Same streak update as the explorer branch but with separate keys, and it never
                // opens a window.
                int dayslogged = dayday - PlayerPrefs.GetInt("nlastdaylogged", 0);
                if (dayslogged == 1)
                {
                    //he pasado un dia
                    PlayerPrefs.SetInt("nlastdaylogged", dayday);
                }
                else if (dayslogged > 1)
                {
                    //ha pasado mas de 1 dia, incumple el consecutivo de dias, reseteamos dias que se ha logueado el usuario consecutivamente
                    PlayerPrefs.SetInt("firstdaylogged", dayday);
                    PlayerPrefs.SetInt("nlastdaylogged", dayday);
                }
                // Same streak rule as the explorer branch.
                DeadHunter.dayslogged = dayday - PlayerPrefs.GetInt("firstdaylogged", 0);

                Debug.Log("1 HOY ES EL DIA: " + dayday + " Y EL PRIMER DIA QUE ME LOGUEE ES: " + PlayerPrefs.GetInt("firstdaylogged", 0) + "   DIAS LOGUEADO CONSECUTIVAMENTE: " + DeadHunter.dayslogged);
            }
            else
            {

                // ---------> NUEVO REWARD  <---------
                int nuevoRewards = PlayerPrefs.GetInt("nuevoRewards", 0);
                // The new daily reward flag is turned on only at mission "117" when nuevoRewards
                // is 1. Otherwise it keeps whatever value it already had.
                if (last_mission_unblocked == "117" && nuevoRewards == 1)
                {
                    // activamos el mostrar los nuevos rewards
                    DeadHunter.show_daily_reward = true;
                }
                if (gift_shown)
                {
                    // si acaban de regalar el regalo de M16 que el usuario vea la window del regalo y no el de rewards
                    DeadHunter.show_daily_reward = false;
                }
                if (DeadHunter.show_daily_reward)
                {
                    if (nuevoRewards == 1)
                    {

                        // si no solo se desbloquearon las armas una vez
                        if (DeadHunter.new_daily_reward_shown == false)
                        {

                            bool weapon22_unlocked = SaveLoadData.loadInt("weapon_22_unlocked", 0) == 1 ? true : false;
                            bool weapon5_unlocked = SaveLoadData.loadInt("weapon_5_unlocked", 0) == 1 ? true : false;

                            // si no muestra todos los regalos finales precios etc
                            if (weapon22_unlocked == false || weapon5_unlocked == false)
                            {

                                GameObject ui_ticketsdaily5days = Instantiate(Resources.Load("Prefabs/ui_ticketsdaily5days")) as GameObject;
                                ui_ticketsdaily5days.name = "DAILY REWARD";

                                DeadHunter.new_daily_reward_shown = true;
                                isWindowOpened = true;
                            }

                        }
                    }
                    else
                    {

                        // ---------> REWARDS  <---------
                        GameObject ui_dailyreward = Instantiate(Resources.Load("Prefabs/ui_dailyreward")) as GameObject;
                        ui_dailyreward.name = "DAILY REWARD";
                        isWindowOpened = true;
                    }
                }
            }
        }

        // ---------> NUEVO REWARD <---------

        DeadHunter.multiplier_coins = SaveLoadData.loadInt("multiplier_coins", 1);
        DeadHunter.multiplier_secretbox = SaveLoadData.loadInt("multiplier_secretbox", 1);

        // ---------> OFERTAS TIEMPO LIMITADO <---------

        if (LoadOneTimeOffer.OffersLoaded == false)
        {
            LoadOneTimeOffer.Load_Offers();
        }


        if (LoadOneTimeOffer.OffersLoaded)
        {
            // Any value of 0 or more is an offer to show. -1 means there is none.
            int one_offer_showed_id = LoadOneTimeOffer.checkifShowOffers();
            if (one_offer_showed_id > -1)
            {
                GameObject ui_ontimeoffer = Instantiate(Resources.Load("Prefabs/ui_ontimeoffer")) as GameObject;
                isWindowOpened = true;

            }
        }


        // ---------> OFERTAS TIEMPO LIMITADO <---------

        // ---------> NEWSLETTER <---------

        Debug.Log("NEWSLETTER:" + PlayerPrefs.HasKey("emailnews") + " Q:" + PlayerPrefs.HasKey("questionnews") + " D:" + DeadHunter.dayslogged);

        if (PlayerPrefs.HasKey("emailnews") == false)
        {
            // The newsletter question is asked once, at mission "1115", and only while no email
            // has been stored. Setting questionnews stops it from repeating.
            if (last_mission_unblocked == "1115" && PlayerPrefs.HasKey("questionnews") == false)
            {
                PlayerPrefs.SetInt("questionnews", 1);

                isWindowOpened = true;

                GameObject ui_newsletter = Instantiate(Resources.Load("Prefabs/ui_newsletter")) as GameObject;
            }
        }




        // ---------> PUSH MODE ESPERA <---------
        if (DeadHunter.PUSH_active)
        {
            GameObject ui_appoxee_reward = Instantiate(Resources.Load("Prefabs/ui_appoxee_reward")) as GameObject;
            DeadHunter.PUSH_active = false;
            isWindowOpened = true;
        }


        // ---------> APPOXEE <---------
        if (PlayerPrefs.HasKey("appoxeedouble_datefin"))
        {
            int dateExp = PlayerPrefs.GetInt("appoxeedouble_datefin");

            int dateNow = (int)ConvertTime.convert_seconds(DateTime.Now);
            Debug.Log("APPOXEE DOUBLE REWARD." + "  DATENOW:" + dateNow + "   //    INSTALL APPOXEE:" + dateExp + "  dif:" + (dateExp - dateNow));


            // While the stored end time has not passed, the coin multiplier is set to 2 for this
            // visit, over the saved value loaded above.
            if (dateNow <= dateExp)
            {
                //seguimos con el premio

                //abrimos la ventana del premio de appoxee actual
                GameObject ui_appoxee_doblerewardui = Instantiate(Resources.Load("Prefabs/ui_appoxee_doblerewardui")) as GameObject;

                //subimos el multiplicador
                DeadHunter.multiplier_coins = 2;
            }
            else
            {
                //finalizo el tiempo

                //eliminamos la fecha de duracion
                PlayerPrefs.DeleteKey("appoxeedouble_datefin");

                // After expiry, the multiplier drops to 1 unless 2 is the saved value. A saved
                // multiplier of 2 stays as it is.
                if (SaveLoadData.loadInt("multiplier_coins", 1) != 2) // NO el appoxee actualizaria multiplier a 2 en SAVELOADDATA
                {
                    //desactivamos el multiplicador
                    DeadHunter.multiplier_coins = 1;
                }


            }
        }




        // ---------> UPDATE NEW, puntuar app store  ---------


        if (PlayerPrefs.HasKey("nRev") && isWindowOpened == false && PlayerPrefs.HasKey("ispressReview") == false && PlayerPrefs.HasKey("nRev"))
        {
            // esperamos a que el usuario haya hecho una mision de historial mas 1 para que no sea la primera que haga ya que eso podria ser que la compro
            bool abrirPuntocom = ConvertTime.ShowReviewPopup(36, 24);


            if (abrirPuntocom) // nRevnew
            {
                GameObject ui_reviewgame = Instantiate(Resources.Load("Prefabs/ui_reviewgame")) as GameObject;
                if (DeadHunter.ALLOW_LOGGER)
                    ScreenCapture.logger_add_line("SE ABRE PREGUNTA REVISAR JUEGO");
            }

        }



        if (DeadHunter.MODE_EXTREMEv2 == true) // SI LLEGO HASTA EL MODO EXTREMO ENTONCES PODEMOS TENER EL ARMA PPEQUEÑA DEL MODO EXTREMO SIN COMPRAR
        {
            // Weapon 26 is unlocked for free only while no nIAP key exists and the weapon is still
            // locked.
            if (PlayerPrefs.HasKey("nIAP") == false && SaveLoadData.loadInt("weapon_26_unlocked", 0) == 0)
            {
                //Si volvemos a jugar el mapa 4 extremo tendremos el arma pakete extr. pese a que no hayamos comprado
                SaveLoadData.saveInt("weapon_26_unlocked", 1, false);
            }

        }

        // Writes every PlayerPrefs change made during Start to storage at once.
        PlayerPrefs.Save();
        if (DeadHunter.ALLOW_LOGGER)
        {
            if (PlayerPrefs.HasKey("nIAP"))
                ScreenCapture.logger_add_line("MENU PRINCIPAL1 ORO:" + SaveLoadData.loadInt("gold", 0) + " MONEY:" + SaveLoadData.loadInt("money", 0));
            else
                ScreenCapture.logger_add_line("MENU PRINCIPAL0 ORO:" + SaveLoadData.loadInt("gold", 0) + " MONEY:" + SaveLoadData.loadInt("money", 0));

            // ---------> LOGGER UPLOAD  <---------
            int logger_activo = PlayerPrefs.GetInt("activoToSend", 0);
            int logger_counter = PlayerPrefs.GetInt("counterdownToSend", 30); // esto es porque al guardar del log  contador se espera 30 si al cerrar el juego sigue siendo 30 no ha pasado tiempo desde que se guardo un LOG
            // The upload starts only while logging is marked active and the countdown has reached
            // 0 or below. The countdown defaults to 30 when unsaved.
            if (logger_activo == 1 && logger_counter <= 0)
            {
                Debug.LogWarning("LOGGER UPLOAD 1");
                StartCoroutine(ScreenCapture.UploadLogger());
            }
        }
    }

    /// <summary>
    /// Called only through Invoke by name from Start. The popup is named so other code can find it
    /// by that name.
    /// </summary>
    void crear_explorer()
    {
        GameObject ui_explorer = Instantiate(Resources.Load("Prefabs/ui_explorer")) as GameObject;
        ui_explorer.name = "ui_explorer";
    }

    void restore_press_android_button()
    {

        DeadHunter.press_android_button = false;
    }

    /// <summary>
    /// Swiping right centres the first weapon and swiping left the second. Swipes are ignored while
    /// a UI window is marked open, for example while the options panel is showing.
    /// </summary>
    void OnSwipe(SwipeGesture gesture)
    {
        if (DeadHunter.is_ui_window_opened == false)
        {
            if (gesture.Direction == FingerGestures.SwipeDirection.Right)
            {
                show_firstweapon();
            }
            else if (gesture.Direction == FingerGestures.SwipeDirection.Left)
            {
                show_secondweapon();
            }
        }
    }

   

    void Update()
    {
    }

    /// <summary>
    /// Centres the second weapon: the primary slides back to the left slot and the secondary to the
    /// centre x, both after a 0.1 second delay over 1 second. The centred model then turns 360
    /// degrees around y every 15 seconds in a loop, and the selection and texts follow.
    /// </summary>
    public void show_secondweapon()
    {
        // Shows the button for the weapon that is now off centre, so a tap there switches back.
        btn_firstweapon.SetActive(true);
        btn_secondweapon.SetActive(false);


        iTween.MoveTo(arma_primaria, iTween.Hash("x", arma_pos_ref_Left.position.x, "time", 1f, "delay", .1f, "easetype", default_ease));
        iTween.MoveTo(arma_secundaria, iTween.Hash("x", arma_pos_ref.position.x, "time", 1f, "delay", .1f, "easetype", default_ease));

        iTween.RotateAdd(arma_secundaria, iTween.Hash("name", "rotateweapon", "y", 360, "time", 15f, "easetype", "linear", "looptype", iTween.LoopType.loop));

        Weapon.id_arma_selected = Weapon.id_arma_secundaria;

        updateWeaponTexts();

    }


    /// <summary>
    /// Mirror of show_secondweapon: the primary slides to the centre, the secondary to the right
    /// slot, and the primary gets the looping turn.
    /// </summary>
    public void show_firstweapon()
    {
        btn_firstweapon.SetActive(false);
        btn_secondweapon.SetActive(true);

        iTween.MoveTo(arma_primaria, iTween.Hash("x", arma_pos_ref.position.x, "time", 1f, "delay", .1f, "easetype", default_ease));
        iTween.MoveTo(arma_secundaria, iTween.Hash("x", arma_pos_ref_Right.position.x, "time", 1f, "delay", .1f, "easetype", default_ease));

        iTween.RotateAdd(arma_primaria, iTween.Hash("name", "rotateweapon", "y", 360, "time", 15f, "easetype", "linear", "looptype", iTween.LoopType.loop));
		Weapon.id_arma_selected = Weapon.id_arma_primaria;
        updateWeaponTexts();
    }

#region GUI

    /// <summary>
    /// Fills the stat texts for Weapon.id_arma_selected. Weapon.update_parameters_selected must run
    /// first, because the selected_actual values read below come from it. Each text mesh needs
    /// Commit to show its new text.
    /// </summary>
    public void updateWeaponTexts()
    {
        Weapon.update_parameters_selected(); // obtenemos los parametros actualizados del arma selccionada en los 4 valores
        texto_change.UpdateText();

        ui_weapon_name.text = Weapon.arma_name[Weapon.id_arma_selected] + "";
        ui_weapon_name.Commit();

        ui_power_value.text = Weapon.selected_actual_power + "";
        ui_power_value.Commit();

        // Shown zoom is half of the gap between the global maximum and the weapon value. Example:
        // a maximum of 20 and a weapon value of 8 give (20 - 8) * 0.5 = 6, shown as "6.0x".
        float zoom = (DeadHunter.zoom_max_value - Weapon.selected_actual_zoom) * 0.5f;


        ui_maxzoom_value.text = zoom.ToString("n1") + "x";
        ui_maxzoom_value.Commit();

        // A lower weapon value shows as a higher percentage. Example: stability 30 of a maximum 60
        // gives 100 * 0.5 = 50, rounded up to 50, so 100 - 50 shows "50%".
        ui_stability_value.text = (100 - Mathf.CeilToInt(100 * (Weapon.selected_actual_stability / DeadHunter.stability_max_value))) + "%";
        
        ui_stability_value.Commit();

        ui_capacity_value.text = Weapon.selected_actual_capacity + "";
        ui_capacity_value.Commit();

        // Infrared time is read from the per-weapon table by id, not from the
        // update_parameters_selected results.
        ui_infrared_value.text = Weapon.time_infrared_max[Weapon.id_arma_selected]+"s";
        ui_infrared_value.Commit();
    }


    /// <summary>
    /// Before loading the missions scene, the selection is reset to the primary weapon and all
    /// three ids are saved, so the next scene and the next menu visit read them from save.
    /// </summary>
    void load_next_scene()
    {
        DeadHunter.press_android_button = false;

        Weapon.id_arma_selected = Weapon.id_arma_primaria;
        SaveLoadData.saveInt("id_arma_selected", Weapon.id_arma_selected,false);
        SaveLoadData.saveInt("id_arma_primaria", Weapon.id_arma_primaria, false);
        SaveLoadData.saveInt("id_arma_secundaria", Weapon.id_arma_secundaria, false);

        Application.LoadLevel("missions");
    }

    void load_mejora_scene()
    {
        // Like the other scene loaders, this clears the Android button flag before leaving the
        // scene.
        DeadHunter.press_android_button = false;

        Application.LoadLevel("improveweapon");
    }

    void load_shop_scene()
    {
        DeadHunter.press_android_button = false;

        Application.LoadLevel("tienda");
    }


    /// <summary>
    /// Toggles the options panel. While it is open, is_ui_window_opened blocks swipes. Opening it
    /// also clears open_ui_options, so Start does not open it again on the next visit. update_ui is
    /// sent without requiring a receiver, so the panel opens even if nothing handles that message.
    /// </summary>
    public void open_options()
    {
        if (ui_options.activeSelf)
        {
            DeadHunter.is_ui_window_opened = false;
            ui_options.SetActive(false);
        }
        else
        {
            DeadHunter.is_ui_window_opened = true;
            DeadHunter.open_ui_options = false;
            ui_options.SetActive(true);
            ui_options.SendMessage("update_ui", SendMessageOptions.DontRequireReceiver);
        }
    }



    /// <summary>
    /// Each shop shortcut sets the item id that the shop scene reads before loading it: 12 here, 13
    /// bullets, 16 radar cells, 14 missiles.
    /// </summary>
    void go_shop_spankys()
    {
        DeadHunter.shop_show_id_weapon = 12;
        Application.LoadLevel("tienda");
    }

    void go_shop_bullets()
    {
        DeadHunter.shop_show_id_weapon = 13;
        Application.LoadLevel("tienda");
    }

    void go_shop_radarcells()
    {
        DeadHunter.shop_show_id_weapon = 16;
        Application.LoadLevel("tienda");
    }

    void go_shop_missiles()
    {
        DeadHunter.shop_show_id_weapon = 14;
        Application.LoadLevel("tienda");
    }


    /// <summary>
    /// Reuses the purchases window if an object with that name exists, otherwise creates it and
    /// gives it that name so the next call finds it. The store is then preloaded with argument 3
    /// when the DHStorekit component is present.
    /// </summary>
    void go_packs()
    {

        GameObject ui_store = GameObject.Find("uiIAPurchases");
        if (!ui_store)
        {
            ui_store = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
            ui_store.name = "uiIAPurchases";
        }
        DHStorekit uiStorekit = ui_store.GetComponent<DHStorekit>();
        if (uiStorekit)
            uiStorekit.pre_load_store(3, null);
    }

    void press_dog_icon()
    {
    }

#endregion
    void emailus()
    {
        if (true)
        {
            // The support mail body is built as HTML paragraphs with the device model, game
            // version and language, so support can see the player's setup.
            String body = "<p>Device:" + SystemInfo.deviceModel + "</p>";
            body += "<p>Version:" + DeadHunter.version + "</p>";
            body += "<p>Language: " + LoadLanguage.language + "</p>";


            EtceteraAndroid.showEmailComposer("helpdesk@studio.example", "Z Hunter Support", body, true);
        }
        else
        {
            Debug.Log("no tienes email configurado");

            EtceteraAndroid.showAlert(LoadLanguage.gettext("no tienes email configurado"), LoadLanguage.gettext("Send us a email to support@peltara.com with this subject") + ":   Z Hunter Support", "OK");
        }
    }

}
