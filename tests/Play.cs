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
		Restart();
	}

	/// <summary>The program started anew on the same save: the engine and the game's static state as at launch.</summary>
	public void Restart()
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> f in launch) f.Key.SetValue(null, Copy(f.Value));
		printed.Clear();
		Engine.Print = s => printed.Add(s);
		Table.Register();
		Application.LoadLevel(Table.BootScene);
		Engine.Frame();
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
