// Stand-in for the Unity engine: Time, Application, Screen, Debug, settings, Resources, TextAsset, AssetBundle, AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Unknown = 42 }
	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeSinceLevelLoad;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static int targetFrameRate = -1;
		/// <summary>
		/// Always reports Android, whatever machine runs it, unlike Unity, which reports the real
		/// player platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The device's language setting: the machine's LANG (es, fr, it, de, else English).
		public static SystemLanguage systemLanguage = Language(Environment.GetEnvironmentVariable("LANG") ?? "");
		static SystemLanguage Language(string lang)
		{
			switch (lang.Length < 2 ? "" : lang.Substring(0, 2)) {
			case "es": return SystemLanguage.Spanish;
			case "fr": return SystemLanguage.French;
			case "it": return SystemLanguage.Italian;
			case "de": return SystemLanguage.German;
			}
			return SystemLanguage.English;
		}
		public static string persistentDataPath
		{
			get
			{
				string p = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "save");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string dataPath { get { return Path.GetFullPath(Path.Combine(Engine.ResourcesRoot, "..")); } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation { level = name }; Engine.loads.Add(op); return op; }
		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		int frames;
		public bool isDone;
		public float progress;
		public bool allowSceneActivation = true;
		internal void Step()
		{
			if (frames < 3) { frames++; progress = Math.Min(0.9f, frames * 0.3f); return; }
			if (!allowSceneActivation) return;
			Engine.loads.Remove(this);
			Engine.pendingLevel = level;
			progress = 1; isDone = true;
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public static class QualitySettings
	{
		public static BlendWeights blendWeights = BlendWeights.FourBones;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed strings, unlike Unity, which reports the real device.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceUniqueIdentifier { get { return "00000000-stand-in"; } }
	}

	public static class Debug
	{
		public static void Log(object m) { Engine.Print(m == null ? "Null" : m.ToString()); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogWarning(object m) { Engine.Print("Warning: " + m); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogError(object m)
		{
			Engine.Errors.Add(m == null ? "Null" : m.ToString());
			Engine.Print("Error: " + m);
		}
		public static void LogError(object m, Object context) { LogError(m); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public TextAsset() { }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			o = Make(path, type);
			if (o != null) cache[key] = o;
			return o;
		}
		static Object Make(string path, Type type)
		{
			bool any = type == typeof(Object) || type == typeof(GameObject);
			Func<GameObject> builder;
			if (any && Engine.Prefabs.TryGetValue(path, out builder)) return Template(builder, path);
			if (any || type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".txt", ".bytes", ".csv", ".xml", ".json" })
				{
					string f = Path.Combine(Engine.ResourcesRoot, path + ext);
					if (File.Exists(f)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(f));
				}
				if (!any) return null;
				// A missing path yields a new empty GameObject named after the path, unlike Unity,
				// whose Resources.Load returns null when no asset exists.
				return Template(null, path);
			}
			if (typeof(Component).IsAssignableFrom(type)) return null;
			// Any other type yields a fresh instance named after the path even when no such asset
			// exists. Unity returns null instead.
			Object a = (Object)Activator.CreateInstance(type, true);
			a.name = Path.GetFileName(path);
			return a;
		}
		static GameObject Template(Func<GameObject> builder, string path)
		{
			Engine.building++;
			try { return builder != null ? builder() : new GameObject(Path.GetFileName(path)); }
			finally { Engine.building--; }
		}
	}

	public class AssetBundle : Object
	{
		internal Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		// Bundles are plain zip archives of text files.
		internal static AssetBundle FromBytes(byte[] b)
		{
			AssetBundle a = new AssetBundle();
			try
			{
				using (var z = new System.IO.Compression.ZipArchive(new MemoryStream(b)))
					foreach (var e in z.Entries)
					{
						if (e.Name == "") continue;
						MemoryStream m = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(m);
						a.files[Path.GetFileNameWithoutExtension(e.Name)] = m.ToArray();
					}
			}
			catch (InvalidDataException) { return null; }
			return a;
		}
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) : null; }
		public Object Load(string name) { return Load(name, typeof(TextAsset)); }
		public Object Load(string name, Type type)
		{
			byte[] d;
			if (type != typeof(TextAsset) && type != typeof(Object)) return null;
			return files.TryGetValue(Path.GetFileName(name), out d) ? new TextAsset(Path.GetFileName(name), d) : null;
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
