// The start: does the engine's part. Registers the scene table, loads the boot scene and runs frames,
// reading the player's commands from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Command(line)) break;
		}
		Engine.Quit();
	}

	/// <summary>Registers the table and loads the boot scene; a level code (the link the app was opened with) goes to the community levels.</summary>
	public static void Start(string[] args)
	{
		if (args.Length > 0) {
			DeadHunter.downloadFromURL = true;
			DeadHunter.URLLevel = args[0];
		}
		Table.Register();
		Application.LoadLevel(Table.BootScene);
		Engine.Frame();
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0]) {
		case "quit":
			return false;
		case "wait":
			Engine.Run(Num(w[1]));
			return true;
		case "load":
			Application.LoadLevel(w[1]);
			break;
		case "pause":
			Engine.Pause(true);
			break;
		case "resume":
			Engine.Pause(false);
			break;
		case "tap":
			Tap(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
			break;
		case "swipe":
			Swipe(w[1]);
			break;
		case "touch":
			Touch(w);
			break;
		default:
			Debug.LogError("unknown command: " + line);
			break;
		}
		Engine.Frame();
		return true;
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>What a 2D Toolkit button does: a SendMessage to the object (by name) or script (by type).</summary>
	public static void Tap(string target, string method, string arg)
	{
		GameObject go = Table.Target(target);
		if (go == null) {
			Debug.LogError("tap: nothing named " + target);
			return;
		}
		if (arg == null) go.SendMessage(method);
		else go.SendMessage(method, arg);
	}

	/// <summary>The FingerGestures OnSwipe message, to every active script that takes it.</summary>
	public static void Swipe(string dir)
	{
		SwipeGesture g = new SwipeGesture();
		g.Direction = dir == "left" ? FingerGestures.SwipeDirection.Left : FingerGestures.SwipeDirection.Right;
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
			if (mb.GetType().GetMethod("OnSwipe", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
				mb.SendMessage("OnSwipe", g, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>touch down|move|up x y: one finger on the screen for the next frame (aiming).</summary>
	static Vector2 finger;

	static void Touch(string[] w)
	{
		TouchPhase phase = w[1] == "down" ? TouchPhase.Began : w[1] == "up" ? TouchPhase.Ended : TouchPhase.Moved;
		Vector2 pos = w.Length > 3 ? new Vector2(Num(w[2]), Num(w[3])) : finger;
		Engine.SetTouches(new Touch(0, pos, phase == TouchPhase.Began ? Vector2.zero : pos - finger, phase));
		finger = pos;
	}
}
