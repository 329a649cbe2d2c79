// The game's exit notice: kept across scenes, it holds the dogs friends sent and tells of them when the game closes.
using UnityEngine;
using System.Collections.Generic;

public class AppExit : MonoBehaviour
{
	public List<string> namesfromdogs = new List<string>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnApplicationQuit()
	{
		foreach (string line in namesfromdogs) Debug.Log(line);
	}
}
