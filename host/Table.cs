// The scene and prefab table: in place of the game's Unity scene and prefab files, what each scene
// that the code loads and each prefab that it instantiates holds (only what the code finds, gets or
// sends to). Scene builders make their objects inactive, add the scripts, then Done() gives every
// null engine-object field what the scene would give it and wakes the objects, as a scene load does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Table
{
	public const string BootScene = "intro";

	static readonly List<GameObject> roots = new List<GameObject>();
	static readonly List<Component> built = new List<Component>();
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int>();

	public static void Register()
	{
		Engine.Scenes[BootScene] = Intro;
		foreach (string s in new[] { "main", "missions", "tienda", "improveweapon", "ServerMaps", "room", "room2", "room3", "room4", "room5" })
			Engine.Scenes[s] = Empty;
		Engine.Scenes["alfabeto"] = Alfabeto;
		RegisterMissions();
		RegisterMenus();
		RegisterStore();
		RegisterShop();
		RegisterSocial();
		RegisterLevels();
		RegisterResult();
		RegisterModes();
		RegisterExtras();
	}

	static partial void RegisterMissions();
	static partial void RegisterMenus();
	static partial void RegisterStore();
	static partial void RegisterShop();
	static partial void RegisterSocial();
	static partial void RegisterLevels();
	static partial void RegisterResult();
	static partial void RegisterModes();
	static partial void RegisterExtras();
	// What other areas add to a mission scene (room..room5) before it wakes (called by its builder).
	static partial void ModesInMission(GameObject root);
	static partial void ExtrasInMission(GameObject root);
	// What other areas add to the menu scene `main` before it wakes (called by its builder).
	static partial void SocialInMain(GameObject root);
	static partial void ShopInMain(GameObject root);

	static void Empty()
	{
	}

	/// <summary>The developers' font tool: opened with `load alfabeto`, it writes alfabeto.txt.</summary>
	static void Alfabeto()
	{
		Add<CreateAlfabeto2TXT>(Obj("CreateAlfabeto2TXT"));
		Done();
	}

	static void Intro()
	{
		GameObject go = Obj("IntroControl");
		Add<IntroControl>(go);
		Done();
	}

	/// <summary>A new scene object, inactive until Done().</summary>
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		else {
			go.SetActive(false);
			roots.Add(go);
		}
		return go;
	}

	/// <summary>Adds a script; "field=n" names the length of an array field, "field=-1" leaves a field empty (a prefab's link to a scene object).</summary>
	public static T Add<T>(GameObject go, params string[] arrays) where T : Component
	{
		T c = go.AddComponent<T>();
		built.Add(c);
		foreach (string a in arrays) {
			string[] kv = a.Split('=');
			lengths[typeof(T).Name + "." + kv[0]] = int.Parse(kv[1]);
		}
		return c;
	}

	/// <summary>Fills the null fields of the scripts added since the last Done(), then wakes the objects.</summary>
	public static void Done()
	{
		foreach (Component c in built.ToArray()) Wire(c);
		built.Clear();
		List<GameObject> rs = new List<GameObject>(roots);
		roots.Clear();
		foreach (GameObject r in rs) r.SetActive(true);
	}

	static void Wire(Component c)
	{
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && !o)) continue;
				if (lengths.TryGetValue(t.Name + "." + f.Name, out int skip) && skip < 0) continue;
				if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType())) {
					int n;
					lengths.TryGetValue(t.Name + "." + f.Name, out n);
					Array arr = Array.CreateInstance(f.FieldType.GetElementType(), n);
					for (int i = 0; i < n; i++) arr.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, c), i);
					f.SetValue(c, arr);
				} else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) {
					f.SetValue(c, Make(f.FieldType, f.Name, c));
				}
			}
		}
	}

	/// <summary>What the scene gives a field: a game script of that type already there, else a new blank object named after the field.</summary>
	static UnityEngine.Object Make(Type type, string name, Component owner)
	{
		bool shared = typeof(MonoBehaviour).IsAssignableFrom(type) && type.Namespace == null && !type.Name.StartsWith("tk2d") && type.Name != "iTween";
		if (shared) {
			UnityEngine.Object found = FindAny(type);
			if (found) return found;
		}
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
			GameObject go = new GameObject(name);
			go.transform.parent = owner.transform;
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transform;
			Component k = go.AddComponent(type);
			if (typeof(MonoBehaviour).IsAssignableFrom(type)) Wire(k);
			return k;
		}
		if (type.IsAbstract) return null;
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
		asset.name = name;
		return asset;
	}

	static UnityEngine.Object FindAny(Type type)
	{
		foreach (Component c in built) if (type.IsInstanceOfType(c)) return c;
		return UnityEngine.Object.FindObjectOfType(type);
	}

	/// <summary>The object a host command names: an object's name, else a script's type name.</summary>
	public static GameObject Target(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (mb.GetType().Name == name) return mb.gameObject;
		return null;
	}
}
