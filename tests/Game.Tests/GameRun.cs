using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
	/// <summary>Runs the start program as a player does: a fresh process, a temporary save folder, commands on standard input.</summary>
	public sealed class GameRun : IDisposable
	{
		public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		public string Output { get; private set; } = "";
		public string Errors { get; private set; } = "";

		public GameRun() { Directory.CreateDirectory(SaveDir); }

		/// <summary>Starts the game (optionally at a scene, with more arguments), feeds the commands and returns what it printed.</summary>
		public string Play(string commands, string args = "")
		{
			string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
			var psi = new ProcessStartInfo("dotnet", $"\"{host}\" --seed 1 --save \"{SaveDir}\" {args}")
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			using Process p = Process.Start(psi);
			var err = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			p.StandardInput.Write(commands.Replace(";", "\n") + "\n");
			p.StandardInput.Close();
			if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException("the game did not end"); }
			Output = output.Result;
			Errors = err.Result;
			return Output;
		}

		/// <summary>Commands that press each key of a ';'-separated list and wait 0.3 s after it; waits and shows pass as they are.</summary>
		public static string Keys(string keys) => string.Concat(keys.Split(';', StringSplitOptions.RemoveEmptyEntries)
			.Select(k => k.StartsWith("wait") || k == "show" ? k + ";" : "press " + k + ";wait 0.3;"));

		/// <summary>A save with English chosen and arcade wins for the given characters.</summary>
		public void WriteSave(params int[] wins)
		{
			string charWin = string.Join(",", Enumerable.Range(0, 10).Select(i => wins.Contains(i) ? "true" : "false"));
			File.WriteAllText(Path.Combine(SaveDir, "save_data.json"), "{\"language\":\"en\",\"firstBoot\":true,\"charWin\":[" + charWin + "]}");
		}

		/// <summary>Copies the data into the save folder with one text of game_data.json replaced, and gives the argument that plays with the copy.</summary>
		public string DataWith(string text, string replacement)
		{
			string from = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), to = Path.Combine(SaveDir, "Resources");
			foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(to, Path.GetRelativePath(from, f));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(f, copy);
			}
			string data = Path.Combine(to, "GameData", "game_data.json");
			File.WriteAllText(data, File.ReadAllText(data).Replace(text, replacement));
			return "--resources \"" + to + "\"";
		}

		/// <summary>What each `show` printed, in order.</summary>
		public string[] Shows => Output.Split("in scene ").Skip(1).ToArray();

		/// <summary>The scenes loaded, in order.</summary>
		public string[] Scenes => Output.Split('\n').Where(l => l.StartsWith("scene ") && !l.Contains(" is not built")).Select(l => l.Substring(6).Trim()).ToArray();

		public void Dispose() { try { Directory.Delete(SaveDir, true); } catch (IOException) { } }
	}
}
