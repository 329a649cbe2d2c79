// The game's weapon table (Resources/weapons.txt, one row per weapon id) and the current weapon's parameters.
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public static class Weapon
{
	public static bool weapons_loaded = false;
	public static int id_arma_selected = -1;
	public static int id_arma_primaria = 0;
	public static int id_arma_secundaria = 1;
	public static int weapons_lines_total;
	public static int armas_primarias_total;

	public static List<int> id_arma, is_primary, orden_listado_arma, price, ismoneyorgold;
	public static List<string> arma_name, arma_prefab_name, weapon_description, region_asociada;
	public static List<float> damageShoot, damageShoot_max, zoom_min, zoom_max;
	public static List<Vector2> stability_amplitude, stability_amplitude_max;
	public static List<int> bullets_max, bullets_max_max;
	public static List<float> time_infrared_min, time_infrared_max;
	public static List<int> tipo_recarga;
	public static List<float> time_next_recarga, time_next_fire, criticalhit_rate;
	public static List<int> automatic, has_mirilla_zoom;
	public static List<float> pulso, forceShoot;
	public static List<int> upgrade_times_1, upgrade_times_2, upgrade_times_3, upgrade_times_4;
	public static List<int> upgrade_gold_1, upgrade_gold_2, upgrade_gold_3, upgrade_gold_4;
	static List<int> cost_power, cost_stability, cost_zoom, cost_capacity;

	public static int selected_status_upgrade_power, selected_status_upgrade_stability, selected_status_upgrade_zoom, selected_status_upgrade_capacity;
	public static float selected_actual_power, selected_actual_stability, selected_actual_zoom;
	public static int selected_actual_capacity, selected_actual_automatic;
	public static float shop_actual_power, shop_actual_stability, shop_actual_zoom;
	public static int shop_actual_capacity;

	// Columns: is_primary (1 primary, 0 secondary, 2 consumable); shop order; name; prefab name; description key;
	// price; currency (0 money, 1 gold, 2 none); region label ("0" none); power base;max; zoom base;max;
	// stability x;y base; x;y max; capacity base;max; infrared s min;max; reload type; reload s; fire s;
	// critical rate; automatic; scope; sway pulse; force; upgrade s L1-L4; upgrade gold L1-L4;
	// upgrade coin cost per level for power, stability, zoom, capacity.
	public static void Load_armas()
	{
		id_arma = new List<int>(); is_primary = new List<int>(); orden_listado_arma = new List<int>(); price = new List<int>(); ismoneyorgold = new List<int>();
		arma_name = new List<string>(); arma_prefab_name = new List<string>(); weapon_description = new List<string>(); region_asociada = new List<string>();
		damageShoot = new List<float>(); damageShoot_max = new List<float>(); zoom_min = new List<float>(); zoom_max = new List<float>();
		stability_amplitude = new List<Vector2>(); stability_amplitude_max = new List<Vector2>();
		bullets_max = new List<int>(); bullets_max_max = new List<int>();
		time_infrared_min = new List<float>(); time_infrared_max = new List<float>();
		tipo_recarga = new List<int>(); time_next_recarga = new List<float>(); time_next_fire = new List<float>(); criticalhit_rate = new List<float>();
		automatic = new List<int>(); has_mirilla_zoom = new List<int>(); pulso = new List<float>(); forceShoot = new List<float>();
		upgrade_times_1 = new List<int>(); upgrade_times_2 = new List<int>(); upgrade_times_3 = new List<int>(); upgrade_times_4 = new List<int>();
		upgrade_gold_1 = new List<int>(); upgrade_gold_2 = new List<int>(); upgrade_gold_3 = new List<int>(); upgrade_gold_4 = new List<int>();
		cost_power = new List<int>(); cost_stability = new List<int>(); cost_zoom = new List<int>(); cost_capacity = new List<int>();
		armas_primarias_total = 0;

		TextAsset asset = (TextAsset)Resources.Load("weapons", typeof(TextAsset));
		foreach (string line in asset.text.Split('\n'))
		{
			if (line.Trim().Length == 0) continue;
			string[] t = line.Trim().Split(';');
			id_arma.Add(id_arma.Count);
			is_primary.Add(I(t[0])); orden_listado_arma.Add(I(t[1]));
			arma_name.Add(t[2]); arma_prefab_name.Add(t[3]); weapon_description.Add(t[4]);
			price.Add(I(t[5])); ismoneyorgold.Add(I(t[6])); region_asociada.Add(t[7]);
			damageShoot.Add(F(t[8])); damageShoot_max.Add(F(t[9]));
			zoom_min.Add(F(t[10])); zoom_max.Add(F(t[11]));
			stability_amplitude.Add(new Vector2(F(t[12]), F(t[13]))); stability_amplitude_max.Add(new Vector2(F(t[14]), F(t[15])));
			bullets_max.Add(I(t[16])); bullets_max_max.Add(I(t[17]));
			time_infrared_min.Add(F(t[18])); time_infrared_max.Add(F(t[19]));
			tipo_recarga.Add(I(t[20])); time_next_recarga.Add(F(t[21])); time_next_fire.Add(F(t[22])); criticalhit_rate.Add(F(t[23]));
			automatic.Add(I(t[24])); has_mirilla_zoom.Add(I(t[25])); pulso.Add(F(t[26])); forceShoot.Add(F(t[27]));
			upgrade_times_1.Add(I(t[28])); upgrade_times_2.Add(I(t[29])); upgrade_times_3.Add(I(t[30])); upgrade_times_4.Add(I(t[31]));
			upgrade_gold_1.Add(I(t[32])); upgrade_gold_2.Add(I(t[33])); upgrade_gold_3.Add(I(t[34])); upgrade_gold_4.Add(I(t[35]));
			cost_power.Add(I(t[36])); cost_stability.Add(I(t[37])); cost_zoom.Add(I(t[38])); cost_capacity.Add(I(t[39]));
			if (I(t[0]) == 1) armas_primarias_total++;
		}
		weapons_lines_total = id_arma.Count;
		weapons_loaded = true;
	}

	static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// A stat goes from its base value at level 0 to its max value at level num_max_status.
	static float power(int id, int lv) { return Mathf.Lerp(damageShoot[id], damageShoot_max[id], (float)lv / DeadHunter.num_max_status); }
	static float stability(int id, int lv) { return Mathf.Lerp(stability_amplitude[id].x, stability_amplitude_max[id].x, (float)lv / DeadHunter.num_max_status); }
	static float zoom(int id, int lv) { return Mathf.Lerp(zoom_min[id], zoom_max[id], (float)lv / DeadHunter.num_max_status); }
	static int capacity(int id, int lv) { return Mathf.RoundToInt(Mathf.Lerp(bullets_max[id], bullets_max_max[id], (float)lv / DeadHunter.num_max_status)); }
	static int status(int id, string stat) { return SaveLoadData.loadInt("status_weapon_" + id + "_" + stat, 0); }

	public static void update_parameters_selected()
	{
		int id = id_arma_selected;
		selected_status_upgrade_power = status(id, "power");
		selected_status_upgrade_stability = status(id, "stability");
		selected_status_upgrade_zoom = status(id, "zoom");
		selected_status_upgrade_capacity = status(id, "capacity");
		set_selected(id, selected_status_upgrade_power, selected_status_upgrade_stability, selected_status_upgrade_zoom, selected_status_upgrade_capacity);
	}

	// The weapon a mission lends, at the levels the mission gives it; it becomes the selected weapon for the mission.
	public static void update_parameters_arma_cedida()
	{
		id_arma_selected = LoadMission.temporal_arma_cedida_id;
		set_selected(id_arma_selected, LoadMission.temporal_level_power_arma_cedida, LoadMission.temporal_level_stability_arma_cedida,
			LoadMission.temporal_level_zoom_arma_cedida, LoadMission.temporal_level_capacity_arma_cedida);
	}

	static void set_selected(int id, int p, int s, int z, int c)
	{
		selected_actual_power = power(id, p);
		selected_actual_stability = stability(id, s);
		selected_actual_zoom = zoom(id, z);
		selected_actual_capacity = capacity(id, c);
		selected_actual_automatic = automatic[id];
	}

	public static void update_parameters_shop(int id)
	{
		set_shop(id, status(id, "power"), status(id, "stability"), status(id, "zoom"), status(id, "capacity"));
	}

	public static void update_parameters_shop_for_offerts(int id, int level)
	{
		set_shop(id, level, level, level, level);
	}

	static void set_shop(int id, int p, int s, int z, int c)
	{
		shop_actual_power = power(id, p);
		shop_actual_stability = stability(id, s);
		shop_actual_zoom = zoom(id, z);
		shop_actual_capacity = capacity(id, c);
	}

	// Coin cost of the selected weapon's next level of a stat: the row's cost times the level reached.
	public static int mejora_power_selected(int st) { return cost_power[id_arma_selected] * (st + 1); }
	public static int mejora_stability_selected(int st) { return cost_stability[id_arma_selected] * (st + 1); }
	public static int mejora_zoom_selected(int st) { return cost_zoom[id_arma_selected] * (st + 1); }
	public static int mejora_capacity_selected(int st) { return cost_capacity[id_arma_selected] * (st + 1); }

	// Recommended values are in the table's units: power and capacity at least, sway and field of view at most; 0 asks nothing.
	static bool meets_power(int id, int lv) { return power(id, lv) >= LoadMission.mission_recomended_power; }
	static bool meets_stability(int id, int lv) { return LoadMission.mission_recomended_stability == 0 || stability(id, lv) <= LoadMission.mission_recomended_stability; }
	static bool meets_zoom(int id, int lv) { return LoadMission.mission_recomended_zoom == 0 || zoom(id, lv) <= LoadMission.mission_recomended_zoom; }
	static bool meets_capacity(int id, int lv) { return capacity(id, lv) >= LoadMission.mission_recomended_capacity; }

	// Lowest level of the selected weapon that meets the mission's recommendation (the max level when none does).
	static int needed(System.Func<int, int, bool> meets)
	{
		int lv = 0;
		while (lv < DeadHunter.num_max_status && !meets(id_arma_selected, lv)) lv++;
		return lv;
	}
	public static int status_power_needed() { return needed(meets_power); }
	public static int status_stability_needed() { return needed(meets_stability); }
	public static int status_zoom_needed() { return needed(meets_zoom); }
	public static int status_capacidad_needed() { return needed(meets_capacity); }

	// First primary in shop order whose max level meets every requirement (0 = none); a requirement of 0 asks nothing.
	public static int idweapon_minimum_requeriments(float p, float s, int c, float z)
	{
		int m = DeadHunter.num_max_status;
		for (int pos = 0; pos < armas_primarias_total; pos++)
		{
			for (int id = 1; id < weapons_lines_total; id++)
			{
				if (is_primary[id] != 1 || orden_listado_arma[id] != pos) continue;
				if (power(id, m) >= p && (s == 0 || stability(id, m) <= s) && capacity(id, m) >= c && (z == 0 || zoom(id, m) <= z))
					return id;
			}
		}
		return 0;
	}
}
