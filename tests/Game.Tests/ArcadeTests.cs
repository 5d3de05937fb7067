using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The arcade through the start program, from a fresh start: MainMenu's Arcade, the difficulty, DJARWANI (where the pointer
	/// starts; his rival is BRODIN), the prologue, then the ladder of opponents.
	/// </summary>
	public class ArcadeTests
	{
		const string ToLevels = "wait 3;press Return;wait 2;press K;wait 3;press Space;wait 4;press K;wait 3.5;";

		// Presses 13 frames apart, so one of them falls on the frame in six that runs no fixed step: Story still takes each.
		static readonly string Prologue = "wait 3.4;show;" + Repeat("press Space;wait 0.2;show;", 6);

		// NORMAL (left from ULTRA), DJARWANI, the prologue: the first ArcadeEnemy is on screen.
		static readonly string ToEnemy = ToLevels + "press A;wait 0.5;press K;wait 4;press K;" + Prologue + "wait 1;show;";

		static string Repeat(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

		/// <summary>The scenes in load order, each with what its shows printed.</summary>
		static string[] Visits(string output) => ("\n" + output).Split("\nscene ").Skip(1).ToArray();

		static string Name(string visit) => visit.Split('\n').First(l => l.StartsWith("text textName")).Split(": ")[1];

		/// <summary>
		/// One arcade run to the end, shared by the tests that look at its parts. The player plays blind: walks up to the ball's
		/// row and smashes fast, now and then pressing confirm (it retries at Continue), with shows between. Seed 10 draws no
		/// Jupiter opponent (that CORNER match he never wins) and he beats each stage within a few continues.
		/// </summary>
		public static readonly Lazy<(string[] visits, string errors, string save)> Run = new(() =>
		{
			string player = "hold D;wait 0.5;release D;" + Repeat(Repeat("press J;wait 0.05;", 20) + "show;", 3) + "press K;wait 0.1;";
			using var game = new GameRun();
			game.Play(ToEnemy + "wait 4;" + Repeat(player, 280), "--seed 10");
			string[] visits = Visits(game.Output);
			int end = Array.FindIndex(visits, v => v.StartsWith("Credits"));
			return (visits.Take(end + 1).ToArray(), game.Errors, File.ReadAllText(Path.Combine(game.SaveDir, "save_data.json")));
		});

		[Fact]
		public void TheDifficultyWrapsBothWaysAndTheBotsPlayAtItsLevel()
		{
			using var game = new GameRun();
			game.Play(ToLevels + "show;press A;wait 0.3;show;press D;wait 0.3;show;press D;wait 0.3;show;press K;wait 4;press K;" + Prologue + "wait 4");
			string[] levels = game.Output.Split('\n').Where(l => l.StartsWith("text levelText")).Select(l => l.Split(": ")[1]).ToArray();
			Assert.Equal(new[] { "ULTRA", "NORMAL", "ULTRA", "NORMAL" }, levels);
			Assert.Equal(new[] { "ArcadeLevelSetting", "CharSelect", "Story", "ArcadeEnemy", "Gameplay" }, game.Scenes[^5..]);
			Assert.Contains("Level: 1", game.Errors);	// NORMAL: level 1 bots; ULTRA would be 5
			Assert.DoesNotContain("Level: 5", game.Errors);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void ThePrologueTypesEachLineAKeyCompletesItTheNextShowsTheNextThenTheFirstOpponent()
		{
			using var game = new GameRun();
			game.Play(ToEnemy + "wait 3;show");
			string[] story = game.Output.Split('\n').Where(l => l.StartsWith("text textStory")).Select(l => l.Split(": ")[1]).ToArray();
			Assert.Equal(new[] { "A tourna", "A tournament has begun among the planets.", "DJ", "DJARWANI is ready to play.", "Wi",
				"Win every match and face the final opponent!", "Win every match and face the final opponent!" }, story);
			Assert.Contains("sprite storyImage (0, 3): prologueDJARWANI", game.Output);
			string[] v = Visits(game.Output);
			Assert.Equal("TUMINI", Name(v[^2]));	// the first of the ladder, on his planet
			Assert.Contains("textPlanet (10, -8): EARTH", v[^2]);
			Assert.Contains("mugShot0 (-10, 2): mugShotDJARWANI1", v[^2]);
			Assert.Contains("sprite character(Clone) (12.75, -1.9): TUMINI2", v[^1]);
			Assert.Equal(new[] { "Story", "ArcadeEnemy", "Gameplay" }, game.Scenes[^3..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void ALostMatchLeadsToContinueWhereConfirmRetriesTheSameOpponentAndRunningOutGoesToTheMainMenu()
		{
			// The player stands still and loses; confirm is pressed now and then until the retry, then no more.
			using var game = new GameRun();
			game.Play(ToEnemy + Repeat("wait 2;show;press K;", 45) + Repeat("wait 1;show;", 120));
			string[] v = Visits(game.Output);
			Assert.Equal(new[] { "ArcadeEnemy", "Gameplay", "Gameplay", "Continue", "ArcadeEnemy", "Gameplay", "Gameplay", "Continue", "MainMenu" },
				game.Scenes[^9..]);
			Assert.Equal(Name(v[^9]), Name(v[^5]));
			Assert.Contains(": number9", v[^6]);	// the countdown from 9
			// The second time the numbers run down to 0 and GAME OVER shows.
			Assert.Contains(": number0", v[^2]);
			Assert.Contains("sprite labelOver (0, 0): labelOver\n", v[^2]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void EachWonStageMovesTheLadderOnAndEachLostOneIsPlayedAgain()
		{
			string[] v = Run.Value.visits;
			var stages = new List<string>();
			for (int i = 0; i < v.Length; i++)
			{
				if (!v[i].StartsWith("ArcadeEnemy")) continue;
				if (v[i - 1].StartsWith("Continue")) Assert.Equal(stages[^1], Name(v[i]));
				else stages.Add(Name(v[i]));
			}
			// Three others, the bonus stage, the rival (after the dialogue), Raden.
			Assert.Equal(6, stages.Count);
			Assert.Equal(3, stages.Take(3).Except(new[] { "DJARWANI", "BRODIN", "RADEN" }).Distinct().Count());
			Assert.Equal(new[] { "BONUS STAGE", "BRODIN", "RADEN" }, stages.Skip(3));
			int rival = Array.FindIndex(v, x => x.StartsWith("ArcadeEnemy") && Name(x) == "BRODIN");
			Assert.StartsWith("Story", v[rival + 1]);
			Assert.Contains("text textChara0 (-14, -3): DJARWANI", v[rival + 1]);
			Assert.Contains("text textChara1 (14, -3): BRODIN", v[rival + 1]);
			Assert.StartsWith("Gameplay", v[rival + 2]);
			Assert.Contains("Level: 1", Run.Value.errors);
			Assert.DoesNotContain("Exception", Run.Value.errors);
		}

		[Fact]
		public void BeatingRadenSavesTheWinAndEndsWithTheEpilogueAndTheCredits()
		{
			string[] v = Run.Value.visits;
			int raden = Array.FindLastIndex(v, x => x.StartsWith("ArcadeEnemy"));
			Assert.Equal("RADEN", Name(v[raden]));
			Assert.Contains("textPlanet (10, -8): NEPTUNE", v[raden]);
			Assert.Contains("sprite asteroid", v[raden + 1]);
			Assert.StartsWith("Story", v[^2]);
			Assert.Contains("sprite storyImage (0, 3): epilogueDJARWANI", v[^2]);
			Assert.StartsWith("Credits", v[^1]);
			bool[] wins = JsonDocument.Parse(Run.Value.save).RootElement.GetProperty("charWin").EnumerateArray().Select(e => e.GetBoolean()).ToArray();
			Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => wins[i]));
		}
	}
}
