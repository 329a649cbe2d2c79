/*
 * Holds the current mission and the player's unlock progress in public static fields that other
 * code reads directly; the component's Start and Update do nothing. busca_misiones_existentes
 * finds which mission numbers exist for each of four mission types in a region. carga_mision
 * parses one semicolon-separated mission file into the mission fields, and unlock_next_mission
 * uses mission_type, mission_map and unblock_next_type from that parse to advance and save
 * progress through SaveLoadData. So the scan must run before unlocking, because
 * unlock_next_mission reads the id lists and last_mission_N_unblocked values the scan fills. Files
 * come from an asset bundle, from Resources, or from .txt files under SaveMissions.filepath,
 * chosen by DeadHunter flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml.Serialization;

public class LoadMission : MonoBehaviour
{
	//general
	public static	List<string> maps_titles;
	/// <summary>
	/// Region numbers from 0 to 9 whose mission 1 of type 1 exists, in ascending order; rebuilt by
	/// check_available_regions.
	/// </summary>
	public static   List<int> available_regions;
	/// <summary>
	/// Mission numbers from 0 to 60 that exist for type 1 in mission_map, ascending because the
	/// scan adds them in loop order; lists 2 to 4 hold the same for the other types.
	/// </summary>
	static	public 	List<int> ids_type_mission_1;
	static	public 	List<int> ids_type_mission_2;
	static	public 	List<int> ids_type_mission_3;
	static	public 	List<int> ids_type_mission_4;
	static	public 	int 		last_map_played;
	static	public 	int 		last_type_mission_played;
	static	public 	int 		last_number_mission_played;
	static	public   int         last_mission_completado_played;
	static	public 	int 		last_type_mission_selected;
	static	public 	int 		last_mission_number_selected;
	/// <summary>
	/// Holds a mission number, not a list position; unlock_next_mission finds its position in
	/// ids_type_mission_1 to pick the next one.
	/// </summary>
	static	public 	int 		last_mission_1_unblocked;
	static	public 	int 		last_mission_2_unblocked;
	static	public 	int 		last_mission_3_unblocked;
	static	public 	int 		last_mission_4_unblocked;
	static  public   string      internalfilename;
	static 	public string localuserid;
	/// <summary>
	/// Set to the scanned region by busca_misiones_existentes, and by carga_mision first to its
	/// region argument, then to token 1 of the file's first line.
	/// </summary>
	static 	public int 		mission_map;
	/// <summary>
	/// Parsed from the same token as mission_map.
	/// </summary>
	static 	public int 		mission_id;
	/// <summary>
	/// Selects the branch (1 to 4) taken by unlock_next_mission; carga_mision resets it to 0 before
	/// parsing.
	/// </summary>
	static 	public int 		mission_type;
	static 	public int 		number_mission;
	static 	public string 	mission_daytext;
	static 	public string 	mission_description;
	static 	public int 		mission_reward;
	/// <summary>
	/// Starts as token 9 of the first line; carga_mision adds 100 in extreme mode and a day and lap
	/// bonus for type 3 missions.
	/// </summary>
	static 	public float 	mission_recomended_power;
	static 	public float 	mission_recomended_stability;
	static 	public float 	mission_recomended_zoom;
	static 	public int	 	mission_recomended_capacity;
	static 	public float 	mission_recomended_infrared;
	static 	public int		mission_recomended_obligatorio;
	static 	public int		mission_recomended_weapon;
	static 	public int		mission_zombies_objetive;
	/// <summary>
	/// Body id of the last person in the file whose body id is above 20, taken before any
	/// extreme-mode remapping.
	/// </summary>
	static 	public int      mission_id_superzombie;
	static 	public int		human_died_permitted;
	/// <summary>
	/// 0 means no extra unlock; 2, 3 and 4 open mission 1 of that type; 99 and 999 switch on the
	/// two extreme modes.
	/// </summary>
	static 	public int		unblock_next_type;
	static 	public int		unblock_next_map;
	static 	public string	scenename;
	static 	public string	weather;
	/// <summary>
	/// Holds at most one id per type 2 mission: the first token 17 value of 20 or more found on its
	/// person lines.
	/// </summary>
	static 	public List<int>		special_zombies_ID;
	/// <summary>
	/// This list and the person lists below it run in parallel, with one entry per person line
	/// (file line index 3 and up), so index i in each list describes the same person.
	/// </summary>
	static 	public List<int>		person_initial_position;
	static 	public List<int>		person_objetive_position;
	static 	public List<int>		waypoint_intermedio_1;
	static 	public List<int>		waypoint_intermedio_2;
	static 	public List<int>		waypoint_intermedio_3;
	static 	public List<float>		person_initial_rotation;
	static 	public List<int>		person_type_human;
	static 	public List<int>		person_initial_animation_id;
	static 	public List<int>		person_cuerpo;
	static 	public List<int>		is_objetive;
	/// <summary>
	/// May be raised for extreme mode right after each person is read.
	/// </summary>
	static 	public List<float>		initial_speed;
	static 	public List<float> 	start_to_up;
	static 	public List<float> 	start_to_walk;
	static 	public List<float>		waittimes0;
	static 	public List<float>		waittimes1;
	static 	public List<float>		waittimes2;
	static 	public string actual_map_title = string.Empty;
	static 	public string localfilename = string.Empty;
	/// <summary>
	/// Token 1 of the file's third line.
	/// </summary>
	static public float initialposXoffset = 0f;
	static public	Vector3 initialrotation = new Vector3(0f,0f,0f);
	static public 	int SpawnPlayerID = 0;

	/// <summary>
	/// Token 13 of the second line when present; helicopterTime is token 15, parsed with TryParse
	/// so bad text gives 0.
	/// </summary>
	static public 	int helicopter = 0;
	static public 	int helicopterTime = 0;
	static public 	int CarPathId = 0;
	//
	static public float aumento_rank = 0f;
	/// <summary>
	/// These weapon values and armamento_especifico are set only when the third line has more than
	/// 9 tokens.
	/// </summary>
	static public  int temporal_arma_cedida_id = 0;
	static public  int temporal_level_power_arma_cedida = 0;
	static public  int temporal_level_capacity_arma_cedida = 0;
	static public  int temporal_level_stability_arma_cedida = 0;
	static public  int temporal_level_zoom_arma_cedida = 0;
	static public  bool armamento_especifico = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Moves the unlock for the current mission_type one step along its ordered id list and saves
	/// it. For example, with ids_type_mission_1 = [1,2,5] and last_mission_1_unblocked = 2, IndexOf
	/// gives 1, the next position is 2, and 5 is saved. If the last unlocked number is not in the
	/// list, IndexOf gives -1, so the first id is used.
	/// </summary>
	public static void unlock_next_mission()
	{
		switch(mission_type)
		{
		case 1: // diario
			int weightIdDiario1 = ids_type_mission_1.IndexOf(last_mission_1_unblocked);
			int newweightIdDiario1 = weightIdDiario1 + 1;
			// Past the end of the list, type 1 stores DeadHunter.nivel_id_completado, or wraps
			// back to the first id in either extreme mode.
			if(newweightIdDiario1 >= ids_type_mission_1.Count)
			{
				newweightIdDiario1 = DeadHunter.nivel_id_completado;
				if(DeadHunter.MODE_EXTREME || DeadHunter.MODE_EXTREMEv2){newweightIdDiario1 = ids_type_mission_1[0];}
			}
			else
			{
				newweightIdDiario1 = ids_type_mission_1[newweightIdDiario1];
			}

			// Saves the per-map unlocked number, the per-map selected type, and a map-independent
			// last unlocked number.
			SaveLoadData.saveInt("last_diary_day_unblocked_"+mission_map,newweightIdDiario1);
			SaveLoadData.saveInt("last_type_mission_selected"+mission_map,1);
			SaveLoadData.saveInt("last_mission_number_unblocked",newweightIdDiario1);

			break;
		case 2: // zombie
			int weightIdDiario2 = ids_type_mission_2.IndexOf(last_mission_2_unblocked);
			int newweightIdDiario2 = weightIdDiario2 + 1;
			// Type 2 has no extreme-mode wrap; past the end it always stores
			// DeadHunter.nivel_id_completado.
			if(newweightIdDiario2 >= ids_type_mission_2.Count)
			{
				newweightIdDiario2 = DeadHunter.nivel_id_completado;
			}
			else
			{
				newweightIdDiario2 = ids_type_mission_2[newweightIdDiario2];
			}

			SaveLoadData.saveInt("last_zombie_day_unblocked_"+mission_map,newweightIdDiario2);
			SaveLoadData.saveInt("last_type_mission_selected"+mission_map,2);
			SaveLoadData.saveInt("last_mission_number_unblocked",newweightIdDiario2);
			break;
		case 3: // special 
			int weightIdDiario3 = ids_type_mission_3.IndexOf(last_mission_3_unblocked);
			int newweightIdDiario3 = weightIdDiario3 + 1;
			// Type 3 wraps to its first mission and adds one to the per-map "vueltas" lap counter,
			// which carga_mision adds as 30 points of recommended power per lap.
			if(newweightIdDiario3 >= ids_type_mission_3.Count)
			{
				newweightIdDiario3 = ids_type_mission_3[0];
				int vueltas = PlayerPrefs.GetInt("vueltas"+mission_map,0);
				PlayerPrefs.SetInt("vueltas"+mission_map,(vueltas+1));
			}
			else
			{
				newweightIdDiario3 = ids_type_mission_3[newweightIdDiario3];
			}
			
			SaveLoadData.saveInt("last_special_day_unblocked_"+mission_map,newweightIdDiario3);
			SaveLoadData.saveInt("last_type_mission_selected"+mission_map,3);
			SaveLoadData.saveInt("last_mission_number_unblocked",newweightIdDiario3);
			break;
		case 4: // daily
			int weightIdDiario4 = ids_type_mission_4.IndexOf(last_mission_4_unblocked);
			int newweightIdDiario4 = weightIdDiario4 + 1;
			// Type 4 wraps to its first mission without counting laps.
			if(newweightIdDiario4 >= ids_type_mission_4.Count)
			{
				newweightIdDiario4 = ids_type_mission_4[0];
			}
			else
			{
				newweightIdDiario4 = ids_type_mission_4[newweightIdDiario4];
			}

			SaveLoadData.saveInt("last_daily_day_unblocked_"+mission_map,newweightIdDiario4);
			SaveLoadData.saveInt("last_type_mission_selected"+mission_map,4);
			SaveLoadData.saveInt("last_mission_number_unblocked",newweightIdDiario4);
			break;
		}

		// These checks run after the switch, so they can overwrite the day key of the target type
		// with 1 even when the switch just wrote it. For example, mission_type 2 with
		// unblock_next_type 2 ends with last_zombie_day_unblocked set to 1.
		if(unblock_next_type == 2)
		{
			//desbloquea un escenario concreto
			SaveLoadData.saveInt("last_zombie_day_unblocked_"+mission_map,1);
		}
		if(unblock_next_type == 3)
		{
			
			//desbloquea un escenario concreto
			SaveLoadData.saveInt("last_special_day_unblocked_"+mission_map,1);
		}
		
		if(unblock_next_type == 4)
		{
			
			//desbloquea un escenario concreto
			SaveLoadData.saveInt("last_daily_day_unblocked_"+mission_map,1);
			// Marks the daily missions of this map as playable and stores the current time,
			// converted to seconds by ConvertTime.convert_seconds.
			SaveLoadData.saveInt("couldplay_daily_"+mission_map,1);
			SaveLoadData.saveInt("last_daily_"+mission_map,(int)ConvertTime.convert_seconds(System.DateTime.Now));
		}
		if(unblock_next_type == 99) // desbloqueo mode extreme
		{
			// activar_mode_extreme calls this method again for each region with unblock_next_type
			// set to 1. It also leaves mission_type at 1 whenever DeadHunter.numero_regiones is at
			// least 1.
			activar_mode_extreme(false);
			// Reset after the nested calls so the code below treats this as no type unlock;
			// mission_unblocked then comes from mission_type.
			unblock_next_type = 0;
			DeadHunter.show_MODE_EXTREME = true;
		}
		if(unblock_next_type == 999) // desbloqueo mode extremev2
		{
			activar_mode_extreme(true);
			unblock_next_type = 0;
			DeadHunter.show_MODE_EXTREME = true;
		}
		
		// After this and the next check, the saved type is mission_type when nothing extra was
		// unlocked, and 1 whenever unblock_next_type is not 0.
		int mission_unblocked = (unblock_next_type != 0)?unblock_next_type:mission_type;
		  
		SaveLoadData.saveInt("last_type_mission_unblocked",mission_unblocked);
		if(unblock_next_type != 0)
		{
			SaveLoadData.saveInt("last_type_mission_unblocked",1);
		}
		if(unblock_next_type != 0)
		{
			SaveLoadData.saveInt("new_type_unblocked",unblock_next_type);
		}
	}
	/// <summary>
	/// Does nothing if the asset is missing, so maps_titles keeps its earlier value, which may be
	/// null.
	/// </summary>
	public static void load_regions_names()
	{
		string filename     = "scenes/region_names";
		TextAsset asset     = (TextAsset) Resources.Load(filename,typeof(TextAsset));
		if(asset)
		{
			maps_titles = new List<string>();
			Stream stream       = new MemoryStream(asset.bytes);
			StreamReader reader = new StreamReader(stream);
			// The using block disposes this reader and its MemoryStream when reading ends.
			using (StreamReader streamReader = new StreamReader(stream))
			{								
				string text;								
				while ((text = streamReader.ReadLine()) != null)
				{
					
					maps_titles.Add(text);
				}
			}	
			reader.Close();
		}
	}
	/// <summary>
	/// A region counts as present when its mission 1 of type 1 exists. For selectedmap 3 this
	/// probes "scenes/3/1/mission_3_1_1" in Resources, or that path plus ".txt" under
	/// SaveMissions.filepath. The asset bundle is not checked here.
	/// </summary>
	public static bool existeregion(int selectedmap)
	{
		bool result = false;
		string myfile = "scenes/" + selectedmap +"/"+ 1 + "/mission_" + selectedmap +"_"+ 1 + "_"+1;
		if(DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
		{
			TextAsset asset     = (TextAsset) Resources.Load(myfile,typeof(TextAsset));
			if(asset)
			{
				result = true;
			}
		}else{
			string need_create_file = SaveMissions.filepath+myfile+".txt";
			result = File.Exists(need_create_file);
		}
		return result;
	}

	public static void check_available_regions()
	{
        available_regions = new List<int>();
		// Only regions 0 to 9 are probed, so a region numbered 10 or higher is never listed.
		for (int n=0;n<10;n++)
		{			
			if(existeregion(n))
			{
				available_regions.Add(n);
			}

		}
	}

	/// <summary>
	/// Region 0 and missing regions return early and leave the lists and mission_map as they were.
	/// Otherwise the method rebuilds all four id lists and special_zombies_ID from scratch.
	/// </summary>
	public static void busca_misiones_existentes(int selectedmap)
	{
		if(selectedmap== 0){return;}
		if(!existeregion(selectedmap))
		{
			return;
		}
		mission_map = selectedmap;

		ids_type_mission_1 = new List<int>();
		ids_type_mission_2 = new List<int>();
		ids_type_mission_3 = new List<int>();
		ids_type_mission_4 = new List<int>();
		special_zombies_ID = new List<int>();

		AssetBundle assetBundle = AssetBundleManager.getAssetBundle();
		//buscamos para una determinada id entre las 60 missiones posibles
		for (int i = 0;i<61;i++)  
		{

			//1. DIARIAS
			string myfile = "scenes/" + selectedmap +"/"+ 1 + "/mission_" + selectedmap +"_"+ 1 + "_"+i;

			if(DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
			{
				bool checkNormalResources = true;
				// The bundle copy is checked first. Resources is searched only when the bundle
				// lacks the mission, so each number is added at most once per type.
				if(assetBundle && DeadHunter.FirstLoadFromAssetBundle)
				{
					
					string asseturlstring = "mission_" + selectedmap +"_"+ 1 + "_"+i;
					TextAsset assetTextAsset =  (TextAsset)assetBundle.Load(asseturlstring,  typeof(TextAsset));
					if(assetTextAsset)
					{
						Debug.Log("encontrado Asset Bundle Mision:"+asseturlstring);
						ids_type_mission_1.Add(i);
						checkNormalResources = false;
					}
				}
				if(checkNormalResources)
				{
					TextAsset asset     = (TextAsset) Resources.Load(myfile,typeof(TextAsset));
					if(asset)
					{
						ids_type_mission_1.Add(i);
					}
				}
			}else{
				string need_create_file = SaveMissions.filepath+myfile+".txt";
				if(System.IO.File.Exists(need_create_file))
				{
					ids_type_mission_1.Add(i);
				}
			}

			//2. ZOMBIE
			string myfile2 = "scenes/" + selectedmap +"/"+ 2 + "/mission_" + selectedmap +"_"+ 2 + "_"+i;

			if(DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
			{
				bool checkNormalResources = true;
				TextAsset asset2     = new TextAsset();
				if(assetBundle && DeadHunter.FirstLoadFromAssetBundle)
				{				
					string asseturlstring = "mission_" + selectedmap +"_"+ 2 + "_"+i;
					asset2 =  (TextAsset)assetBundle.Load(asseturlstring,  typeof(TextAsset));
					if(asset2)
					{
						Debug.Log("encontrado Asset Bundle Mision:"+asseturlstring);
						ids_type_mission_2.Add(i);
						checkNormalResources = false;
					}
				}
				if(checkNormalResources)
				{
					asset2     = (TextAsset) Resources.Load(myfile2,typeof(TextAsset));
					if(asset2){ids_type_mission_2.Add(i);}
				}
				// Person lines start at file line index 3. A line with fewer than 18 tokens, or a
				// non-numeric token 17, throws, and this method has no catch.
				if(asset2) 
				{
					Stream stream = new MemoryStream(asset2.bytes);
					StreamReader reader = new StreamReader(stream);
					using (StreamReader streamReader = reader)
					{
						int n=0;								
						string text; 
						bool found_zombie = false;
						while ((text = streamReader.ReadLine()) != null)
						{
							
							if(n>=3)
							{
								
								string[] tokens = text.Split(";"[0]);
								int superzombie = int.Parse(tokens[17]); 
								if(superzombie >= 20 && !found_zombie)
								{
									special_zombies_ID.Add(superzombie);
									found_zombie = true;
									Debug.Log("special_zombie: "+superzombie);
								}
							}
							n++;
						}	
						streamReader.Close();
					}
					reader.Close();
				}
			}else{
				string need_create_file = SaveMissions.filepath+myfile2+".txt";
				if(System.IO.File.Exists(need_create_file))
				{
					ids_type_mission_2.Add(i);

					//COMPROBAMOS SI ES MISION ESPECIAL DE ZOMBIES
					StreamReader reader = new StreamReader(need_create_file);
					using (StreamReader streamReader = reader)
					{
						int n=0;								
						string text; 
						bool found_zombie = false;
						while ((text = streamReader.ReadLine()) != null)
						{
							
							if(n>=3)
							{
								
								string[] tokens = text.Split(";"[0]);
								int superzombie = int.Parse(tokens[17]); 
								if(superzombie >= 20 && !found_zombie)
								{
									special_zombies_ID.Add(superzombie);
									Debug.Log("special_zombie: "+superzombie);
									found_zombie = true;
								}
							}
							n++;
						}	
						streamReader.Close();
					}
					reader.Close();

				}
			}

			//3. special
			string myfile3 = "scenes/" + selectedmap +"/"+ 3 + "/mission_" + selectedmap +"_"+ 3 + "_"+i;
			// Types 3 and 4 are looked up only in Resources or on disk, never in the asset bundle.
			if(DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
			{
				TextAsset asset3     = (TextAsset) Resources.Load(myfile3,typeof(TextAsset));
				if(asset3){ids_type_mission_3.Add(i);}
			}else{
				string need_create_file = SaveMissions.filepath+myfile3+".txt";
				if(System.IO.File.Exists(need_create_file))
				{
					ids_type_mission_3.Add(i);
				}
			}

			//4. daily
			string myfile4 = "scenes/" + selectedmap +"/"+ 4 + "/mission_" + selectedmap +"_"+ 4 + "_"+i;
			if(DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
			{
				TextAsset asset4     = (TextAsset) Resources.Load(myfile4,typeof(TextAsset));
				if(asset4){ids_type_mission_4.Add(i);}
			}else{
				string need_create_file = SaveMissions.filepath+myfile4+".txt";
				if(System.IO.File.Exists(need_create_file))
				{
					ids_type_mission_4.Add(i);
				}
			}
		}


		// existeregion already confirmed that mission 1 of type 1 exists, so the type 1 list is
		// not empty here and its first id serves as the default.
		last_mission_1_unblocked = SaveLoadData.loadInt("last_diary_day_unblocked_"+selectedmap,ids_type_mission_1[0]);
		last_mission_2_unblocked = SaveLoadData.loadInt("last_zombie_day_unblocked_"+selectedmap,0);
		last_mission_3_unblocked = SaveLoadData.loadInt("last_special_day_unblocked_"+selectedmap,0);
		last_mission_4_unblocked = SaveLoadData.loadInt("last_daily_day_unblocked_"+selectedmap,0);
		// With no saved value, type 1 counts as the last selected type.
		last_type_mission_selected = SaveLoadData.loadInt("last_type_mission_selected"+selectedmap,1);

		
		Debug.Log("LOADMISSION new type unbloqueck"+last_type_mission_selected);
	}

	/// <summary>
	/// Sorts a mission into a kind from line index 1 of its file. The result is 1 when token 13
	/// (helicopter) is above 0, 2 when token 1 is above 2, 3 when it equals 1, and 0 otherwise. The
	/// 0 case includes a token 1 of 0 or 2 and a missing file. For example, token 1 = 3 and
	/// helicopter 0 gives 2. Only the bundle and Resources are searched, whatever
	/// MODE_LEVEL_LOADFROMRESOURCES says.
	/// </summary>
	public static int tipo3_mision_secundaria(int region,int typemission,int numberofmision)
	{
		int rank = 0;
		string myfile = "scenes/" + region +"/"+ typemission + "/mission_" + region +"_"+ typemission + "_"+numberofmision;
		Debug.Log("tipo3:"+myfile);
			
		//1. cache assetbundle
		AssetBundle assetBundle = AssetBundleManager.getAssetBundle();
		TextAsset _textAsset = new TextAsset();
		_textAsset = null;

		bool checkNormalResources = true;
		if(assetBundle && DeadHunter.FirstLoadFromAssetBundle)
		{	
			string asseturlstring = "mission_" + region +"_"+ typemission + "_"+numberofmision;
			TextAsset assetTextAsset =  (TextAsset)assetBundle.Load(asseturlstring,  typeof(TextAsset));
			if(assetTextAsset)
			{		
				Debug.Log("tipo3_mision_secundaria, CACHE ASSET BUNDLE:"+asseturlstring);
				_textAsset = assetTextAsset;
				checkNormalResources = false;
			}	
		}
		if(checkNormalResources)
		{
			_textAsset     = (TextAsset) Resources.Load(myfile,typeof(TextAsset));
		}

		if(_textAsset)
		{
			Stream stream = new MemoryStream(_textAsset.bytes);
			StreamReader reader = new StreamReader(stream);

			using (StreamReader streamReader = reader)
			{								
				int n=0;								
				string text;								
				while ((text = streamReader.ReadLine()) != null)
				{															
					string[] tokens = text.Split(";"[0]);
					switch(n)
					{
					case 1:
						// carga_mision stores this same token as mission_zombies_objetive.
						int persons = int.Parse(tokens[1]);
						Debug.Log("tipo3:zombies:"+persons);
						
						int showhelicopter = 0;
						if(tokens.Length > 12)
						{
							showhelicopter = int.Parse(tokens[13]);
						}
						Debug.Log("tipo3:showhelicopter:"+showhelicopter);
						if(showhelicopter > 0)
						{
							rank = 1;//mision helicopter
						}else if(persons > 2)
						{
							rank = 2;// mision capuera
						}else if(persons == 1) 
						{
							rank = 3;// especial zombie day
						}
						break;

					}
					n++;
				}		
			}
			reader.Close();
		}

		return rank;
	}

	/// <summary>
	/// Returns true only when field 30 of the text equals one of the five "room" names. The split
	/// is on ';' alone, so line breaks stay inside fields and the count of 30 runs across line
	/// boundaries. Any exception, such as one from null text, also gives false.
	/// </summary>
	public static bool checkmission(string texto)
	{
		try{
		if(texto.Length > 0)
		{
			string[] tokens = texto.Split(";"[0]);
			if(tokens.Length > 30)
			{
				if(tokens[30] == "room" || tokens[30] == "room2" || tokens[30] == "room3" || tokens[30] == "room4" || tokens[30] == "room5"){
					return true;
				}else{
					return false;
				}
					
			}else{
				return false;
			}
			
		}else{
			return false;
		}
		}catch(System.Exception)
		{
			return false;
		}
	}
	/// <summary>
	/// A non-empty manualfilename is opened as is, with no extension added, from
	/// SaveMissions.filepath under scenes/region/type. Otherwise a bundle copy is used only if
	/// checkmission accepts it, then Resources, or a .txt file when MODE_LEVEL_LOADFROMRESOURCES is
	/// off. Exceptions are logged and swallowed, so the fields keep whatever was parsed before the
	/// failure.
	/// </summary>
	public static void carga_mision(string manualfilename,int region,int typemission,int numberofmision)
	{
		try{
			Debug.Log("cargando mission:"+manualfilename+" : "+region+typemission+numberofmision);
			// A zero for any argument is treated as 1, so a call with (0,0,0) loads mission 1 of
			// type 1 in region 1.
			if(region == 0){region = 1;}
			if(typemission == 0){typemission = 1;}
			if(numberofmision == 0){numberofmision = 1;}
			StreamReader reader = null;
			if(manualfilename != string.Empty)
			{
				SaveMissions.checkpath();
				string myfile = SaveMissions.filepath + "scenes/" + region +"/"+ typemission + "/"+manualfilename;
				reader = new StreamReader(myfile);
			}else {
				string myfile = "scenes/" + region +"/"+ typemission + "/mission_" + region +"_"+ typemission + "_"+numberofmision;			
				if(DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
				{
					//1. cache assetbundle
					AssetBundle assetBundle = AssetBundleManager.getAssetBundle();
					TextAsset asset = new TextAsset();
					bool checkNormalResources = true;
					if(assetBundle && DeadHunter.FirstLoadFromAssetBundle)
					{	
						string asseturlstring = "mission_" + region +"_"+ typemission + "_"+numberofmision;
						TextAsset assetTextAsset =  (TextAsset)assetBundle.Load(asseturlstring,  typeof(TextAsset));
						if(assetTextAsset)
						{								
							bool textchecked = checkmission(assetTextAsset.text);
							Debug.LogWarning("carga_mision FROM CACHE, CHECKED:"+textchecked);
							if(textchecked)
							{
								Debug.Log("carga_mision, CACHE ASSET BUNDLE:"+asseturlstring);
								asset = assetTextAsset;
								checkNormalResources = false;
							}

						}	
					}

					//2. normal resources
					if(checkNormalResources)
					{
						asset = (TextAsset) Resources.Load(myfile,typeof(TextAsset));
						//CARGA MISION MULTIPLAYER
						if(DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE)
						{
							// A multiplayer game in which the player is a zombie replaces the
							// normal mission with one from scenes/beZombie, numbered within the
							// region only.
							myfile = "scenes/beZombie/" + region +"/mission_" + numberofmision;
							asset = (TextAsset) Resources.Load(myfile,typeof(TextAsset));
							Debug.LogWarning("cargandomultiplayer mission:"+myfile);
						}						
						bool textchecked = checkmission(asset.text);
					}
					// If no asset was found, asset is null here, and the exception goes to the
					// catch before any field is reset.
					Stream stream = new MemoryStream(asset.bytes);
					reader = new StreamReader(stream);
				}else{
					reader = new StreamReader(SaveMissions.filepath+myfile+".txt"); 
				}
			}

			// geting data from the TextFile
			number_mission = numberofmision; 
			//deja en blanco los datos de la mission en caso de no terminar la lectura EN ESTA
			mission_map = region;
			// These resets come after the source is opened. If opening fails, control reaches the
			// catch first and the previous mission's values remain.
			mission_id = 0;
			mission_type  = 0;
			mission_daytext = string.Empty;
			mission_description = string.Empty;
			mission_reward = 0;
			mission_recomended_power = 0f;
			mission_recomended_stability = 0f;
			mission_recomended_zoom = 0f;
			mission_recomended_capacity = 0;
			mission_zombies_objetive = 0;
			mission_recomended_infrared = 0f;
			human_died_permitted = 0;
			unblock_next_type = 0;
			unblock_next_map = 0;
			initialposXoffset = 0f;
			initialrotation = new Vector3(0f,0f,0f);
			SpawnPlayerID = 0;
			helicopter = 0;
			helicopterTime = 0;
			CarPathId = 0;
			aumento_rank = 0f;
			mission_recomended_obligatorio = 0;
			mission_id_superzombie = 0;
			

			person_initial_position = new List<int>();
			person_objetive_position = new List<int>();
			waypoint_intermedio_1 = new List<int>();
			waypoint_intermedio_2 = new List<int>();
			waypoint_intermedio_3 = new List<int>();
			person_initial_rotation = new List<float>();
			person_type_human = new List<int>();
			person_initial_animation_id = new List<int>();
			person_cuerpo = new List<int>();
			is_objetive = new List<int>();
			initial_speed = new List<float>();
			start_to_up = new List<float>();
			start_to_walk = new List<float>();
			waittimes0 = new List<float>();
			waittimes1 = new List<float>();
			waittimes2 = new List<float>();
			
			armamento_especifico = false;
			temporal_arma_cedida_id = 0;
			temporal_level_power_arma_cedida = 0;
			temporal_level_capacity_arma_cedida = 0;
			temporal_level_stability_arma_cedida = 0;
			temporal_level_zoom_arma_cedida = 0;

			// Becomes true at the first person line in extreme mode and stays true for the rest of
			// the file.
			bool modeExtreme = false;

			using (StreamReader streamReader = reader)
			{								
				int n=0;								
				string text;								
				while ((text = streamReader.ReadLine()) != null)
				{															
					string[] tokens = text.Split(";"[0]);
					switch(n)
					{
						case 0:
							mission_map = int.Parse(tokens[1]);
							mission_id = int.Parse(tokens[1]);
							mission_type  = int.Parse(tokens[3]);
							mission_daytext = tokens[4];
							mission_description = tokens[5];
							mission_reward = int.Parse(tokens[7]); 
						// Map 5 follows MODE_EXTREMEv2 and all other maps follow MODE_EXTREME. In
						// either case type 1 rewards are halved and rounded up, so 15 becomes 8,
						// except in local-test and editor modes.
						if(mission_map != 5)
						{
							if(DeadHunter.MODE_EXTREME)
							{
								if(mission_type == 1)
								{
									if(!DeadHunter.MODE_TEST_LOCALMISSION)
									{
										if(!DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
										{	
											mission_reward = Mathf.CeilToInt(mission_reward*0.5f);
										}
									}
								}
							}
						}else{
							if(DeadHunter.MODE_EXTREMEv2)
							{
								if(mission_type == 1)
								{
									if(!DeadHunter.MODE_TEST_LOCALMISSION)
									{
										if(!DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
										{	
											mission_reward = Mathf.CeilToInt(mission_reward*0.5f);
										}
									}
								}
							}
						}
						mission_recomended_power = float.Parse(tokens[9]);
						mission_recomended_stability = float.Parse(tokens[11]);
						mission_recomended_zoom = float.Parse(tokens[13]);
						mission_recomended_capacity = int.Parse(tokens[15]);
						mission_recomended_infrared = float.Parse(tokens[17]);
						aumento_rank = float.Parse(tokens[19])*DeadHunter.multiplicador_rank;
						mission_recomended_obligatorio = int.Parse(tokens[21]);
						break;
						case 1:
							mission_zombies_objetive = int.Parse(tokens[1]);
							human_died_permitted = int.Parse(tokens[3]);
							unblock_next_type = int.Parse(tokens[5]);
							unblock_next_map = int.Parse(tokens[7]);
							scenename = tokens[9]; 
							weather = tokens[11];
							// The helicopter fields are read only when the line has more than 12
							// tokens, and CarPathId only when it has more than 16.
							if(tokens.Length > 12)
							{
								helicopter = int.Parse(tokens[13]);
								Debug.Log("loadmision helicopter");
								if(tokens.Length > 14)
								{
									int.TryParse(tokens[15], out helicopterTime);
								}
							}
							if(tokens.Length > 16)
							{
								CarPathId = int.Parse(tokens[17]);
								if(CarPathId != 0)
								{
									Debug.Log("loadmision car in the scene");
								}
							}
							break;
						case 2:
							initialposXoffset = float.Parse(tokens[1]);
							initialrotation = new Vector3(float.Parse(tokens[3]),float.Parse(tokens[4]),float.Parse(tokens[5]));
							SpawnPlayerID = int.Parse(tokens[7]);
							if(tokens.Length > 9)
							{
								//cede armamento, especial para las misiones de nivel 5 que ceden primeros rifles
								armamento_especifico = true;
								temporal_arma_cedida_id = int.Parse(tokens[9]);
								temporal_level_power_arma_cedida = int.Parse(tokens[11]);
								temporal_level_capacity_arma_cedida = int.Parse(tokens[13]);
								temporal_level_stability_arma_cedida = int.Parse(tokens[15]);
								temporal_level_zoom_arma_cedida = int.Parse(tokens[17]);
							}
							break;

						// Every line from index 3 on describes one person and adds one entry to
						// each parallel list.
						default:
							person_initial_position.Add(int.Parse(tokens[1]));
							person_objetive_position.Add(int.Parse(tokens[3]));
							waypoint_intermedio_1.Add(int.Parse(tokens[5]));
							waypoint_intermedio_2.Add(int.Parse(tokens[6]));
							waypoint_intermedio_3.Add(int.Parse(tokens[7]));
							person_initial_rotation.Add(float.Parse(tokens[9]));
							person_type_human.Add(int.Parse(tokens[11]));
							is_objetive.Add(int.Parse(tokens[13]));
							person_initial_animation_id.Add(int.Parse(tokens[15]));
							int person_cuerpo_n = int.Parse(tokens[17]);
							person_cuerpo.Add(person_cuerpo_n);
							// A body id above 20 overwrites mission_id_superzombie, so the last
							// such person in the file wins.
							if(person_cuerpo_n > 20)
							{
								mission_id_superzombie = person_cuerpo_n;
								Debug.Log("superzombie:"+mission_id_superzombie);
							}

							initial_speed.Add(float.Parse(tokens[19]));
							start_to_up.Add(float.Parse(tokens[21]));
							start_to_walk.Add(float.Parse(tokens[23]));
							waittimes0.Add(float.Parse(tokens[25]));
							waittimes1.Add(float.Parse(tokens[26]));
							waittimes2.Add(float.Parse(tokens[27]));
							break;
						
					}

					// liftings
					if(person_type_human.Count > 0)
					{
						int personcount = person_type_human.Count - 1;
						if(mission_map != 5)
						{
							if(DeadHunter.MODE_EXTREME)
							{
								modeExtreme = true;
							}
						}else{
							if(DeadHunter.MODE_EXTREMEv2)
							{
								modeExtreme = true;
							}
						}
						if(modeExtreme)
						{	
							if(!DeadHunter.MODE_TEST_LOCALMISSION)
							{
								if(!DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
								{	
									if(initial_speed[personcount]>0)
									{
										// Positive speeds rise by 0.25 with a floor of 0.7; for
										// example, 0.3 becomes 0.7 and 1.0 becomes 1.25, while 0
										// stays 0 for people who do not move.
										initial_speed[personcount] = Mathf.Max(0.7f,(initial_speed[personcount] + 0.25f));
									}
								}
							}
						}
						if(modeExtreme)
						{	
							// In extreme mode, any person whose human type is not 0 and whose body
							// id is 9 or less gets a higher body id. Body 4 picks its new id by
							// the mission's weather.
							if(person_type_human[personcount] != 0)
							{
								if(!DeadHunter.MODE_TEST_LOCALMISSION)
								{
									if(!DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
									{	
										if(person_cuerpo[personcount] <= 9) // improve a minuscule percent the resistance of main zombiess
										{
											switch(person_cuerpo[personcount])
											{
												case 0: // zombie flaco
													person_cuerpo[personcount] = 21;
												break;
												case 1: // zombie sano
													person_cuerpo[personcount] = 22;
												break;
												case 2: // mujer flaca
													person_cuerpo[personcount] = 35;
												break;
												case 3: // mujer gorda
													person_cuerpo[personcount] = 34;
												break;
												case 4: // zombie ciber
													if(weather != "sunny"){person_cuerpo[personcount] = 36;}else{person_cuerpo[personcount] = 30;}
												break;
												case 5: // zombie boss 1
													person_cuerpo[personcount] = 26;
												break;
												case 6: // zombie boss 2
													person_cuerpo[personcount] = 29;
												break;
												case 7: // zombie boss 3
													person_cuerpo[personcount] = 28;
												break;
												case 8: // perro
													person_cuerpo[personcount] = 32;
												break;
												case 9: //zombie tiburon
													person_cuerpo[personcount] = 30;
												break;

											}
										}
									}
								}
							}
						}	
					}
					n++;
				}
				if(modeExtreme)
				{	
					if(!DeadHunter.MODE_TEST_LOCALMISSION)
					{
						if(!DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
						{	
							// The extreme-mode bonus is added once, after the whole file is read.
							mission_recomended_power = 100f + mission_recomended_power;
						}
					}
						
				}
				if(mission_type == 3)
				{
					// For type 3, power rises by half the day number plus 30 per lap. For example,
					// power 10, day text "4" and 2 laps give 10 + 2 + 60 = 72. Day text that is
					// not a number gives 0, because TryParse overwrites the starting 1.
					int vueltas = PlayerPrefs.GetInt("vueltas"+mission_map,0);
					int dayvalue = 1;
					int.TryParse(mission_daytext,out dayvalue);
					mission_recomended_power = mission_recomended_power + 0.5f*dayvalue + vueltas*30;
				}
			}
			reader.Close();
		}catch(System.Exception)
		{
			Debug.Log("error al cargar la mission");
		}
	}

	/// <summary>
	/// Saves and later restores mission_map, rescans region 1, and then, for each region, runs
	/// unlock_next_mission with type 1 and saves its daily day as 1. The type 1 list stays region
	/// 1's throughout, and last_mission_1_unblocked stays 0. So every region gets the same id: the
	/// first id if mission 0 is absent, otherwise the one after it.
	/// </summary>
	public static void activar_mode_extreme(bool ismodeextremev2)
	{
		int mapa_jugado = mission_map;
		SaveMissions.checkpath();

		check_available_regions();
		load_regions_names();
		busca_misiones_existentes(1);
		last_mission_1_unblocked = 0;

		//desbloquea adems todas las dailys
		for (int r=1;r<=DeadHunter.numero_regiones;r++){

			mission_map = r;
			mission_type = 1;
			// Setting this to 1 skips every special unlock branch in unlock_next_mission; the "new
			// type" markers it writes are cleared right after the loop.
			unblock_next_type = 1;
			unlock_next_mission();
			SaveLoadData.saveInt("last_daily_day_unblocked_"+r,1);
		}

		SaveLoadData.saveInt("new_type_unblocked",0);
		SaveLoadData.saveInt("new_region_unblocked",0);
		mission_map = mapa_jugado;
		
		//OBLIGAMOS A EJECUTAR EL PRIMER TUTORIAL
		DeadHunter.tutorial_status = 99;
		// Status 99 and the deleted saved key put the first tutorial back in play.
		SaveLoadData.deleteKey("tutorial_status");
		
		DeadHunter.MODE_EXTREME = true;
		// A saved value of 1 marks MODE_EXTREME; v2 then overwrites it with 2.
		SaveLoadData.saveInt("mode_extreme",1,true);
		if(ismodeextremev2)
		{
			DeadHunter.MODE_EXTREMEv2 = true;
			SaveLoadData.saveInt("mode_extreme",2,true);
		}
	}

	public static void activar_mapa4_updates()
	{
		// Runs only in MODE_EXTREME. It stores 1 when the saved value is 0 or missing and leaves
		// any other saved value unchanged.
		if(!DeadHunter.MODE_EXTREME){return;}
		
		//desbloqueamos regiones => solo en campaa
		int s = SaveLoadData.loadInt("region_unlocked_4",0);
		if(s == 0)
		{
			SaveLoadData.saveInt("region_unlocked_4",1,false);
		}
	}
}
