// Test helpers: a new run of the program on a save folder of its own, driven by host commands.
using System;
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

	public Play()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", save);
		Restart();
	}

	/// <summary>The program started anew on the same save: the engine and the game's static state as at launch.</summary>
	public void Restart()
	{
		Engine.Reset();
		foreach (Type t in typeof(IntroControl).Assembly.GetTypes())
			if (t.Namespace == null && t.TypeInitializer != null && !t.IsGenericTypeDefinition) t.TypeInitializer.Invoke(null, null);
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
