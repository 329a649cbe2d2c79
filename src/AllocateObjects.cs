// The game's pool of menu weapon models: kept across scenes so the menu reuses the models it made, hidden out of the menu.
using UnityEngine;
using System.Collections.Generic;

public class AllocateObjects : MonoBehaviour
{
	public List<string> allocate_weapons_name = new List<string>();
	public List<GameObject> allocate_weapons = new List<GameObject>();

	void Awake()
	{
		if (FindObjectsOfType<AllocateObjects>().Length > 1) { DestroyImmediate(this); return; }
		DontDestroyOnLoad(gameObject);
	}

	public void addobject(GameObject model, string prefab_path)
	{
		model.transform.parent = transform;
		allocate_weapons_name.Add(prefab_path);
		allocate_weapons.Add(model);
	}

	void OnLevelWasLoaded(int level)
	{
		foreach (GameObject model in allocate_weapons) model.SetActive(false);
	}
}
