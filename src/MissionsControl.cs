using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The missions scene: the maps found and unlocked, the chosen map's unlocked missions of each type,
/// and playing the one tapped if it is the type's next (a heart spent, the scene loaded through the loading overlay).
/// </summary>
public class MissionsControl : MonoBehaviour {
	public tk2dTextMesh maps_text;
	public tk2dTextMesh missions_text;

	void Start() {
		// A won mission whose file names a next map opens that map (the result screen only logs it).
		if (LoadMission.last_mission_completado_played == 1 && LoadMission.unblock_next_map != 0) {
			SaveLoadData.saveInt("region_unlocked_" + LoadMission.unblock_next_map, 1);
			SaveLoadData.saveInt("new_region_unblocked", LoadMission.unblock_next_map);
		}
		LoadMission.check_available_regions();
		LoadMission.load_regions_names();
		string s = "";
		foreach (int r in LoadMission.available_regions)
			s += r + " " + LoadMission.maps_titles[r - 1] + (desbloqueado(r) ? "" : " LOCKED") + "\n";
		maps_text.text = s.Trim();
		maps_text.Commit();
		select_map(Mathf.Max(1, LoadMission.last_map_played) + "");
	}

	bool desbloqueado(int r) {
		return r == 1 || SaveLoadData.loadInt("region_unlocked_" + r, 0) == 1;
	}

	// the type's progress: the one mission of the type to play, those before it are won
	int ultima(int tipo) {
		return new int[] { LoadMission.last_mission_1_unblocked, LoadMission.last_mission_2_unblocked, LoadMission.last_mission_3_unblocked, LoadMission.last_mission_4_unblocked }[tipo - 1];
	}

	// the missions of each type up to its progress (type 3 with its kind)
	List<int> desbloqueadas(int tipo) {
		List<int> ids = new List<int>[] { LoadMission.ids_type_mission_1, LoadMission.ids_type_mission_2, LoadMission.ids_type_mission_3, LoadMission.ids_type_mission_4 }[tipo - 1];
		return ids.FindAll(id => id <= ultima(tipo));
	}

	void select_map(string mapa) {
		int m = int.Parse(mapa);
		if (!LoadMission.available_regions.Contains(m) || !desbloqueado(m)) return;
		LoadMission.busca_misiones_existentes(m);
		string s = LoadMission.maps_titles[m - 1];
		for (int t = 1; t <= 4; t++) {
			s += "\n" + t + ":";
			foreach (int id in desbloqueadas(t))
				s += " " + id + (t == 3 ? "/" + LoadMission.tipo3_mision_secundaria(m, t, id) : "") + (id < ultima(t) ? " WON" : "");
		}
		missions_text.text = s;
		missions_text.Commit();
	}

	// "type number" of the chosen map
	void play(string mision) {
		string[] a = mision.Split(' ');
		int tipo = int.Parse(a[0]), numero = int.Parse(a[1]);
		if (tipo < 1 || tipo > 4 || numero != ultima(tipo) || !desbloqueadas(tipo).Contains(numero)) return;
		HeartsControl hearts = FindObjectOfType<HeartsControl>();
		if (hearts.presstoplay) return;
		if (hearts.actual_hearts <= 0) {
			hearts.show_more_energy();
			return;
		}
		hearts.presstoplay = true;
		hearts.delete_heart();
		LoadMission.last_type_mission_selected = tipo;
		LoadMission.last_mission_number_selected = numero;
		LoadMission.last_map_played = LoadMission.mission_map;
		LoadMission.last_type_mission_played = tipo;
		LoadMission.last_number_mission_played = numero;
		LoadMission.carga_mision(string.Empty, LoadMission.mission_map, tipo, numero);
		ui_loading_scene loader = FindObjectOfType<ui_loading_scene>();
		if (!loader) loader = (Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject).GetComponent<ui_loading_scene>();
		loader.LoadScene(LoadMission.scenename);
	}

	void back() {
		Application.LoadLevel("main");
	}
}
