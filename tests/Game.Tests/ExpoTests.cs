using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>The show-floor builds (game_data's expoMode or demoVersion set in a copy of the data) and MainMenuExpo.</summary>
	public class ExpoTests
	{
		// From a start with the language chosen to the title, which takes input 1 s after it opens.
		const string ToTitle = "wait 3;press Return;wait 2;";

		/// <summary>A game whose data has the given build flag set and whose save has the language chosen and these wins.</summary>
		static GameRun Game(string flag, out string args, bool allWins = false)
		{
			var game = new GameRun();
			args = game.DataWith("\"" + flag + "\": false", "\"" + flag + "\": true");
			game.WriteSave(allWins ? Enumerable.Range(0, 10).ToArray() : new int[0]);
			return game;
		}


		[Fact]
		public void TheCountdownAfterTheFirstReadySideFillsTheOtherWithABotAndGoesToStageSelect()
		{
			using var game = Game("expoMode", out string args);
			// F6 (platform PC to XBOX); player 1 readies with confirm (K); F6 (PS4) redraws only the unready label; nobody takes
			// the right side; StageSelect's first planet, then CharSelect.
			game.Play(ToTitle + "show;press F6;press K;press F6;wait 1.1;show;wait 4;show;wait 4;press K;wait 3.2;show", args);
			string[] s = game.Shows;
			Assert.Contains("text textVersion (0, 0): VER.1.0.0.EXPO", s[0]);
			Assert.Contains("sprite labelPress0 (-10, -6): sprites6", s[1]);	// the ready picture
			Assert.Contains("sprite labelPress1 (10, -6): sprites3", s[1]);	// PS4's right prompt
			Assert.Contains("text textCountdown (0, 0): 5", s[1]);
			Assert.Contains("text textBot (0, 0): BOT JOINS IN", s[1]);
			Assert.Contains("text textCountdown (0, 0): 1", s[2]);
			Assert.Contains("text textControl0 (-14, -3): P1", s[3]);
			Assert.Contains("text textControl1 (14, -3): COM", s[3]);
			Assert.Equal(new[] { "Title", "StageSelect", "CharSelect" }, game.Scenes[^3..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void ADecidedMatchGoesToThanksAndThenBackToTheTitle()
		{
			using var game = Game("expoMode", out string args);
			const string Smash = "wait 5;hold D;wait 0.5;release D;press J;";
			// Both sides ready as players (K, Period); the first planet; P1 AKIFU, P2 TUMINI (the music is skipped in expo);
			// a key past the how-to screen; P1 wins both rounds (maxScore 2): Thanks about 30 s after the second smash.
			game.Play(ToTitle + "press K;wait 0.5;press Period;wait 5;press K;wait 3.2;press S;wait 0.3;press K;wait 0.3;"
				+ "press RightArrow;wait 0.3;press RightArrow;wait 0.3;press Period;wait 3.5;press K;wait 1;" + Smash + "wait 40;" + Smash + "wait 31.5;show;wait 6;show", args);
			Assert.Contains("text textThanks (0, 0): THANK YOU FOR PLAYING!", game.Shows[^2]);
			Assert.Contains("sprite logoRensarex", game.Shows[^1]);	// the title comes back with its splash
			Assert.Equal(new[] { "Title", "StageSelect", "CharSelect", "Gameplay", "Gameplay", "Thanks", "Title" }, game.Scenes[^7..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void TheDemoShowsItsVersionAndKeepsNeptuneAndRadenLockedWhateverTheWins()
		{
			using var game = Game("demoVersion", out string args, allWins: true);
			// Versus with the defaults, P1 on the left; left of Earth; past the planet, down-left from slot 0 (RADEN's slot).
			game.Play(ToTitle + "show;press Space;wait 4;press S;wait 0.3;press K;wait 3.5;press K;wait 4;press A;wait 0.3;press K;wait 2.5;"
				+ "press A;wait 0.3;show;press D;wait 0.3;press K;wait 3.2;press A;wait 0.3;press A;wait 0.3;press S;wait 0.3;show", args);
			string[] s = game.Shows;
			Assert.Contains("text textVersion (0, 0): VER.1.0.0.DEMO", s[0]);
			Assert.Contains("text planetName (0, -5): SATURN", s[1]);
			Assert.Contains("text textName0 (-14, -4): BUDI", s[2]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void MainMenuExpoReadiesEachSideWithItsKeyOnceTheSplashIsOver()
		{
			using var game = new GameRun();
			// Y during the splash does nothing; then Smash1 (J) readies the left side and O the right one.
			game.Play("wait 1;show;press Y;wait 7;show;press J;wait 0.3;show;press O;wait 0.3;show", "MainMenuExpo");
			string[] s = game.Shows;
			Assert.Contains("sprite logoRensarex (0, 0): logoRensarex", s[0]);
			Assert.Contains("sprite labelPress0 (-10, -6): sprites0", s[1]);
			Assert.Contains("sprite labelPress0 (-10, -6): sprites2", s[2]);
			Assert.Contains("sprite labelPress1 (10, -6): sprites1", s[2]);
			Assert.Contains("sprite labelPress1 (10, -6): sprites3", s[3]);
			Assert.Equal(new[] { "MainMenuExpo" }, game.Scenes);
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}
}
