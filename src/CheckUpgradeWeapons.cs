/*
 * Tracks weapon upgrades that are waiting on a timer, shows a live countdown for each, and applies
 * an upgrade once its time has passed or when it is forced. updateCheckings rebuilds six parallel
 * lists from saved keys, with one entry per weapon line and upgrade kind that has a nonzero
 * pending level, and then restarts a once-per-second counterdown. counterdown formats the
 * remaining time, writes it into the upgrade menu's labels for the selected weapon, and calls
 * upgrade_completed when time runs out while no popup is open. upgrade_completed saves the new
 * level, removes that entry from every list, deletes its pending keys and opens a popup, which
 * aceptar_mejora or cerrar later closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckUpgradeWeapons : MonoBehaviour {
    /// <summary>
    /// Looked up in Start and may be null when the scene has no upgrade menu, so counterdown and
    /// aceptar_mejora check it before use.
    /// </summary>
    MejoraArmaMenuControl mejorararma; 
    public tk2dTextMesh ui_line1_text;
    public tk2dTextMesh ui_line2_text;
    public tk2dTextMesh ui_line3_text;
    /// <summary>
    /// Seconds left for the last entry examined, written by both timeRemain and counterdown.
    /// </summary>
    public long diference_inseconds;
    /// <summary>
    /// Weapon of the last completed upgrade, used by aceptar_mejora to select that weapon before
    /// loading the upgrade scene.
    /// </summary>
    public int weapon_id_sms;

    /// <summary>
    /// These six lists are parallel: index i in each describes the same pending upgrade, so every
    /// add and remove must touch all of them at the same index.
    /// </summary>
    public List<int> weapon_id;
    public List<string> weapon_mejora;
    public List<string> weapon_mejora_texto;
    public List<int> weapon_future_status;
    /// <summary>
    /// Finish time, on the same seconds scale that ConvertTime.convert_seconds gives for the
    /// current time.
    /// </summary>
    public List <long> timestamp; 
    public List <string> formatted_counter_texto;

    public GameObject uibtn;
    public GameObject btn_close;
    public GameObject btn_show;
    public GameObject btn_ok;
    public GameObject icon_power;
    public GameObject icon_zoom;
    public GameObject icon_capacidad;
    public GameObject icon_estabilidad;
    public AudioSource sonido;
    /// <summary>
    /// True while the completion popup is shown; counterdown then neither completes further
    /// upgrades nor updates menu labels, so only one popup is open at a time.
    /// </summary>
    private bool ui_open;

    void Start () {
        mejorararma = GameObject.FindObjectOfType<MejoraArmaMenuControl>();
        uibtn.SetActive(false);
        updateCheckings();
    }


    public void updateCheckings () {
        weapon_id = new List<int>();
        weapon_mejora = new List<string>();
        weapon_mejora_texto = new List<string>();
        timestamp = new List<long>();
        weapon_future_status = new List<int>();
        formatted_counter_texto = new List<string>();

        // Each weapon line is checked for the four upgrade kinds, and the kind string becomes part
        // of the saved key names.
        for (int i = 0; i < Weapon.weapons_lines_total; i++) {
            for (int j = 0; j < 4; j++) {
                int nextstate;
                string improve = string.Empty;
                string improve_title = string.Empty;
                switch (j) {
                    case 0: improve = "power"; improve_title = LoadLanguage.gettext("POTENCIA"); break;
                    case 1: improve = "stability"; improve_title = LoadLanguage.gettext("ESTABILIDAD"); break;
                    case 2: improve = "capacity"; if(i!=5)improve_title = LoadLanguage.gettext("CAPACIDAD"); else improve_title = LoadLanguage.gettext("RANGO"); break;
                    case 3: improve = "zoom"; improve_title = LoadLanguage.gettext("ZOOM"); break;
                }

                // A stored future status of 0, or a missing key, means nothing is pending for this
                // weapon and kind.
                nextstate = SaveLoadData.loadInt("future_weapon_"+i+"_"+improve+"_futurestatus",0);
                if (nextstate != 0) {
                    weapon_id.Add(i);
                    weapon_mejora.Add(improve);
                    weapon_mejora_texto.Add(improve_title);
                    long tstamp = SaveLoadData.loadInt("future_weapon_"+i+"_"+improve+"_timestamp",0);
                    timestamp.Add(tstamp);
                    weapon_future_status.Add(nextstate);
                    // Empty slot that keeps this list the same length as the others until
                    // counterdown fills it in.
                    formatted_counter_texto.Add(string.Empty);
                }
            }
        }

        // Cancelling first stops repeated calls from stacking several timers; the countdown only
        // restarts when something is pending.
        CancelInvoke("counterdown");
        if (weapon_id.Count > 0) {
            InvokeRepeating("counterdown",0,1);
        }
    }


    /// <summary>
    /// Returns the seconds left for the matching pending upgrade, negative once it is overdue, or 0
    /// when no entry matches.
    /// </summary>
    public long timeRemain (int selected_weapon_id, string selected_weapon_mejora) {
        long toReturn = 0;

        if (weapon_id.Count > 0) {
            for (int i = 0; i < weapon_id.Count; i++) {
                if (weapon_id[i] == selected_weapon_id && weapon_mejora[i] == selected_weapon_mejora) {
                    long tstamp = ConvertTime.convert_seconds(System.DateTime.Now); 
                    diference_inseconds = timestamp[i] - tstamp;
                    toReturn = diference_inseconds;
                }
            }
        }

        return toReturn;
    }

    /// <summary>
    /// Completes the matching pending upgrade at once, whatever its timestamp.
    /// </summary>
    public void upgrade_now (int selected_weapon_id, string selected_weapon_mejora) {
        if (weapon_id.Count > 0) {
            for (int i = 0; i < weapon_id.Count; i++) {
                if (weapon_id[i] == selected_weapon_id && weapon_mejora[i] == selected_weapon_mejora) {
                    this.upgrade_completed(i, selected_weapon_id, selected_weapon_mejora);
                }
            }
        }
    }

    /// <summary>
    /// positionID indexes the parallel lists, while idweapon and mejora rebuild the save key names.
    /// </summary>
    private void upgrade_completed (int positionID, int idweapon, string mejora) {
        string lineid = "status_weapon_"+idweapon+"_"+mejora;
        // The pending level becomes the weapon's current status for this kind.
        SaveLoadData.saveInt(lineid, weapon_future_status[positionID], true);

        ui_line1_text.text = Weapon.arma_name[idweapon] + string.Empty;
        ui_line2_text.text = weapon_mejora_texto[positionID] + string.Empty;
        // The level shown is one above the stored value; for example, a stored 2 shows LEVEL 3.
        ui_line3_text.text = LoadLanguage.gettext("LEVEL")+" "+(weapon_future_status[positionID]+1);
        ui_line1_text.Commit();
        ui_line2_text.Commit();
        ui_line3_text.Commit();
        
        // The labels above are filled before these removals because they read from the same index.
        weapon_id.RemoveAt(positionID);
        weapon_mejora.RemoveAt(positionID);
        weapon_mejora_texto.RemoveAt(positionID);
        weapon_future_status.RemoveAt(positionID);
        timestamp.RemoveAt(positionID);
        formatted_counter_texto.RemoveAt(positionID);

        // With both keys gone, a later updateCheckings no longer lists this upgrade.
        SaveLoadData.deleteKey("future_weapon_"+idweapon+"_"+mejora+"_timestamp", false);
        SaveLoadData.deleteKey("future_weapon_"+idweapon+"_"+mejora+"_futurestatus", false);

        weapon_id_sms = idweapon;
        uibtn.SetActive(true);
        // All four icons are hidden, then only the one matching the upgrade kind is shown.
        icon_power.SetActive(false);
        icon_estabilidad.SetActive(false);
        icon_capacidad.SetActive(false);
        icon_zoom.SetActive(false);

        switch (mejora) {
            case "power": icon_power.SetActive(true); break;
            case "stability": icon_estabilidad.SetActive(true); break;
            case "capacity": icon_capacidad.SetActive(true); break;
            case "zoom": icon_zoom.SetActive(true); break;
        }


        // The main scene offers close and show buttons; any other scene gets a single OK button.
        if (Application.loadedLevelName == "main") {
            btn_close.SetActive(true);
            btn_show.SetActive(true);   
            btn_ok.SetActive(false);
        }else {
            btn_close.SetActive(false);
            btn_show.SetActive(false);
            btn_ok.SetActive(true);
        }

        DeadHunter.is_ui_window_opened = true;
        ui_open = true;
        if (DeadHunter.effects_volumen > 0) {
            sonido.volume = DeadHunter.effects_volumen;
            sonido.Play();
        }

        // Notification entries are keyed by weapon name plus kind string, and the matching one is
        // removed from all four notification lists at the same position.
        string nombrearma = Weapon.arma_name[idweapon];
        string idmensage = nombrearma+mejora;
        if (DeadHunter.notif_id.Contains(idmensage)) {
            int pos = DeadHunter.notif_id.IndexOf(idmensage);
            DeadHunter.notif_upgrade_weapon.RemoveAt(pos);
            DeadHunter.notif_upgrade_mejoraname.RemoveAt(pos);
            DeadHunter.notif_upgrade_mejoraarmaname.RemoveAt(pos);
            DeadHunter.notif_id.RemoveAt(pos);
        }

        if (DeadHunter.ALLOW_LOGGER) {
            ScreenCapture.logger_add_line("HA LLEGADO LA MEJORA "+mejora+" DEL ARMA "+Weapon.arma_name[idweapon]);
        }
    }


    /// <summary>
    /// Runs every second once updateCheckings has started it.
    /// </summary>
    void counterdown () {
        if (weapon_id.Count > 0) {
            for (int i = 0; i < weapon_id.Count; i++) {
                long currenttime = ConvertTime.convert_seconds(System.DateTime.Now); 
                diference_inseconds = timestamp[i] - currenttime;
                // Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 1:02:05;
                // 125 seconds gives 02:05, because the hour part is left out when it is zero.
                int horas = (int)(diference_inseconds/3600);
                int minutos = (int)((diference_inseconds%3600)/60);
                int segundos = (int)((diference_inseconds%3600)%60);
                string zerosec = (segundos > 9) ? (string.Empty+segundos) : ("0"+segundos);
                string zeromin = (minutos > 9) ? (string.Empty+minutos) : ("0"+minutos);
                minutos = (minutos > 0) ? minutos : 0;

                if (horas > 0)
                    formatted_counter_texto[i] = horas+":"+zeromin+":"+zerosec;
                else
                    formatted_counter_texto[i] = zeromin+":"+zerosec; 

                // An upgrade only completes while no popup is open; otherwise its entry stays and
                // is checked again on a later tick.
                if (diference_inseconds <= 0 && !ui_open) {
                    upgrade_completed(i, weapon_id[i], weapon_mejora[i]);
                }else {
                    // Only the labels for the weapon currently selected in the upgrade menu are
                    // updated.
                    if (!ui_open && mejorararma && weapon_id[i] == Weapon.id_arma_selected) {
                        switch (weapon_mejora[i]) {
                            case "power": mejorararma.txttime_power.text = formatted_counter_texto[i]; mejorararma.txttime_power.Commit(); break;
                            case "stability": mejorararma.txttime_stability.text = formatted_counter_texto[i]; mejorararma.txttime_stability.Commit(); break;
                            case "zoom": mejorararma.txttime_zoom.text = formatted_counter_texto[i]; mejorararma.txttime_zoom.Commit(); break;
                            case "capacity": mejorararma.txttime_capacity.text = formatted_counter_texto[i]; mejorararma.txttime_capacity.Commit(); break;
                        }
                    }
                }
            }
        }
    }


    void Update () {
    }

    /// <summary>
    /// Closes the popup; if the upgrade menu is present it is refreshed, otherwise the upgraded
    /// weapon is selected and the improveweapon scene is loaded.
    /// </summary>
    void aceptar_mejora () {
        DeadHunter.is_ui_window_opened = false;
        uibtn.SetActive(false);
        ui_open = false;
        if (mejorararma) {
            mejorararma.update_show_hide_buttons();
            mejorararma.updateWeaponTexts();
        }else {
            Weapon.id_arma_selected = weapon_id_sms;
            Application.LoadLevel("improveweapon");
        }
    }

    /// <summary>
    /// Closes the popup and refreshes the weapon texts of whichever menu the current scene uses.
    /// </summary>
    void cerrar () {
        DeadHunter.is_ui_window_opened = false;
        uibtn.SetActive(false);
        ui_open = false;
        if (Application.loadedLevelName == "main") {
            MenuControl refmenuontrol = GameObject.FindObjectOfType<MenuControl>();
            if (refmenuontrol) {
                refmenuontrol.updateWeaponTexts();
            }
        }else if (Application.loadedLevelName == "improveweapon") {
            MejoraArmaMenuControl refmejoraarmamenucontrol = GameObject.FindObjectOfType<MejoraArmaMenuControl>();
            refmejoraarmamenucontrol.update_show_hide_buttons();
            refmejoraarmamenucontrol.updateWeaponTexts();
        }
    }
}
