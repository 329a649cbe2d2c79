// Test helpers: a new run of the program on a save folder of its own, driven by host commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> printed = new List<string>();

	// The game's static fields as the program starts (a type initializer cannot be run again).
	static readonly List<KeyValuePair<FieldInfo, object>> launch = Launch();

	static List<KeyValuePair<FieldInfo, object>> Launch()
	{
		List<KeyValuePair<FieldInfo, object>> l = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type t in typeof(IntroControl).Assembly.GetTypes()) {
			if (t.Namespace != null || t.ContainsGenericParameters) continue;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) l.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		}
		return l;
	}

	// collections are copied, so that the launch values stay as they were
	static object Copy(object v)
	{
		if (v is Array) return ((Array)v).Clone();
		if (!(v is IList) && !(v is IDictionary)) return v;
		object n = Activator.CreateInstance(v.GetType());
		if (v is IList) foreach (object e in (IList)v) ((IList)n).Add(e);
		else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n).Add(e.Key, e.Value);
		return n;
	}

	public Play()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", save);
		Application.systemLanguage = SystemLanguage.English; // the tests read the English texts, whatever the machine's language
		Restart();
	}

	/// <summary>The program started anew on the same save (with the start's arguments): the engine and the game's static state as at launch.</summary>
	public void Restart(params string[] args)
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> f in launch) f.Key.SetValue(null, Copy(f.Value));
		printed.Clear();
		Engine.Print = s => printed.Add(s);
		Program.Start(args);
	}

	/// <summary>Runs host commands, one a line.</summary>
	public void Do(params string[] lines)
	{
		foreach (string l in lines) Program.Command(l);
	}

	public bool Printed(string text)
	{
		return printed.Exists(p => p.Contains(text));
	}

	/// <summary>Drags a finger so that the mission's view turns to the point (yaw by the x drag, pitch by half the y drag).</summary>
	public void Aim(Vector3 at)
	{
		AutoFireCS af = Find<AutoFireCS>();
		Vector3 d = at - af.transform.position;
		double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI, pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
		Vector3 e = af.player.eulerAngles;
		double k = 0.01 * af.rotateSpeed * af.move_sensibilidad;
		double dy = Math.IEEERemainder(yaw - e.y, 360), dp = Math.IEEERemainder(pitch - e.x, 360);
		Do("touch down 500 400", FormattableString.Invariant($"touch move {500 + dy / k} {400 - dp / (0.5 * k)}"), "touch up");
	}

	/// <summary>Zoomed in (no spread), aims at a height on the person and fires once.</summary>
	public void Shoot(PersonControl2 who, float height)
	{
		if (!DeadHunter.iszoom) Do("tap AutoFireCS cambiazoom", "wait 0.5");
		Do("wait 1.2"); // the rifle's time between shots
		Aim(who.transform.position + new Vector3(0, height, 0));
		Do("tap AutoFireCS start_dispara", "tap AutoFireCS stop_dispara");
	}

	/// <summary>The mission's person of that index (persons are named person&lt;index&gt;).</summary>
	public static PersonControl2 Person(int i)
	{
		return GameObject.Find("person" + i).GetComponent<PersonControl2>();
	}

	/// <summary>Runs frames until the condition holds, for at most that much game time.</summary>
	public static void Until(Func<bool> cond, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !cond(); i++) Engine.Frame();
	}

	public T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		try { Directory.Delete(save, true); } catch (IOException) { }
	}
}
