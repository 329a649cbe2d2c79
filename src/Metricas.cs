// The game's analytics: Flurry events as log lines, and the player's statistics kept in files under persistentDataPath.
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public static class Metricas
{
	public static bool estadisticas_fileloaded = false;
	/// <summary>
	/// Named counters held in memory; they reach estadisticas.txt only through
	/// estadisticas_save_to_file.
	/// </summary>
	static Dictionary<string, int> estadisticas = new Dictionary<string, int>();

	// the mission being played
	public static int played_region;
	public static int played_type_mission;
	public static int played_mission_number;
	public static int played_mission_completada;
	public static int played_monedas_ganadas;
	public static float played_tiempo_inicial;
	public static float played_tiempo_final;
	public static float played_tiempousado;
	public static int played_arma_primaria_usada;
	public static int played_arma_secundaria_usada;
	public static float played_potencia_arma_primaria;
	public static float played_potencia_recomendada;
	public static int played_estabilidad_arma_primaria;
	public static float played_estabilidad_recomendada;
	public static float played_zoom_arma_primaria;
	public static float played_zoom_recomendada;
	public static int played_capacidad_arma_primaria;
	public static int played_capacidad_recomendada;
	public static int played_balas_primarias_gastadas;
	public static int played_balas_secundarias_gastadas;
	public static int played_disparos_alcanzados_primaria;
	public static int played_disparos_alcanzados_secundaria;
	public static int played_zombies_matados_primaria;
	public static int played_zombies_matados_secundaria;
	public static int played_headshots_primaria;
	public static int played_headshots_secundaria;
	public static int played_bulletshollows_consumidos;
	public static int played_spankys_consumidos;
	public static int played_radar_consumidos;
	public static int played_dogs_consumidos;

	static string path(string name)
	{
		// CreateDirectory returns quietly when the folder exists, so every path lookup guarantees
		// the folder before a file is read or written.
		Directory.CreateDirectory(Application.persistentDataPath);
		return Application.persistentDataPath + "/" + name;
	}

	static void flurry(string evento, string parametros)
	{
		// The event only goes to the Unity log, as the event name followed by its space-joined
		// parameters.
		Debug.Log("Flurry " + evento + " " + parametros);
	}

	static void add_line(string line)
	{
		// Appends one line each call; nothing here shortens or rewrites metricas.txt.
		File.AppendAllText(path("metricas.txt"), line + "\n");
	}

	// estadisticas.txt: one "key;value" a line
	public static void estadisticas_load_from_file()
	{
		// The table is replaced, so counters incremented before loading are discarded.
		estadisticas = new Dictionary<string, int>();
		string file = path("estadisticas.txt");
		if (File.Exists(file))
		{
			foreach (string line in File.ReadAllLines(file))
			{
				string[] tokens = line.Split(';');
				// Lines that do not split into exactly two fields are skipped; a value that is not
				// an integer makes int.Parse throw; a repeated key keeps its last value.
				if (tokens.Length == 2) estadisticas[tokens[0]] = int.Parse(tokens[1]);
			}
		}
		estadisticas_fileloaded = true;
	}

	public static void estadisticas_save_to_file()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, int> kv in estadisticas) lines.Add(kv.Key + ";" + kv.Value);
		// The whole file is overwritten with the table in memory, so saving before
		// estadisticas_load_from_file replaces the file with only the counters added this session.
		File.WriteAllLines(path("estadisticas.txt"), lines.ToArray());
	}

	public static void estadisticas_saveIntIncremental(string key, int v)
	{
		int actual;
		// A missing key leaves actual at 0, so the first call stores v: "kills" +3 gives 3, then
		// +2 gives 5.
		estadisticas.TryGetValue(key, out actual);
		estadisticas[key] = actual + v;
	}

	public static string formatMission(int region, int type, int number)
	{
		// Region 2, type 3, number 7 gives "2_3_7".
		return region + "_" + type + "_" + number;
	}

	// A mission starts: it is recorded and its counters start at 0.
	public static void sendInitialMissionToFlurry()
	{
		// The mission's identity is copied at the start, so the end event and the file line name
		// this mission even if LoadMission moves on.
		played_region = LoadMission.mission_map;
		played_type_mission = LoadMission.mission_type;
		played_mission_number = LoadMission.number_mission;
		// Only the start time is taken here; add_datos_to_file writes played_tiempousado as it
		// stands.
		played_tiempo_inicial = Time.time;
		played_mission_completada = 0;
		played_monedas_ganadas = 0;
		// Only the per-mission counters are zeroed; the weapon ids and weapon stats keep whatever
		// was last assigned to them.
		played_balas_primarias_gastadas = played_balas_secundarias_gastadas = 0;
		played_disparos_alcanzados_primaria = played_disparos_alcanzados_secundaria = 0;
		played_zombies_matados_primaria = played_zombies_matados_secundaria = 0;
		played_headshots_primaria = played_headshots_secundaria = 0;
		played_bulletshollows_consumidos = played_spankys_consumidos = played_radar_consumidos = played_dogs_consumidos = 0;
		flurry("MisionIniciada", formatMission(played_region, played_type_mission, played_mission_number) + " arma:" + played_arma_primaria_usada + "/" + played_arma_secundaria_usada);
	}

	public static void sendMissionToFlurry()
	{
		// Reports the fields as they stand, so played_mission_completada and
		// played_monedas_ganadas must be set before this call.
		flurry("MisionFinalizada", formatMission(played_region, played_type_mission, played_mission_number) + " resultado:" + played_mission_completada + " monedas:" + played_monedas_ganadas);
	}

	// metricas.txt: one line per mission played, weapon bought or upgrade
	public static void add_datos_to_file()
	{
		// Fields: mision; region_type_number; completed; coins; time; kills primary and secondary;
		// headshots primary and secondary; bullets primary and secondary. InvariantCulture keeps
		// the decimal point, so 12.5 is written "12.5" and not "12,5" under a comma locale.
		add_line("mision;" + formatMission(played_region, played_type_mission, played_mission_number) + ";" + played_mission_completada + ";" + played_monedas_ganadas + ";" + played_tiempousado.ToString(CultureInfo.InvariantCulture)
			+ ";" + played_zombies_matados_primaria + ";" + played_zombies_matados_secundaria + ";" + played_headshots_primaria + ";" + played_headshots_secundaria
			+ ";" + played_balas_primarias_gastadas + ";" + played_balas_secundarias_gastadas);
	}

	public static void add_compra_arma_to_file(string arma, int precio)
	{
		add_line("compra;" + arma + ";" + precio);
	}

	public static void add_mejora_to_file(string arma, string mejora, int nivel, int coste)
	{
		add_line("mejora;" + arma + ";" + mejora + ";" + nivel + ";" + coste);
	}

	/// <summary>
	/// Each wrapper sends a fixed event name with its arguments joined by spaces.
	/// </summary>
	public static void flurry_start_session() { flurry("Sesion", string.Empty); }
	public static void flurry_logScene(string escena) { flurry("Escena", escena); }
	public static void flurry_logRegionCompletada(string region) { flurry("RegionCompletada", region); }
	public static void flurry_logDownloadLevelEditor(string code) { flurry("DescargaNivelEditor", code); }
	public static void flurry_logCompraIAP(string sku, string pantalla) { flurry("CompraIAP", sku + " " + pantalla); }
	public static void flurry_logCompraArma(string arma, int primaria) { flurry("CompraArma", arma + " " + primaria); }
	public static void flurry_logMejoraArma(string arma, string mejora, string nivel) { flurry("MejoraArma", arma + " " + mejora + " " + nivel); }
	public static void flurry_logMejoraArmaNow(string arma, string mejora, string nivel, string oro) { flurry("MejoraArmaNow", arma + " " + mejora + " " + nivel + " " + oro); }
	public static void flurry_logOfertaOneTime(string arma, string porcentaje, string accion, string iap) { flurry("OfertaOneTime", arma + " " + porcentaje + " " + accion + " " + iap); }
}
