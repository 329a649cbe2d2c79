/*
 * Shows the reward from the gift id in DeadHunter.PUSH_GIFT and applies its effects at Start. Coin
 * and gold amounts are only stored in fields, and close() adds them later through the moneycontrol
 * and goldcontrol objects. The double-coins and firestorm rewards set an end time ten minutes
 * ahead, save it in PlayerPrefs and start counterdown, which redraws the remaining time each
 * second until it reaches zero. The free-weapon rewards set flags that make close() load another
 * scene.
 */
using UnityEngine;
using System;

public class AppoxeeRewardUI : MonoBehaviour {

	public GameObject premio_type1;
	public GameObject premio_type2;
	public GameObject premio_type3;
	public GameObject premio_type4;

	public GameObject gold_icon;
	public GameObject money_icon;

	public tk2dTextMesh premio_type1_text;
	public tk2dTextMesh premio_type2_counter_text;
	public tk2dTextMesh premio_type4_counter_text;

	/// <summary>
	/// End time of a timed reward, in the units ConvertTime.convert_seconds returns; counterdown
	/// treats the gap to now as seconds.
	/// </summary>
	private int installappoxee_date;

	/// <summary>
	/// Pending rewards that close() grants; a value of 0 or false means nothing of that kind is
	/// given.
	/// </summary>
	private int dineropremio = 0;
	private int goldpremio = 0;
	private bool m16free = false;
	private bool firestormfree = false;

	// Use this for initialization
	void Start () {
		Debug.Log("OPEN APPOXEE REWARD");
		// A gift id matching no case changes no panel and grants nothing, but the push state below
		// is still cleared.
		switch (DeadHunter.PUSH_GIFT){

			case "doublecoins":
				this.premio_type1.SetActive(false);
				this.premio_type2.SetActive(true);

				// Now plus ten minutes, converted, so counterdown starts from about 600 seconds.
				int tiempodoublecoins = (int)ConvertTime.convert_seconds(System.DateTime.Now.AddMinutes(10));

				PlayerPrefs.SetInt("appoxeedouble_datefin", tiempodoublecoins);
				DeadHunter.multiplier_coins = 2;

				this.installappoxee_date = tiempodoublecoins;
				// A delay of 0 draws the counter at once, then it repeats every second.
				InvokeRepeating("counterdown", 0, 1);
				
			break;

			case "1000coins":
				this.premio_type1.SetActive(true);
				this.premio_type2.SetActive(false);

				this.dineropremio = 1000;

				this.gold_icon.SetActive(false);
				this.money_icon.SetActive(true);
				this.premio_type1_text.text = "1000";
				this.premio_type1_text.Commit();

			break;

			case "2000coins":
				this.premio_type1.SetActive(true);
				this.premio_type2.SetActive(false);

				this.dineropremio = 2000;

				this.gold_icon.SetActive(false);
				this.money_icon.SetActive(true);
				this.premio_type1_text.text = "2000";
				this.premio_type1_text.Commit();

			break;

			case "5000coins":
				this.premio_type1.SetActive(true);
				this.premio_type2.SetActive(false);

				this.dineropremio = 5000;

				this.gold_icon.SetActive(false);
				this.money_icon.SetActive(true);
				this.premio_type1_text.text = "5000";
				this.premio_type1_text.Commit();

			break;

			case "10gold":
				this.premio_type1.SetActive(true);
				this.premio_type2.SetActive(false);

				this.goldpremio = 10;

				this.gold_icon.SetActive(true);
				this.money_icon.SetActive(false);
				this.premio_type1_text.text = "10";
				this.premio_type1_text.Commit();
			break;

			case "m16free":
				this.premio_type1.SetActive(true);
				this.premio_type2.SetActive(false);

				this.premio_type3.SetActive(true);
				this.premio_type4.SetActive(false);
				
				// Makes weapon 2 both unlocked and the secondary weapon, in saved data and in the
				// static Weapon field.
				SaveLoadData.saveInt("id_arma_secundaria", 2, false);
				SaveLoadData.saveInt("weapon_2_unlocked", 1, false);
				Weapon.id_arma_secundaria = 2;
				this.m16free = true;
				break;

			case "firestorm10min":

				this.premio_type1.SetActive(false);
				this.premio_type2.SetActive(false);

				this.premio_type3.SetActive(false);
				this.premio_type4.SetActive(true);

				int tiempofirestorm = (int)ConvertTime.convert_seconds(System.DateTime.Now.AddMinutes(10));

				PlayerPrefs.SetInt("appoxeefirestorm_datefin", tiempofirestorm);

				this.installappoxee_date = tiempofirestorm;

				// The current primary weapon id is kept under "lastweaponprimaria" before weapon
				// 24 overwrites both the primary and the selected id.
				int _backup_primaid = SaveLoadData.loadInt("id_arma_primaria", 0);
				SaveLoadData.saveInt("lastweaponprimaria", _backup_primaid, false);
				SaveLoadData.saveInt("id_arma_primaria", 24, false);
				SaveLoadData.saveInt("id_arma_selected", 24, false);

				// The four current stats of weapon 24 are copied to "pre_" keys before they are
				// overwritten with 4.
				int prewapo = SaveLoadData.loadInt("status_weapon_24_power", 0);
				int prewast = SaveLoadData.loadInt("status_weapon_24_stability", 0);
				int prewacap = SaveLoadData.loadInt("status_weapon_24_capacity", 0);
				int prewazoo = SaveLoadData.loadInt("status_weapon_24_zoom", 0);

				SaveLoadData.saveInt("pre_status_weapon_24_power", prewapo, false);
				SaveLoadData.saveInt("pre_status_weapon_24_stability", prewast, false);
				SaveLoadData.saveInt("pre_status_weapon_24_capacity", prewacap, false);
				SaveLoadData.saveInt("pre_status_weapon_24_zoom", prewazoo, false);

				SaveLoadData.saveInt("status_weapon_24_power", 4, true);
				SaveLoadData.saveInt("status_weapon_24_stability", 4, true);
				SaveLoadData.saveInt("status_weapon_24_capacity", 4, true);
				SaveLoadData.saveInt("status_weapon_24_zoom", 4, true);

				this.firestormfree = true;
				InvokeRepeating("counterdown", 0, 1);

				break;
		}
		// Clearing the gift means that running Start again later finds no case and grants nothing
		// more.
		DeadHunter.PUSH_active = false;
		DeadHunter.PUSH_GIFT = string.Empty;
	}

	private void counterdown(){

		// Seconds from now to the stored end time; it turns negative once the time has passed.
		int timeleft = this.installappoxee_date - (int)ConvertTime.convert_seconds(System.DateTime.Now);
		// At the end the counter stops at 0:00:00.
		if (timeleft <= 0){
			timeleft = 0;
			CancelInvoke("counterdown");
		}

		// For 3725 seconds: 3725 / 3600 = 1 hour, 125 / 60 = 2 minutes, 125 % 60 = 5 seconds,
		// shown as "1:02:05".
		int hours_left = timeleft / 3600;
		int minuts_left = ( timeleft % 3600 ) / 60;
		int seconds_left = ( timeleft % 3600 ) % 60;
		
		// Seconds and minutes are padded to two digits, but hours are not.
		string  secondsleft = (seconds_left > 9) ? ""+seconds_left : "0" + seconds_left;
		// timeleft is at least 0 here, so minutes are never negative and this keeps them
		// unchanged.
		minuts_left = (minuts_left > 0) ? minuts_left : 0;
		string  minutsleft = (minuts_left > 9) ? ""+minuts_left : "0" + minuts_left;

		// Double coins turns on the type 2 panel; firestorm turns it off, so the type 4 text is
		// used instead.
		if (this.premio_type2.activeSelf){
			this.premio_type2_counter_text.text = hours_left + ":" + minutsleft + ":" + secondsleft;
			this.premio_type2_counter_text.Commit();
		}
		else {
			this.premio_type4_counter_text.text = hours_left + ":" + minutsleft + ":" + secondsleft;
			this.premio_type4_counter_text.Commit();
		}
	}

	void Update () {
	
	}

	/// <summary>
	/// If no moneycontrol or goldcontrol object is found, that amount is not added.
	/// </summary>
	void close(){

		if (dineropremio > 0){
			moneycontrol _money = (moneycontrol)FindObjectOfType(typeof(moneycontrol));
			if (_money){
				_money.sumacoins(this.dineropremio, true);
			}
		}

		if (goldpremio > 0){
			goldcontrol _gold = (goldcontrol)FindObjectOfType(typeof(goldcontrol));
			if (_gold){
				_gold.sumacoins(this.goldpremio, true);
			}

		}

		// Only one gift case runs in Start, so at most one of these two scene loads happens.
		if (this.m16free){
			DeadHunter.is_ui_window_opened = false;
			DeadHunter.shop_show_id_weapon = 2;
			Application.LoadLevel("tienda");
		}
		if (this.firestormfree){
			Application.LoadLevel("main");
		}
		this.gameObject.SetActive(false);
	
	}
}
