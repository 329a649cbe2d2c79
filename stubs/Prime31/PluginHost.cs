// Stand-in for the plug-ins' native side: one hidden object per plug-in that keeps its state and sends its callbacks on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginHost<T> : MonoBehaviour where T : PluginHost<T>, new()
{
	static T host;
	List<Action> queue = new List<Action>();

	public static T get {
		get {
			if (!host) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				host = go.AddComponent<T>();
			}
			return host;
		}
	}

	public static void later(Action callback)
	{
		get.queue.Add(callback);
	}

	public void Update()
	{
		List<Action> now = queue;
		queue = new List<Action>();
		foreach (Action callback in now) {
			try { callback(); }
			catch (Exception e) { Debug.LogError(e.ToString()); }
		}
	}
}
