// The host: starts the game as the scene would and runs the commands read from standard input, frames between them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class HostCommands
{
	// Frames run after a command that acts on the game, so its effects show before the next one.
	const float SettleSeconds = 0.1f;

	public static bool quitRequested;

	public static void StartGame()
	{
		quitRequested = false;
		EngineLoop.LevelLoader = level => { if (level == "Main") CreateGame(); };
		CreateGame();
		EngineLoop.Run(SettleSeconds);
	}

	static void CreateGame()
	{
		new GameObject("GameLogic").AddComponent<GameLogic>();
	}

	// Runs one command line; prints and returns its output (only errors, and what `show` lists).
	public static string Run(string line)
	{
		StringWriter output = new StringWriter();
		try
		{
			Execute(line, output);
		}
		catch (Exception e)
		{
			output.WriteLine("error: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}
		string text = output.ToString();
		Console.Write(text);
		return text;
	}

	static void Execute(string line, TextWriter output)
	{
		List<string> words = Words(line);
		if (words.Count == 0) return;
		string command = words[0].ToLowerInvariant();
		// A single path may hold spaces (click Feed Grinder_0); drag's two arguments need quotes then.
		if (words.Count > 2 && (command == "click" || command == "press" || command == "release" || command == "show"))
			words = new List<string> { words[0], string.Join(" ", words.GetRange(1, words.Count - 1)) };
		int needed = command == "click" || command == "press" || command == "release" || command == "key" || command == "wait" ? 2
			: command == "drag" || command == "type" ? 3 : command == "mouse" ? 4 : 1;
		if (words.Count < needed) { output.WriteLine("error: " + command + ": missing argument"); return; }
		switch (command)
		{
			case "wait":
				EngineLoop.Run(Number(words[1]));
				return;
			case "quit":
				quitRequested = true;
				return;
			case "show":
				Show(words.Count > 1 ? words[1] : null, output);
				return;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(words[1], true, out key)) { output.WriteLine("error: no key " + words[1]); return; }
				Input.TapKey(key);
				break;
			case "mouse":
				string state = words[3].ToLowerInvariant();
				if (state != "down" && state != "up" && state != "move") { output.WriteLine("error: mouse: down, up or move, not " + words[3]); return; }
				Input.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0f), state == "down" || (state == "move" && Input.GetMouseButton(0)));
				break;
			case "click":
			case "press":
			case "release":
			case "drag":
				GameObject go = Find(words[1], output);
				if (go == null) return;
				if (command == "click") UICamera.Click(go);
				else if (command == "press") UICamera.Press(go);
				else if (command == "release") UICamera.Release(go);
				else if (!Drag(go, words[2], output)) return;
				break;
			case "type":
				GameObject field = Find(words[1], output);
				if (field == null) return;
				UIInput input = UICamera.Existing<UIInput>(field);
				if (input == null) { output.WriteLine("error: no input field at " + words[1]); return; }
				input.value = words[2];
				break;
			case "restart":
				// The game starts again as after quitting it: the stored log-in, progress and server stay.
				Application.LoadLevel("Main");
				break;
			default:
				output.WriteLine("error: unknown command " + words[0]);
				return;
		}
		EngineLoop.Run(SettleSeconds);
	}

	// The line's words before any '#', split at blanks; "double quotes" keep blanks inside a word.
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		string word = null;
		bool quoted = false;
		foreach (char ch in line)
		{
			if (ch == '#' && !quoted) break;
			if (ch == '"') { quoted = !quoted; word = word ?? ""; }
			else if (char.IsWhiteSpace(ch) && !quoted) { if (word != null) words.Add(word); word = null; }
			else word = (word ?? "") + ch;
		}
		if (word != null) words.Add(word);
		return words;
	}

	static float Number(string s)
	{
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	// TARGET: an object path, or x,y in world units (on the map's ground when the main camera looks down: x, z), or x,y,z.
	static bool Drag(GameObject go, string target, TextWriter output)
	{
		string[] parts = target.Split(',');
		float x, y, z = 0f;
		if ((parts.Length == 2 || parts.Length == 3)
			&& float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
			&& (parts.Length == 2 || float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z)))
		{
			Camera cam = Camera.main;
			bool ground = parts.Length == 2 && cam != null && Mathf.Abs(cam.transform.forward.y) > Mathf.Abs(cam.transform.forward.z);
			UICamera.Drag(go, ground ? new Vector3(x, 0f, y) : new Vector3(x, y, z));
			return true;
		}
		GameObject to = Find(target, output);
		if (to == null) return false;
		UICamera.Drag(go, to);
		return true;
	}

	// The active object at path (a name, or a/b/c; a leading '/' asks for a scene root), as GameObject.Find finds it;
	// "path[N]" is the Nth active one of that name beside it, in the order show lists them (clones share a name).
	public static GameObject Find(string path, TextWriter output)
	{
		int open = path.LastIndexOf('['), nth;
		// An object whose own name ends in [ID] (the context menus' ITEM_[7001]) is found first.
		GameObject go = GameObject.Find(path);
		if (go == null && open > 0 && path.EndsWith("]") && int.TryParse(path.Substring(open + 1, path.Length - open - 2), out nth))
			go = Nth(path.Substring(0, open), nth);
		if (go == null && output != null) output.WriteLine("error: no active object " + path);
		return go;
	}

	static GameObject Nth(string path, int n)
	{
		GameObject first = GameObject.Find(path);
		if (first == null || first.transform.parent == null) return n == 1 ? first : null;
		foreach (Transform sibling in first.transform.parent)
			if (sibling.gameObject.activeInHierarchy && sibling.name == first.name && --n == 0) return sibling.gameObject;
		return null;
	}

	// Every active object under path (all roots when null), one a line: its full path and its label's text.
	static void Show(string path, TextWriter output)
	{
		if (path == null)
		{
			foreach (GameObject root in EngineLoop.RootObjects()) List(root.transform, output);
			return;
		}
		GameObject go = Find(path, output);
		if (go != null) List(go.transform, output);
	}

	static void List(Transform t, TextWriter output)
	{
		if (t == null || !t.gameObject.activeInHierarchy) return;
		string full = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) full = p.name + "/" + full;
		UILabel label = UICamera.Existing<UILabel>(t.gameObject);
		// A camera shows where it is (the map's camera moves with a drag).
		string at = UICamera.Existing<Camera>(t.gameObject) != null ? " @ " + t.position : "";
		output.WriteLine((label != null ? full + " : \"" + label.text.Replace("\n", "\\n") + "\"" : full) + at);
		for (int i = 0; i < t.childCount; i++) List(t.GetChild(i), output);
	}
}

public static class HostMain
{
	public static int Main()
	{
		HostCommands.StartGame();
		string line;
		while (!HostCommands.quitRequested && !EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
			HostCommands.Run(line);
		return 0;
	}
}
