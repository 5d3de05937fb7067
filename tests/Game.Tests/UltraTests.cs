using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// Each character's ultra in a match through the menus: on Saturn (RING) P1 AKIFU smashes the ball once and it kills
	/// P2's minions until P2, the character under test, has 50 rage; then P2 (arrows, Comma smash, Slash ultra) plays.
	/// The save has every arcade win, so RADEN can be picked (and each pick confirms its music too).
	/// </summary>
	public class UltraTests
	{
		// From P2's first character (NYAMMO) to each character id.
		static readonly string[] pick = { "LeftArrow;LeftArrow;DownArrow", "RightArrow;RightArrow", "LeftArrow;LeftArrow", "", "LeftArrow;LeftArrow;LeftArrow",
			"DownArrow", "LeftArrow;LeftArrow;LeftArrow;DownArrow", "LeftArrow;LeftArrow;LeftArrow;LeftArrow", "RightArrow", "RightArrow;RightArrow;DownArrow",
			"RightArrow;RightArrow;DownArrow;RightArrow" };

		static string Repeat(string commands, int n) => string.Concat(Enumerable.Repeat(commands, n));

		// P2 smashes every 0.6 s.
		static string Smashes(int n) => Repeat("press Comma;wait 0.6;", n);

		/// <summary>Plays to P2's full rage, then the commands; returns what each show printed.</summary>
		static string[] Play(int id, string commands)
		{
			using var game = new GameRun();
			game.WriteSave(0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
			game.Play("wait 3;press Return;wait 3;press Space;wait 4;" + Keys("S;K;wait 3.5;K;wait 4;A;RightArrow;K;wait 2.5;D;D;D;D;D;K;wait 3.2;S;K;K;"
				+ pick[id] + ";Period;Period") + "wait 1.1;wait 5;hold D;wait 0.5;release D;press J;wait 17;" + commands);
			Assert.DoesNotContain("Exception", game.Errors);
			Assert.Equal("Gameplay", game.Scenes[^1]);
			return game.Shows;
		}

		static string Line(string show, string name) => show.Split('\n').FirstOrDefault(l => l.StartsWith("sprite " + name + " ")) ?? "";

		static int Count(string show, string name) => show.Split('\n').Count(l => l.StartsWith("sprite " + name));

		// The ball's position: x, y.
		static float[] Ball(string show) => Line(show, "ball").Split('(', ')')[1].Split(", ").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();

		// Minions on the left (P1's) and right (P2's) side.
		static int Minions(string show, int side) => side == 1 ? Count(show, "minion(Clone) (-") : Count(show, "minion(Clone)") - Count(show, "minion(Clone) (-");

		[Theory]
		// DJARWANI's power ball kills a minion at each hit (2 damage), three so far where a plain ball has killed none.
		[InlineData(2, "bgUltraDJARWANI", "ballPower", 7)]
		// DOLAH's strikes fade the ball out.
		[InlineData(8, "bgUltraDOLAH", "ballTeam2 (alpha 0)", 10)]
		// RADEN performs another's ultra: with seed 1, DJARWANI's.
		[InlineData(10, "RADENFINGERS2", "ballPower", 7)]
		public void StrikesDuringTheUltraChangeTheBallUntilItEnds(int id, string atStart, string during, int enemyMinions)
		{
			string[] s = Play(id, "press Slash;wait 0.1;show;" + Smashes(7) + "show;" + Smashes(10) + "show");
			Assert.Contains(atStart, s[0]);
			Assert.Contains("sprite rageFace(Clone)", s[0]);
			Assert.EndsWith(": " + during, Line(s[1], "ball"));
			Assert.Equal(enemyMinions, Minions(s[1], 1));
			Assert.EndsWith(": ballTeam2", Line(s[2], "ball"));	// ended: later strikes give a plain ball
			Assert.Equal(0, Count(s[2], "bgUltra"));
		}

		[Fact]
		public void TuminisUltraRevivesHisDeadMinionsWhenHisBallKillsOnlyWhileItLasts()
		{
			// Rallying first leaves P1's minions at 1 hp, so the ultra's strikes kill.
			string[] s = Play(1, Smashes(14) + "press Slash;" + Smashes(2) + "wait 0.2;show;" + Smashes(8) + "show;" + Smashes(14) + "show");
			Assert.Contains("sprite SNATCH2(Clone)", s[0]);
			Assert.Contains("sprite SNATCHPART(Clone)", s[0]);
			Assert.Equal((8, 7), (Minions(s[1], 1), Minions(s[1], -1)));
			Assert.Equal((4, 7), (Minions(s[2], 1), Minions(s[2], -1)));
		}

		[Fact]
		public void NyammosSmashReachesABallFarAheadDuringTheUltraOnly()
		{
			string[] s = Play(3, "press Slash;wait 2;press Comma;wait 0.1;show;wait 7;press Comma;wait 0.1;show");
			Assert.Contains("sprite AIRSMASH2IDLE(Clone) (12, -1.9)", s[0]);
			Assert.Contains("sprite AIRSMASH2HIT(Clone) (-5.4, -1.9)", s[0]);	// 17 ahead of NYAMMO
			Assert.EndsWith(": ballTeam2", Line(s[0], "ball"));
			Assert.True(Ball(s[1])[0] < 5);
			Assert.Equal(0, Count(s[1], "AIRSMASH2"));
		}

		[Fact]
		public void RobinsDoppelgangerMirrorsHisVerticalMovesAndStrikesTheBallUntilTheEnd()
		{
			// ROBIN goes up; P1, holding down, sends the ball low past the doppelganger, who strikes it as ROBIN smashes.
			string[] s = Play(4, "press Slash;wait 0.1;hold UpArrow;wait 0.26;release UpArrow;hold S;" + Repeat("press J;press Comma;wait 0.3;", 4) + "show;wait 7;show");
			Assert.Contains("sprite character(Clone) (12.5, 3.84): ROBIN2", s[0]);
			Assert.Contains("sprite doppelganger (12.5, -7.64): ROBIN2", s[0]);
			Assert.Contains("sprite PLAYERSMASH2(Clone) (13.06, -5.37)", s[0]);
			Assert.EndsWith("(6.34, -5.37): ballTeam2", Line(s[0], "ball"));
			Assert.Equal(0, Count(s[1], "doppelganger"));
		}

		[Fact]
		public void BudisWindBlowsTheOtherTeamBackAndStopsWithTheUltra()
		{
			string[] s = Play(6, "press Slash;wait 4;show;wait 5;show");
			Assert.Equal(2, Count(s[0], "GLOBALWIND2(Clone)"));
			Assert.NotEqual(0, Count(s[0], "MINIWIND2(Clone)"));
			Assert.Contains("sprite character(Clone) (-21.5, -1.9): AKIFU1", s[0]);	// from -2.5 to his back wall without a key
			Assert.Equal(0, Count(s[1], "GLOBALWIND") + Count(s[1], "MINIWIND"));
		}

		[Fact]
		public void YayuksBookWallsTurnTheBallBackAndShatterAtTheEnd()
		{
			// A wall ahead at the start; YAYUK goes up and a second press adds one there. Shown every 0.5 s.
			string[] s = Play(7, "press Slash;" + Repeat("wait 0.5;show;", 6) + "hold UpArrow;wait 0.3;release UpArrow;press Slash;" + Repeat("wait 0.5;show;", 16));
			Assert.All(s[..6], show => Assert.Equal(1, Count(show, "bookWall (9, -1.9)")));
			Assert.All(s[6..19], show => Assert.Contains("sprite bookWall (9, 5.7)", show));
			Assert.All(s[..19], show => Assert.True(Ball(show)[0] < 9));
			Assert.Contains("sprite BOOKWALLSHATTER2(Clone) (9, 5.7)", s[19]);
			Assert.Equal(0, Count(s[19], "bookWall"));
			Assert.True(Ball(s[21])[0] > 9);
		}

		[Fact]
		public void DonnasBlackHolesPullTheBallForAMomentAtEachPress()
		{
			string[] s = Play(9, "hold UpArrow;wait 0.1;release UpArrow;press Slash;wait 0.1;show;wait 1.9;show;press Slash;wait 0.1;show;wait 7;show");
			Assert.Contains("sprite BLACKHOLE2(Clone) (12.25, 0.9)", s[0]);
			Assert.Contains("(12.25, 0.9): DONNA2", s[0]);
			Assert.True(Ball(s[1])[1] > 5);	// drawn up off its row at y -1.9
			Assert.Equal(0, Count(s[1], "BLACKHOLE"));	// gone after 1.5 s
			Assert.Equal(1, Count(s[2], "BLACKHOLE2"));
			Assert.Equal(0, Count(s[3], "BLACKHOLE"));
		}
	}
}
