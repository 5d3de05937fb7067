using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>Bots: their behaviour tree, versus matches against them, and the attract match of an idle title screen.</summary>
	[Collection("in-process engine")]	// the stand-in engine is static: tests that run it in this process take turns
	public class BotTests
	{

		static Character Chara(Gameplay game, int side, int id, Vector2 pos)
		{
			Team team = game.teams[side == 1 ? 0 : 1] = new Team(side);
			team.goal = new GameObject("goal").AddComponent<Goal>();
			team.goal.transform.position = new Vector2(-side * 22, 0);
			Character chara = new GameObject("chara").AddComponent<Character>();
			chara.id = id;
			chara.team = team;
			chara.transform.position = pos;
			team.chars.Add(chara);
			return chara;
		}

		[Fact]
		public void TheTreeSmashesWhileTheBallIsInRangeAndOtherwiseSteersThenDashes()
		{
			Gameplay game = new GameObject("game").AddComponent<Gameplay>();
			GameObject ball = new GameObject("ball");
			ball.AddComponent<Rigidbody2D>();
			game.ball = ball.AddComponent<Ball>();
			// The ball far ahead and above: steering toward it and dashing always pass at level 5 (every roll passes).
			ball.transform.position = new Vector2(80, 9);
			Character me = Chara(game, 1, 0, new Vector2(-12, 0));
			Chara(game, -1, 1, new Vector2(-5, 3));	// 7 ahead and 3 above: navigating a smash steers down, away from him
			Bot bot = new Bot(game, me, 5);

			me.isBallInRange = true;
			bot.Update();	// the in-range sequence goes on to the smash selector, whose press succeeds: the root stops there
			Assert.Equal((true, false, 0, 0), (bot.smashDown, bot.smashUp, bot.inputH, bot.inputV));
			bot.Update();	// held: the press fails, so the selector tries the unpress sequence, which goes on to navigate
			Assert.Equal((false, true, 0, -1), (bot.smashDown, bot.smashUp, bot.inputH, bot.inputV));
			me.isBallInRange = false;
			bot.Update();	// out of range: that sequence stops before the press; the root moves on: steer, then dash
			Assert.Equal((false, 1, 1, true), (bot.smashDown, bot.inputH, bot.inputV, bot.dash));
			bot.Update();	// steering waits 0.1 s: both set-direction children fail, the move sequence stops before its dash
			Assert.Equal((false, false, 1, 1), (bot.smashDown, bot.dash, bot.inputH, bot.inputV));
		}

		// bots: how many Bot logs match; each round makes its bots again (two rounds here).
		[Theory]
		// 1 VS 1, player 1 on the left picks DJARWANI and stands still; the bot, NYAMMO, at level 5 (left from 1 wraps).
		[InlineData("", "K;wait 0.3;K;A;K", "ID: 3 .* Level: 5", 2, 13)]
		// 2 VS 2 at level 1: player 1's partner AKIFU (a second DJARWANI is refused), DOLAH and BRODIN on the right.
		[InlineData("W;W;D;S;S", "K;wait 1;D;wait 0.3;K;wait 0.5;K;wait 1;D;wait 0.3;K;wait 0.5;K;wait 1;S;wait 0.6;K;wait 0.6;K", "ID: [058] .* Level: 1", 6, 25)]
		public void BotsChaseTheBallAndStrikeItIntoTheIdleSidesGoalUntilTheyWinTheMatch(string players, string chars, string bot, int bots, int firstLook)
		{
			using var game = new GameRun();
			game.WriteSave();
			game.Play("wait 3;press Return;wait 3;press Space;wait 4;" + Keys("S;K;wait 3.5;" + players + ";K;wait 4;A;K;wait 2.5;K;wait 3.2;"
				+ chars + ";wait " + firstLook + ";show;wait 40;show"));
			string[] s = game.Shows;
			Assert.Equal(bots, Regex.Matches(game.Errors, bot).Count);
			Assert.Matches("character\\(Clone\\) \\([1-9][0-9.]*, [-0-9.]+\\): (NYAMMO|DOLAH|BRODIN)2", s[0]);	// chased the ball forward
			Assert.DoesNotContain("hpIcon1_4", s[0]);	// and scored before the first look
			Assert.Contains("sprite hpIcon2_4", s[0]);
			Assert.Contains("iconWin2_1 (4.3, 12.4): winTeam2", s[1]);
			Assert.Contains("text rematch (0, 2): REMATCH", s[1]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void AnIdleTitleStartsABotMatchThatAKeyEndsWithScoresResetAndThatEndsByItselfAtOpening()
		{
			using var game = new GameRun();
			// Language, then the title left alone for its botBattleDelay (15 s); the first round runs out of time.
			// A key in its second round goes back to the title; the next bot match, left alone, ends at Opening.
			game.Play("wait 3;press Return;wait 2;press K;wait 20;show;wait 110;show;press Space;wait 18;show;wait 300");
			string[] s = game.Shows;
			Assert.Equal(new[] { "Title", "Gameplay", "Gameplay", "Title", "Gameplay", "Gameplay", "Opening", "Title" }, game.Scenes[2..10]);
			Assert.Contains("sprite textPress (0, -10): sprites0", s[0]);
			Assert.Equal(2, Regex.Matches(s[0], "pointerCPU").Count);
			Assert.Contains(": goalCircle\n", s[0]);	// a random mode and characters each round
			Assert.Contains(": TUMINI1\n", s[0]);
			Assert.Contains(": BUDI2\n", s[1]);
			Assert.Contains("iconWin2_0 (3, 12.4): winTeam2", s[1]);
			Assert.Contains("sprite numberRound (13, 24): number2", s[1]);
			Assert.Contains("iconWin2_0 (3, 12.4): winNone", s[2]);	// the key's EndBotFight cleared scores and rounds
			Assert.Contains("): number1\n", s[2]);
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}
}
