// Stand-in for the Unity engine: rendering, audio and animation components that keep their state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new shader here, so a misspelt name never fails, whereas Unity returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width = 2, height = 2;
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		internal Material() { }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { object v; props.TryGetValue(n, out v); return v as Texture; }
	}

	public class Renderer : Component
	{
		bool _enabled = true, own;
		Material[] mats = new Material[0];
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		internal override bool live_enabled { get { return _enabled; } }
		internal override void CloneFrom(Component src) { own = false; }
		public Material material
		{
			get { Own(); return mats[0]; }
			set { mats = new Material[] { value }; own = true; }
		}
		public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = true; } }
		void Own()
		{
			if (mats.Length == 0) mats = new Material[] { new Material() };
			if (own) return;
			own = true;
			for (int i = 0; i < mats.Length; i++)
				if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
		}
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
		/// <summary>
		/// Empty body: bounds stay as last assigned, while Unity recomputes them from the mesh
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}
	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh sharedMesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
		/// <summary>
		/// Reading mesh gives the shared mesh itself, whereas Unity duplicates the shared mesh on
		/// first access so edits stay on this filter.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { m = value; } }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		bool playing, paused;
		float end;
		internal override void OnEngineEnable() { if (playOnAwake && clip != null && !playing) Play(); }
		public bool isPlaying { get { return playing && !paused && (loop || Time.realtimeSinceStartup < end); } }
		public void Play()
		{
			if (paused && playing) { paused = false; return; }
			playing = true; paused = false;
			end = Time.realtimeSinceStartup + (clip != null ? clip.length / Math.Max(pitch, 0.01f) : 0);
		}
		public void Stop() { playing = paused = false; }
		public void Pause() { paused = true; }
		/// <summary>
		/// Both one-shot overloads do nothing here and leave isPlaying untouched, whereas Unity
		/// plays the clip once alongside whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f, frameRate = 30f;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	// An animation event calls its function on the scripts of the animated object when the clip passes its time.
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationState : TrackedReference
	{
		internal Animation owner;
		internal bool hidden;
		public AnimationClip clip;
		public string name;
		public float speed = 1f, time, weight = 1f;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length == 0 ? 0 : time / length; } set { time = value * length; } }
		internal WrapMode Mode { get { return wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<string> queue = new List<string>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		internal override void CloneFrom(Component src)
		{
			List<AnimationState> old = states;
			states = new List<AnimationState>();
			foreach (AnimationState s in old)
				states.Add(new AnimationState { owner = this, hidden = s.hidden, clip = s.clip, name = s.name, speed = s.speed, wrapMode = s.wrapMode, layer = s.layer });
			queue = new List<string>();
		}
		internal override void OnEngineEnable() { if (playAutomatically && clip != null) Play(); }

		AnimationState Get(string name) { return states.Find(s => s.name == name); }
		public AnimationState this[string name] { get { AnimationState s = Get(name); return s != null && !s.hidden ? s : null; } }
		public IEnumerator GetEnumerator() { return states.FindAll(s => !s.hidden).GetEnumerator(); }

		public void AddClip(AnimationClip c, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { owner = this, clip = c, name = name });
			if (clip == null) clip = c;
		}
		// A clip never added answers as a blank 1-second clip so that scripts run.
		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : new AnimationClip { name = name };
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = Get(name); return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// An unknown name still plays here, as a hidden blank clip, and returns true, whereas
		/// Unity reports that the state cannot be found and returns false.
		/// </summary>
		public bool Play(string name)
		{
			AnimationState st = Get(name);
			if (st == null)
			{
				st = new AnimationState { owner = this, hidden = true, name = name, clip = new AnimationClip { name = name } };
				states.Add(st);
			}
			foreach (AnimationState s in states) if (s != st) { s.enabled = false; s.time = 0; }
			queue.Clear();
			st.enabled = true; st.time = 0;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the switch is immediate, whereas Unity blends from the
		/// playing states over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public AnimationState PlayQueued(string name)
		{
			if (!isPlaying) Play(name); else queue.Add(name);
			return Get(name);
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Stop(string name) { AnimationState s = Get(name); if (s != null) { s.enabled = false; s.time = 0; } }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float t0 = s.time;
				s.time += dt * s.speed;
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if (e.time > t0 && e.time <= s.time) gameObject.SendMessage(e.functionName);
				WrapMode m = s.Mode;
				if (m == WrapMode.Loop || m == WrapMode.PingPong) continue;
				if (m == WrapMode.ClampForever) { s.time = Math.Min(s.time, s.length); continue; }
				if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
			if (queue.Count > 0 && !isPlaying) { string n = queue[0]; queue.RemoveAt(0); List<string> rest = queue; Play(n); queue = rest; }
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> p = new Dictionary<string, object>();
		internal override void CloneFrom(Component src) { p = new Dictionary<string, object>(p); }
		public float speed = 1f;
		public string state = "";
		/// <summary>
		/// Play only stores the state name, and the layer and normalizedTime overloads drop those
		/// arguments; no state machine runs here, so the parameters set below never drive
		/// transitions as they do in Unity.
		/// </summary>
		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer) { state = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
		public void SetTrigger(string n) { p[n] = true; }
		public void SetBool(string n, bool v) { p[n] = v; }
		public void SetFloat(string n, float v) { p[n] = v; }
	}
}
