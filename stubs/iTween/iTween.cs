// Stand-in for iTween: each tween is an iTween component on its target, advanced every frame by Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutCubic, linear, spring, easeInBack, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	string type;
	Hashtable args;
	float time, delay, pct;
	EaseType ease;
	LoopType loop;
	bool running, backwards, fixedTo;
	Vector3 from, to;

	public static Hashtable Hash(params object[] a) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < a.Length; i += 2) h[a[i]] = a[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable a) { Launch(target, a, "move"); }
	public static void MoveFrom(GameObject target, Hashtable a) { LaunchFrom(target, a, "move"); }
	public static void RotateTo(GameObject target, Hashtable a) { Launch(target, a, "rotate"); }
	public static void RotateAdd(GameObject target, Hashtable a) { Launch(target, a, "rotateadd"); }
	public static void LookTo(GameObject target, Hashtable a) { Launch(target, a, "look"); }
	public static void ScaleTo(GameObject target, Hashtable a) { Launch(target, a, "scale"); }
	public static void ScaleFrom(GameObject target, Hashtable a) { LaunchFrom(target, a, "scale"); }
	public static void AudioTo(GameObject target, Hashtable a) {
		if (target.GetComponent<AudioSource>()) Launch(target, a, "audio");
		else Debug.LogError("iTween Error: AudioTo requires an AudioSource.");
	}

	public static void Stop(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) {
			t.enabled = false;
			Destroy(t);
		}
	}

	static iTween Launch(GameObject target, Hashtable a, string type) {
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = a;
		// Only "time" sets the duration here. Real iTween also reads keys such as "speed",
		// "islocal", "onstart" and "onupdate", which this stub ignores, so moves are always in
		// world space.
		t.time = a.Contains("time") ? F(a["time"]) : 1f;
		t.delay = a.Contains("delay") ? F(a["delay"]) : 0f;
		object e = a["easetype"];
		// With no easetype given, the ease is linear, unlike real iTween, whose default is
		// easeOutExpo. Only the five eases of EaseType exist here.
		t.ease = e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e) : e != null ? (EaseType)e : EaseType.linear;
		t.loop = a.Contains("looptype") ? (LoopType)a["looptype"] : LoopType.none;
		return t;
	}

	// The ...From calls jump to the given values at once and tween back to where the object was.
	static void LaunchFrom(GameObject target, Hashtable a, string type) {
		iTween t = Launch(target, a, type);
		t.to = t.Get();
		t.Set(t.Target(t.to));
		t.fixedTo = true;
	}

	static float F(object o) { return Convert.ToSingle(o ?? 0f); }

	static float Angle(float a, float b) {
		float d = (b - a) % 360f;
		return a + (d > 180f ? d - 360f : d < -180f ? d + 360f : d);
	}

	Vector3 Get() {
		if (type == "move") return transform.position;
		if (type == "scale") return transform.localScale;
		if (type == "audio") return new Vector3(GetComponent<AudioSource>().volume, 0f, 0f);
		return transform.eulerAngles;
	}

	void Set(Vector3 v) {
		if (type == "move") transform.position = v;
		else if (type == "scale") transform.localScale = v;
		else if (type == "audio") GetComponent<AudioSource>().volume = v.x;
		else transform.eulerAngles = v;
	}

	Vector3 Target(Vector3 v) {
		if (type == "audio") return new Vector3(F(args["volume"]), 0f, 0f);
		if (type == "rotateadd") return v + new Vector3(F(args["x"]), F(args["y"]), F(args["z"]));
		Vector3 r = v;
		if (type == "move" && args["position"] is Vector3) r = (Vector3)args["position"];
		if (type == "move" && args["position"] is Transform) r = ((Transform)args["position"]).position;
		if (type == "rotate" && args["rotation"] is Vector3) r = (Vector3)args["rotation"];
		if (type == "look") {
			Quaternion q = transform.rotation;
			transform.LookAt(args["looktarget"] is Transform ? ((Transform)args["looktarget"]).position : (Vector3)args["looktarget"]);
			r = transform.eulerAngles;
			transform.rotation = q;
		}
		if (args.Contains("x")) r.x = F(args["x"]);
		if (args.Contains("y")) r.y = F(args["y"]);
		if (args.Contains("z")) r.z = F(args["z"]);
		if (type == "rotate" || type == "look") r = new Vector3(Angle(v.x, r.x), Angle(v.y, r.y), Angle(v.z, r.z));
		return r;
	}

	static float Ease(EaseType e, float p) {
		float q = p - 1f;
		switch (e) {
		case EaseType.easeOutCubic: return q * q * q + 1f;
		case EaseType.easeInBack: return p * p * (2.70158f * p - 1.70158f);
		case EaseType.easeOutBack: return q * q * (2.70158f * q + 1.70158f) + 1f;
		case EaseType.spring: return (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) + p) * (1f + 1.2f * (1f - p));
		default: return p;
		}
	}

	// A new tween replaces a running one of the same kind on the object, as iTween does.
	void Begin() {
		foreach (iTween t in GetComponents<iTween>()) {
			if (t != this && t.running && t.type == type) {
				t.enabled = false;
				Destroy(t);
			}
		}
		running = true;
		from = Get();
		if (!fixedTo) to = Target(from);
	}

	void Update() {
		float dt = Time.deltaTime;
		if (!running) {
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
			Begin();
		}
		pct += time > 0f ? dt / time : 1f;
		if (pct >= 1f && loop == LoopType.none) {
			Set(to);
			enabled = false;
			Destroy(this);
			if (args.Contains("oncomplete")) {
				GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
				if (args.Contains("oncompleteparams")) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
				else target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		if (pct >= 1f) {
			pct -= 1f;
			if (loop == LoopType.pingPong) backwards = !backwards;
		}
		float p = Ease(ease, backwards ? 1f - pct : pct);
		Set(from + (to - from) * p);
	}
}
