using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>The versus setup (BattleSettings, TeamSelect, StageSelect, CharSelect) into a match, played through the start program.</summary>
	public class VersusSetupTests
	{
		// From a later start to BattleSettings (main menu entry 1), which takes input from PROCEED once it has opened.
		const string ToSettings = "wait 3;press Return;wait 3;press Space;wait 4;press S;wait 0.3;press K;wait 3.5;";
		// PROCEED with the defaults (1 VS 1); TeamSelect's first opening rebuilds its icons once, so it takes input after 3.6 s.
		const string ToTeams = ToSettings + "press K;wait 4;";
		// Player 1 (keys A/D) joins the left team, confirm (a bot fills the right), then the first planet.
		const string ToChars = ToTeams + "press A;wait 0.3;press K;wait 2.5;press K;wait 3.2;";

		/// <summary>A game whose save has the language chosen and the given characters' arcade wins.</summary>
		static GameRun Game(params int[] wins)
		{
			var game = new GameRun();
			game.WriteSave(wins);
			return game;
		}


		[Fact]
		public void BattleSettingsWrapsAndItsFormatReachesTeamSelectAndBackLeadsToTheMenu()
		{
			using var game = Game();
			// Down from PROCEED wraps to PLAYERS, left from 1 VS 1 wraps to 2 VS 1, up from PLAYERS wraps to PROCEED.
			game.Play(ToSettings + Keys("S;A;W;K;wait 4;show;L;wait 2.5;L;wait 1.5"));
			string teams = game.Shows[0];
			// 2 VS 1: two slots on the left, one on the right (its second slot is moved off screen).
			Assert.Contains("text textCom0 (-10, 4): COM", teams);
			Assert.Contains("text textCom2 (-10, 0): COM", teams);
			Assert.Contains("text textCom1 (10, 2): COM", teams);
			Assert.Contains("text textCom3 (-40, 0): COM", teams);
			Assert.Equal(new[] { "MainMenu", "BattleSettings", "TeamSelect", "BattleSettings", "MainMenu" }, game.Scenes[^5..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void TeamSelectRefusesAFullTeamAndFillsTheEmptySlotsWithBots()
		{
			using var game = Game();
			// Player 1 takes the left; player 2 (arrows) cannot join it in 1 VS 1; player 1 moves over to the right.
			game.Play(ToTeams + Keys("A;LeftArrow;show;D;D;show;K;wait 2.5;K;wait 3.2;show"));
			string[] shows = game.Shows;
			Assert.Contains("sprite iconControl(Clone) (-10, 2): iconControlSprites0", shows[0]);
			Assert.Contains("sprite iconControl(Clone) (0, 0): iconControlSprites1", shows[0]);
			Assert.Contains("sprite iconControl(Clone) (10, 2): iconControlSprites0", shows[1]);
			Assert.Contains("sprite iconControl(Clone) (0, 0): iconControlSprites1", shows[1]);
			// In CharSelect the left slot is a bot and the only human is player 1, on the right.
			Assert.Contains("text textControl0 (-14, -3): COM", shows[2]);
			Assert.Contains("text textControl1 (14, -3): P1", shows[2]);
			Assert.Equal(new[] { "TeamSelect", "StageSelect", "CharSelect" }, game.Scenes[^3..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void ALockedPlanetRefusesConfirmAndTheRandomOnePicksAnUnlockedOne()
		{
			using var game = Game();
			// A build where Venus (BUMPER) is still locked.
			string resources = Path.Combine(game.SaveDir, "Resources");
			foreach (string f in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Assets", "Resources"), "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(resources, Path.GetRelativePath(Path.Combine(System.AppContext.BaseDirectory, "Assets", "Resources"), f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			string data = Path.Combine(resources, "GameData", "game_data.json");
			File.WriteAllText(data, File.ReadAllText(data).Replace("\"BUMPER\", ", ""));

			// Earth, right to Mars and Venus, confirm (refused), right to the random planet, confirm.
			game.Play(ToTeams + Keys("A;K;wait 2.5;D;D;K;wait 1;show;D;wait 1;show;K;wait 1.5;show"), "--resources \"" + resources + "\"");
			string[] shows = game.Shows;
			Assert.StartsWith("StageSelect", shows[0]);
			Assert.Contains("text planetName (0, -5): LOCKED", shows[0]);
			Assert.Contains("sprite Background (0, 0): sprites2", shows[0]);
			Assert.Contains("text planetName (0, -5): RANDOM", shows[1]);
			// Stars keep spawning and go back to the pool when they reach the centre: only the flying ones are shown.
			int stars = Regex.Matches(shows[1], "sprite CHARSTAR").Count;
			Assert.InRange(stars, 3, 15);
			Assert.StartsWith("CharSelect", shows[2]);
			Assert.Matches("sprite Background \\(0, 0\\): sprites[0134]\n", shows[2]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Theory]
		[InlineData(false, "SATURN")]
		[InlineData(true, "NEPTUNE")]
		public void NeptuneJoinsThePlanetsOnceAnyCharacterHasAWin(bool win, string leftOfEarth)
		{
			using var game = win ? Game(4) : Game();
			game.Play(ToTeams + Keys("A;K;wait 2.5;A;show;L;wait 1"));
			Assert.Contains("text planetName (0, -5): " + leftOfEarth, game.Output);
			Assert.Equal(new[] { "StageSelect", "TeamSelect" }, game.Scenes[^2..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Theory]
		[InlineData("A;A;A", "TUMINI")]	// the top row wraps left from slot 0 to slot 6
		[InlineData("S;D;D;D;D", "BUDI")]	// down from DJARWANI, then right along the bottom row wraps to slot 7
		[InlineData("A;A;S", "BUDI")]	// below slot 0 is slot 7 while RADEN is locked
		[InlineData("A;A;S", "RADEN", 0, 1, 2, 3, 4, 5, 6, 7, 8, 9)]	// and RADEN's slot once every character has a win
		public void ThePointerMovesOverTheAvatarGrid(string keys, string name, params int[] wins)
		{
			using var game = Game(wins);
			game.Play(ToChars + Keys(keys + ";show"));
			Assert.Contains("text textName0 (-14, -4): " + name + "\n", game.Output);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void TheRandomSlotPicksACharacterBackDeselectsItAndBackAgainLeavesForStageSelect()
		{
			using var game = Game();
			game.Play(ToChars + Keys("D;K;show;L;show;L;wait 1"));
			string[] shows = game.Shows;
			Assert.Contains("text textReady0 (-14, -5): READY", shows[0]);
			Assert.Matches("text textName0 \\(-14, -4\\): [A-Z]+\n", shows[0]);
			Assert.Contains("sprite mugShot0 (-14, 2): sprites", shows[0]);
			// The bot's turn had begun; back undoes the player's pick.
			Assert.DoesNotContain("READY", shows[1]);
			Assert.Equal(new[] { "CharSelect", "StageSelect" }, game.Scenes[^2..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void AOneHumanMatchPicksCharactersMusicAndTheBotsLevelAndGameplayPlaysThem()
		{
			// DJARWANI (the first slot player 1 points at) has a win, so its music can be chosen.
			using var game = Game(2);
			// Rounds: up to ROUNDS, left twice (2, 1, wraps to 3), down to PROCEED. Player 1 on the left. Mars.
			game.Play(ToSettings + Keys("W;A;A;S;K;wait 4;A;K;wait 2.5;D;K;wait 3.2")
				// DJARWANI, music to CHIPTUNE, confirm; then (once the bot's pointer has slid in) right to DOLAH for the bot,
				// confirm, level left from 1 wraps to 5, confirm.
				+ Keys("K;D;show;K;wait 0.3;D;K;A;show;K;wait 2;show"));
			string[] shows = game.Shows;
			Assert.Contains("text bgmText (-14, -7): CHIPTUNE", shows[0]);
			Assert.Contains("text textLevel (14, -6): LVL: 5", shows[1]);
			Assert.Equal(new[] { "CharSelect", "Gameplay" }, game.Scenes[^2..]);
			// Gameplay has Mars and its mode (CIRCLE), the chosen characters, three rounds to win, the bot at level 5 and
			// player 1's chiptune.
			Assert.Contains("sprite Background (0, 0): sprites1\n", shows[2]);
			Assert.Contains(": goalCircle\n", shows[2]);
			Assert.Contains(": DJARWANI1\n", shows[2]);
			Assert.Contains(": DOLAH2\n", shows[2]);
			Assert.Contains("iconWin1_2", shows[2]);
			Assert.DoesNotContain("iconWin1_3", shows[2]);
			Assert.Matches("ID: 8 \\|.*\\| Level: 5\n", game.Errors);
			Assert.Contains("achievement unlocked: RETRO_HEAD", game.Errors);
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}
}
