// The game's community level list in the ServerMaps scene: one row (localmission_info) per level in myLocalScenes.
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ServerMapsRequest : MonoBehaviour
{
	/// <summary>
	/// Every level in the folder, unfiltered; the rows show only the ones that match tagFiltered.
	/// </summary>
	public List<ServerMaps.mapainfo> local_mapainfos = new List<ServerMaps.mapainfo>();
	public int tagFiltered = -1;
	public localmission_info row_template;
	const float row_height = 0.5f;
	List<localmission_info> rows = new List<localmission_info>();

	void Start()
	{
		// The template stays hidden and serves only to clone rows.
		row_template.gameObject.SetActive(false);
		load_local_maps();
	}

	void load_local_maps()
	{
		string folder = Application.persistentDataPath + "/myLocalScenes/";
		// Creating the folder first keeps GetFiles from throwing when the folder does not exist
		// yet.
		Directory.CreateDirectory(folder);
		local_mapainfos = new List<ServerMaps.mapainfo>();
		foreach (string file in Directory.GetFiles(folder, "*.txt"))
		{
			// The file name without ".txt" is the level's code; get_local_mission_info opens the
			// file again by that code.
			local_mapainfos.Add(ServerMaps.get_local_mission_info(Path.GetFileNameWithoutExtension(file)));
		}
		show_rows();
	}

	void show_rows()
	{
		foreach (localmission_info row in rows) Destroy(row.gameObject);
		rows.Clear();
		foreach (ServerMaps.mapainfo map in local_mapainfos)
		{
			if (tagFiltered != -1 && map.tagtype != tagFiltered) continue;
			GameObject go = Instantiate(row_template.gameObject) as GameObject;
			go.name = map.path;
			go.transform.parent = row_template.transform.parent;
			// rows.Count counts only the rows shown, so filtered-out levels leave no gaps: the
			// third row sits 1.0 below the template.
			go.transform.localPosition = row_template.transform.localPosition + new Vector3(0, -row_height * rows.Count, 0);
			go.SetActive(true);
			localmission_info row = go.GetComponent<localmission_info>();
			row.myserverrequest = this;
			row.mymapainfo = map;
			// Selection is matched by path, because reloading creates new mapainfo objects.
			row.isselected = map.path == ServerMaps.local_map_selected.path;
			row.update_info();
			rows.Add(row);
		}
	}

	public void select_local_map(ServerMaps.mapainfo map)
	{
		ServerMaps.local_map_selected = map;
		foreach (localmission_info row in rows)
		{
			// Only other rows are deselected; the row that was tapped sets its own state.
			if (row.mymapainfo != map && row.isselected) { row.isselected = false; row.update_info(); }
		}
	}

	public void delete_local_mission(ServerMaps.mapainfo map)
	{
		File.Delete(ServerMaps.local_file(map.path));
		// The whole list is reread from disk, so the deleted level's row disappears.
		load_local_maps();
	}

	// A second press on the same tag clears the filter.
	public void filterByTag(int tag)
	{
		// Tag 2 and then tag 2 again gives -1, which shows every level.
		tagFiltered = tagFiltered == tag ? -1 : tag;
		show_rows();
	}
}
