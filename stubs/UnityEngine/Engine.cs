// Stand-in for the Unity engine: the frame driver (Engine) that runs objects, messages, invokes, coroutines, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Fixed frame length: deltaTime is always this times timeScale, where Unity measures the
		/// real time each frame took.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static Action<string> Print = Console.WriteLine;
		public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static List<string> Errors = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static int building;
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal class Inv { public MonoBehaviour mb; public string name; public float time, rate; }
		internal static List<Inv> invokes = new List<Inv>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Input for the next frame (cleared after it)
		public static void SetTouches(params Touch[] touches) { Input.next_touches = touches; }

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			try
			{
				Input.BeginFrame();
				Time.deltaTime = FrameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.timeSinceLevelLoad += Time.deltaTime;
				// Real time also moves by exactly one frame length per frame, where Unity reads
				// the system clock.
				Time.realtimeSinceStartup += FrameTime;
				Time.frameCount++;

				// Scripts get Start, Update and LateUpdate in the order of the objects list and of
				// each object's components; Unity leaves that order unspecified unless an
				// execution order is set.
				List<MonoBehaviour> live = new List<MonoBehaviour>();
				foreach (GameObject g in objects.ToArray())
					foreach (Component c in g.comps.ToArray())
						if (c is MonoBehaviour) live.Add((MonoBehaviour)c);
				foreach (MonoBehaviour m in live)
					if (Ready(m) && !m.started) { m.started = true; Call(m, "Start", null); }
				Each(live, "Update");
				RunInvokes();
				RunCoroutines(false);
				foreach (GameObject g in objects.ToArray())
					if (g.activeInHierarchy) foreach (Component c in g.comps.ToArray()) if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
				Each(live, "LateUpdate");
				foreach (AsyncOperation op in loads.ToArray()) op.Step();
				RunCoroutines(true);
				EndOfFrame();
			}
			finally { inFrame = false; }
		}

		static bool Ready(MonoBehaviour m) { return !m.destroyed && m.on_enabled && m.enabled && m.go.activeInHierarchy; }
		static void Each(List<MonoBehaviour> live, string msg)
		{
			foreach (MonoBehaviour m in live)
				if (m.started && Ready(m)) Call(m, msg, null);
		}

		internal static void EndOfFrame()
		{
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevelNow(l); }
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear(); Errors.Clear();
			Resources.cache.Clear();
			pendingLevel = null; building = 0; inFrame = false;
			Time.time = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			Input.Clear();
			Screen.width = 1024; Screen.height = 768;
			PlayerPrefs.data = null;
			Random.seed = 0;
		}

		static void Broadcast(string msg, object arg)
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.activeInHierarchy) Send(g, msg, arg);
		}

		// --- messages ---
		internal static MethodInfo FindMethod(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo r;
			if (methods.TryGetValue(key, out r)) return r;
			for (Type x = t; x != null && r == null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { r = m; if (m.GetParameters().Length == 0) break; }
			methods[key] = r;
			return r;
		}

		internal static bool Call(MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			object[] a = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				// A one-parameter method is still called when no argument is given, getting null
				// or the type's zero value; Unity's SendMessage reports an error when a required
				// argument is missing.
				a = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				object r = m.Invoke(target, a);
				// Any message whose method returns an enumerator runs as a coroutine, Update
				// included, whereas Unity reports a script error for an Update written as a
				// coroutine.
				if (r is IEnumerator && !target.destroyed) StartCoroutine(target, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			string st = string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains(" System.Reflection.")));
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + st);
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			bool got = false;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) got |= Call((MonoBehaviour)c, name, arg);
			return got;
		}

		// --- lifecycle ---
		internal static void Activate(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake", null);
				if (c.destroyed || !c.go.activeInHierarchy) return;
			}
			if (c.live_enabled && !c.on_enabled)
			{
				c.on_enabled = true;
				c.OnEngineEnable();
				if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnEnable", null);
			}
		}
		internal static void Deactivate(Component c)
		{
			if (!c.on_enabled) return;
			c.on_enabled = false;
			if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnDisable", null);
		}
		internal static void ActiveChanged(GameObject g, bool now)
		{
			if (g.template || g.destroyed) return;
			foreach (Component c in g.comps.ToArray())
			{
				if (!g.activeInHierarchy != !now) return;
				if (now) Activate(c);
				else { Deactivate(c); StopCoroutines(c); }
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, now);
		}
		static void StopCoroutines(Component c) { foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true; }

		internal static void QueueDestroy(Object o, float t)
		{
			if (ReferenceEquals(o, null)) return;
			destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				bool was = g.activeInHierarchy;
				g.self_active = false;
				if (was) ActiveChanged(g, false);
				Kill(g);
				if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				if (c is Transform) { DestroyNow(c.go); return; }
				Deactivate(c); StopCoroutines(c);
				if (c.awoken && c is MonoBehaviour) Call((MonoBehaviour)c, "OnDestroy", null);
				c.go.comps.Remove(c);
				invokes.RemoveAll(i => i.mb == c);
			}
			o.destroyed = true;
		}
		static void Kill(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c.awoken && c is MonoBehaviour) Call((MonoBehaviour)c, "OnDestroy", null);
				c.destroyed = true;
				invokes.RemoveAll(i => i.mb == c);
				StopCoroutines(c);
			}
			g.destroyed = true;
			objects.Remove(g);
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
		}

		// --- Instantiate ---
		internal static Object Clone(Object o, Vector3? pos, Quaternion rot)
		{
			if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = o as GameObject ?? (o is Component ? ((Component)o).go : null);
			if (src == null)
			{
				Object copy = o.CloneRaw();
				copy.name = o.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, map, null);
			root.name = src.name + "(Clone)";
			if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot; }
			foreach (Object n in map.Values) if (n is Component) Remap(n, map);
			if (building > 0) return map[o];
			root.Walk(true, g => { g.template = false; objects.Add(g); });
			if (root.activeInHierarchy) ActiveChanged(root, true);
			return map[o];
		}
		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject g = new GameObject(true);
			g.name = s.name; g.tag = s.tag; g.layer = s.layer; g.self_active = s.self_active; g.template = true;
			map[s] = g;
			foreach (Component c in s.comps)
			{
				Component n = (Component)c.CloneRaw();
				n.go = g; n.awoken = n.on_enabled = n.started = false;
				n.CloneFrom(c);
				g.comps.Add(n);
				map[c] = n;
				if (n is Transform) g.SetTransform((Transform)n);
			}
			g.transform._parent = parent;
			if (parent != null) parent.children.Add(g.transform);
			foreach (Transform t in s.transform.children) CopyTree(t.gameObject, map, g.transform);
			return g;
		}
		/// <summary>
		/// Repoints every instance field, private ones included, and arrays and generic lists of
		/// objects, to the copies made for this clone; Unity carries only serialized fields into a
		/// clone and does not copy the others.
		/// </summary>
		static void Remap(Object n, Dictionary<Object, Object> map)
		{
			for (Type t = n.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(n);
					Object x;
					if (v is Object) { if (map.TryGetValue((Object)v, out x)) f.SetValue(n, x); }
					else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out x)) a.SetValue(x, i);
						f.SetValue(n, a);
					}
					else if (v is IList && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(e is Object && map.TryGetValue((Object)e, out x) ? x : e);
						f.SetValue(n, l);
					}
				}
		}

		// --- invokes and coroutines ---
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			invokes.Add(new Inv { mb = mb, name = name, time = Time.time + time, rate = rate });
		}
		static void RunInvokes()
		{
			foreach (Inv i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				if (i.mb.destroyed) { invokes.Remove(i); continue; }
				if (i.rate >= 0) i.time += Math.Max(i.rate, FrameTime * Time.timeScale); else invokes.Remove(i);
				if (!Call(i.mb, i.name, null)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e, string method)
		{
			Coroutine c = new Coroutine { owner = owner, root = e, method = method };
			if (e == null) return c;
			if (!owner.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); c.done = true; return c; }
			c.stack.Push(e);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			c.stepped = Time.frameCount;
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; break; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
				break;
			}
			if (c.done) coroutines.Remove(c);
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
				object w = c.wait;
				if ((w is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && c.stepped == Time.frameCount) continue;
				if (w is WaitForSeconds && Time.time < c.until) continue;
				if (w is Coroutine && !((Coroutine)w).done) continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
				if (w is WWW && !((WWW)w).isDone) continue;
				Step(c);
			}
		}

		// --- scenes ---
		internal static void LoadLevel(string name)
		{
			if (inFrame) pendingLevel = name; else LoadLevelNow(name);
		}
		internal static void LoadLevelNow(string name)
		{
			Action build;
			if (!Scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table."); return; }
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || g.transform._parent != null) continue;
				if (!g.keep) DestroyNow(g);
			}
			destroys.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			// The level index is the name's position in Scenes.Keys, in place of Unity's build
			// settings index.
			Application.loadedLevel = new List<string>(Scenes.Keys).IndexOf(name);
			Time.timeSinceLevelLoad = 0;
			Print("scene: " + name);
			try { build(); } catch (Exception e) { LogException(e); }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy) Send(g, "OnLevelWasLoaded", Application.loadedLevel);
		}

	}
}
