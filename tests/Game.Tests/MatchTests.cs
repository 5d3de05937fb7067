using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// The match, played through the start program: versus through the menus, P1 AKIFU (W/A/S/D, J smash, K dash) on the left
	/// against P2 TUMINI (arrows, Comma smash, Period confirm) on the right; the bonus stage through the arcade.
	/// </summary>
	public class MatchTests
	{
		// Once the round has started, P1 walks up to the ball and smashes it straight at the enemy's minions.
		const string Smash = "wait 5;hold D;wait 0.5;release D;press J;";

		/// <summary>
		/// From a start to the match: main menu Versus, the battle settings' keys, PROCEED; P1 joins the left team and P2 the
		/// right one; the planet (right from Earth: Mars CIRCLE, Venus BUMPER, random, Jupiter CORNER, Saturn RING; left: Neptune);
		/// P1 down to AKIFU and P2 right twice to TUMINI (then the bots' picks and levels). The round starts as the commands do.
		/// </summary>
		static string Versus(string settings = "", string planet = "", string chars = "S;K;RightArrow;RightArrow;Period") =>
			"wait 3;press Return;wait 3;press Space;wait 4;" + Keys("S;K;wait 3.5;" + settings + ";K;wait 4;A;RightArrow;K;wait 2.5;"
			+ planet + ";K;wait 3.2;" + chars) + "wait 1.1;";

		/// <summary>Plays with a save where ROBIN has an arcade win (so Neptune is open).</summary>
		static GameRun Play(string commands)
		{
			var game = new GameRun();
			game.WriteSave(4);
			game.Play(commands);
			Assert.DoesNotContain("Exception", game.Errors);
			return game;
		}


		/// <summary>How many active sprites or texts whose object name starts so a show lists.</summary>
		static int Count(string show, string name) => show.Split('\n').Count(l => l.StartsWith("sprite " + name) || l.StartsWith("text " + name));

		[Fact]
		public void TheBallWearsDownMinionsThenTheGoalAndATeamAtZeroHpLosesTheRound()
		{
			// Each pass hits the two minions in the ball's row, then, once they are dead, the goal behind them.
			using var game = Play(Versus() + Smash + "wait 8;show;wait 6;show;wait 10.5;show;wait 3");
			string[] s = game.Shows;
			Assert.Equal(18, Count(s[0], "minion"));
			Assert.Equal(4, Count(s[0], "hpIcon2_"));
			Assert.Equal(5, Count(s[0], "hpIcon1_"));
			Assert.Equal(20, Count(s[1], "minion"));	// CLASSIC minions come back 10 s after dying
			Assert.Equal(0, Count(s[2], "hpIcon2_"));
			Assert.Contains("sprite iconWin1_0 (-3, 12.4): winTeam1", s[2]);
			Assert.Equal(new[] { "CharSelect", "Gameplay", "Gameplay" }, game.Scenes[^3..]);	// then the next round
		}

		[Theory]
		// Nobody scores: the draw gives each side a point and the next round is the final one.
		[InlineData("", "", "wait 106;show;wait 4;show", "winTeam1,winTeam2,fancyText5,fancyTime", "labelFinalRound")]
		// The same draw with one round to win (ROUNDS 1) is a tie: the match ends.
		[InlineData("W;A;S", "", "wait 112;show", "winTeam1,winTeam2,fancyTie", "REMATCH")]
		// P1 won the first round; the drawn second gives him his second point: he wins the match.
		[InlineData("", "", Smash + "wait 140;show", "iconWin1_1 (-4.3, 12.4): winTeam1,iconWin2_0 (3, 12.4): winTeam2,fancyText8", "REMATCH")]
		// On Saturn (RING) P1 scores once, then P2 leads his goal (it follows him) out of the ball's row: 5 hp beat 4 on time.
		[InlineData("", "D;D;D;D;D", Smash + "wait 28;hold UpArrow;wait 1;release UpArrow;wait 73;show;wait 4;show", "iconWin1_0 (-3, 12.4): winTeam1,iconWin2_0 (3, 12.4): winNone,fancyTime", "labelRound")]
		public void TimeRunningOutGivesTheRoundByHpOrScoresADraw(string settings, string planet, string commands, string atTheEnd, string after)
		{
			using var game = Play(Versus(settings, planet) + commands);
			string[] s = game.Shows;
			foreach (string part in atTheEnd.Split(',')) Assert.Contains(part, s[0]);
			Assert.Contains(after, s[^1]);
		}

		[Fact]
		public void AMatchWonAtMaxScoreShowsTheEndMenuAndRematchStartsAgain()
		{
			using var game = Play(Versus("W;A;S") + Smash + "wait 32;show;press K;wait 2;show");
			string[] s = game.Shows;
			Assert.Contains("text rematch (0, 2): REMATCH", s[0]);
			Assert.Contains("text returnMenu (0, -2): MAIN MENU", s[0]);
			Assert.Contains("sprite iconWin1_0 (-3, 12.4): winTeam1", s[0]);
			Assert.Contains("sprite mugShot (-14, 0): mugShotAKIFU1", s[0]);
			Assert.Contains("sprite iconWin1_0 (-3, 12.4): winNone", s[1]);
			Assert.Equal(0, Count(s[1], "rematch"));
			Assert.Equal(new[] { "CharSelect", "Gameplay", "Gameplay" }, game.Scenes[^3..]);
		}

		[Fact]
		public void AMatchLeftIdleGoesBackToTheTitleOnceGameToTitleDelayHasRun()
		{
			using var game = new GameRun();
			game.WriteSave(4);
			// The round starts about 4.5 s after the commands end: 12 s in, the match has run some 7.5 s of its 10.
			game.Play(Versus() + "wait 12;show;wait 4;show", game.DataWith("\"gameToTitleDelay\": 120", "\"gameToTitleDelay\": 10"));
			Assert.StartsWith("Gameplay", game.Shows[0]);
			Assert.StartsWith("Title", game.Shows[1]);
			Assert.Equal(new[] { "CharSelect", "Gameplay", "Title" }, game.Scenes[^3..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void PauseFreezesTheMatchUntilResumedAndCanLeaveIt()
		{
			using var game = Play(Versus() + Smash + "wait 0.5;press Escape;wait 0.5;show;wait 2;show;press K;wait 0.5;show;press Escape;wait 1;press S;wait 0.3;press K;wait 1");
			string[] s = game.Shows;
			Assert.Contains("text rematch (0, 2): RESUME", s[0]);
			Assert.Equal(s[0], s[1]);	// nothing moved, the timer stood still
			Assert.Equal(0, Count(s[2], "rematch"));
			Assert.NotEqual(s[1].Split('\n').First(l => l.StartsWith("sprite ball")), s[2].Split('\n').First(l => l.StartsWith("sprite ball")));
			Assert.Equal(new[] { "Gameplay", "StageSelect" }, game.Scenes[^2..]);
		}

		[Theory]
		[InlineData("", "goalClassic", 2, "minion(Clone) (20.4, -12.15)")]
		[InlineData("D", "goalCircle", 2, "minion(Clone) (17.09, -0.89)")]
		[InlineData("D;D", "goalBumper", 2, "bumper(Clone) (0, 4.1)")]
		[InlineData("D;D;D;D;D", "goalRing", 2, "minion(Clone) (23.13, -2.75)")]
		[InlineData("D;D;D;D", "goalCorner", 4, "goalCorner(Clone) (22, -10.1)")]
		[InlineData("A", "goalCircle", 2, "asteroid")]	// Neptune: a random mode (CIRCLE with seed 1) and 6 asteroids
		public void EachModePlacesItsGoalsAndMinions(string planet, string goal, int goals, string expected)
		{
			using var game = Play(Versus("", planet) + "wait 1;show");
			string s = game.Shows[0];
			Assert.Equal(goals, Count(s, goal));
			Assert.Equal(20, Count(s, "minion"));
			Assert.Contains(expected, s);
			Assert.Equal(planet == "A" ? 6 : 0, Count(s, "asteroid"));
		}

		[Theory]
		// PLAYERS: 2 VS 2, 1 VS 2; each human then picks for the bots of his team (first pointed character, level 1).
		[InlineData("W;W;D;S;S", "S;K;K;K;RightArrow;RightArrow;Period;Period;Period", 4, "rageBar0,rageBar1,rageBar2,rageBar3")]
		[InlineData("W;W;D;D;S;S", "S;K;RightArrow;RightArrow;Period;Period;Period", 3, "rageBar0,rageBar2,rageBar3")]
		public void TwoCharactersOfATeamStandApartWithTheirOwnRageBars(string players, string chars, int characters, string bars)
		{
			using var game = Play(Versus(players, "", chars) + "wait 1;show");
			string s = game.Shows[0];
			Assert.Equal(characters, Count(s, "character"));
			Assert.Equal(bars, string.Join(",", s.Split('\n').Where(l => l.StartsWith("sprite rageBar")).Select(l => l.Split(' ')[1])));
			Assert.Contains(bars.Contains("rageBar1") ? "character(Clone) (-12.5, 3.1): AKIFU1" : "character(Clone) (12.75, 3.1): TUMINI2", s);
		}

		[Fact]
		public void DyingMinionsGiveRageAndFullRageShowsTheUltraPrompt()
		{
			// RING minions circle their goal, so the straight ball kills one after another: TUMINI gets 10 for each of his, AKIFU 5.
			using var game = Play(Versus("", "D;D;D;D;D") + Smash + "wait 17;show");
			string s = game.Shows[0];
			Assert.Equal(5, s.Split('\n').Count(l => l.StartsWith("sprite minion(Clone) (1") || l.StartsWith("sprite minion(Clone) (2")));
			Assert.Contains("sprite rageLabel2", s);
			Assert.Contains("sprite rageBtn2", s);
			Assert.DoesNotContain("rageLabel1", s);
		}

		[Fact]
		public void ACornerTeamKeepsItsSecondGoalsHpAndLosesTheLastHitGoalOnTime()
		{
			// P1 rallies alone, aiming up and down in turn, until the top goal's 3 hp are gone; then time runs out.
			string rally = string.Concat(Enumerable.Repeat("press J;hold W;wait 0.016;release W;wait 0.08;press J;hold S;wait 0.016;release S;wait 0.08;", 100));
			using var game = Play(Versus("", "D;D;D;D") + "wait 5;hold D;wait 0.5;release D;" + rally + "wait 76;show");
			string s = game.Shows[0];
			Assert.Equal(2, Count(s, "hpIcon2_"));
			Assert.Contains("sprite iconWin1_0 (-3, 12.4): winTeam1", s);
			Assert.DoesNotContain("goalCorner(Clone) (22, 6.5)", s);	// shattered
			Assert.Contains("goalCorner(Clone) (22, -10.1)", s);
		}

		[Fact]
		public void TheBonusStageSendsWavesOfMinionsFillsTheScoreIconsAndGoesOn()
		{
			// The arcade's bonus stage (MINIGAME) in the arcade run of ArcadeTests: DJARWANI alone on his planet (Mars), one score
			// slot for each of the 14 minions of all waves; each ends killed or survived, then the rival comes.
			string[] v = ArcadeTests.Run.Value.visits;
			int bonus = Array.FindIndex(v, x => x.StartsWith("ArcadeEnemy") && x.Contains("textName (10, -6): BONUS STAGE"));
			string[] s = v[bonus + 1].Split("in scene ").Skip(1).ToArray();
			Assert.All(s, show => Assert.Equal(14, Count(show, "miniScore")));
			Assert.All(s, show => Assert.Equal(1, Count(show, "character")));
			Assert.Contains("sprite Background (0, 0): sprites1", s[0]);
			Assert.Equal(4, s.Select(show => Count(show, "minion")).First(n => n > 0));	// the first wave
			string[] slots = s[^1].Split('\n').Where(l => l.StartsWith("sprite miniScore")).ToArray();
			Assert.Equal(14, slots.Count(l => l.EndsWith("miniScoreKilled") || l.EndsWith("miniScoreSurvived")));
			Assert.Contains(slots, l => l.EndsWith("miniScoreKilled"));
			Assert.StartsWith("ArcadeEnemy", v[bonus + 2]);
			Assert.Contains("textName (10, -6): BRODIN", v[bonus + 2]);
		}
	}

	[Collection("in-process engine")]	// the stand-in engine is static: tests that run it in this process take turns
	public class CharacterRageTests
	{
		[Theory]
		[InlineData(-5, 0)]
		[InlineData(30, 30)]
		[InlineData(70, 50)]
		public void RageStaysWithinZeroToFifty(int rage, int expected)
		{
			Character chara = new GameObject("chara").AddComponent<Character>();
			chara.SetRage(rage);
			Assert.Equal(expected, chara.rage);
		}
	}
}
