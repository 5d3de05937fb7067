// The start program: plays the part of the Unity player. It makes the frame loop, builds each scene the game loads
// (host/Scenes), and reads commands on standard input: press KEY, hold KEY, release KEY, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		string first = "Opening", save = null, resources = null;
		int? seed = null;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--seed": seed = int.Parse(args[++i]); break;
				case "--save": save = args[++i]; break;
				case "--resources": resources = args[++i]; break;
				default: first = args[i]; break;
			}
		}
		string root = AppContext.BaseDirectory;
		save ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArenaGame");
		Engine.Init(resources ?? Path.Combine(root, "Assets", "Resources"), Path.Combine(root, "ProjectSettings", "InputManager.json"), save, seed);
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(first);
		Run(Console.In, Console.Out);
		return 0;
	}

	static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
			switch (parts[0])
			{
				case "press":
					KeyCode k = Key(parts[1]);
					Engine.KeyDown(k);
					Engine.Frame(FrameTime);
					Engine.KeyUp(k);
					break;
				case "hold": Engine.KeyDown(Key(parts[1])); break;
				case "release": Engine.KeyUp(Key(parts[1])); break;
				case "wait":
					int frames = (int)Math.Round(float.Parse(parts[1], CultureInfo.InvariantCulture) / FrameTime);
					for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame(FrameTime);
					break;
				case "show": Show(output); break;
				case "quit": return;
				default: output.WriteLine("unknown command: " + parts[0]); break;
			}
		}
	}

	static string Position(GameObject go) =>
		FormattableString.Invariant($"({go.transform.position.x:0.##}, {go.transform.position.y:0.##})");

	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

	/// <summary>Prints what the screen shows: the scene, each active text and each active sprite (marked when fully transparent).</summary>
	static void Show(TextWriter output)
	{
		output.WriteLine("in scene " + Engine.ActiveScene);
		foreach (GameObject go in Engine.AllObjects.ToList())
		{
			if (!go.activeInHierarchy) continue;
			Text t = go.GetComponent<Text>();
			if (t != null && t.enabled) output.WriteLine("text " + go.name + " " + Position(go) + ": " + t.text.Replace("\n", "\\n"));
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if (sr != null && sr.enabled && sr.sprite != null)
				output.WriteLine("sprite " + go.name + " " + Position(go) + ": " + sr.sprite.name + (sr.color.a == 0 ? " (alpha 0)" : ""));
		}
	}
}
