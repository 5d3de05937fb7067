using System.IO;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>Main menu, Options, Credits and Gallery, played through the start program.</summary>
	public class MenuTests
	{
		// To the main menu (its buttons take input once they have slid in) on a first start, and on a later one.
		const string FirstToMenu = "wait 3;press Return;wait 2;press K;wait 3;press Space;wait 4;";
		const string ToMenu = "wait 3;press Return;wait 3;press Space;wait 4;";
		// Main menu entry 3 opens Options, whose rows take input from APPLY once it has opened.
		const string MenuToOptions = "S;S;S;K;wait 3.5;";

		/// <summary>Each key ("S", "K"…) pressed on its own, 0.3 s apart (menus ignore moves for 0.2 s after one); "wait N" kept.</summary>
		static string Save(GameRun game) => File.ReadAllText(Path.Combine(game.SaveDir, "save_data.json")).Replace(" ", "").Replace("\n", "");

		[Theory]
		[InlineData("S;S;S;S;S;S;K", "ArcadeLevelSetting")]	// down past Quit wraps to Arcade
		[InlineData("S;K", "BattleSettings")]
		[InlineData("S;S;K", "Gallery")]
		[InlineData("S;S;S;K", "Options")]
		[InlineData("W;W;K", "Credits")]	// up from Arcade wraps to Quit, then Credits
		[InlineData("W;K", "quit")]
		[InlineData("L", "Title")]
		public void MainMenuWrapsAndEachEntryLeadsToItsScene(string keys, string expected)
		{
			using var game = new GameRun();
			game.Play(FirstToMenu + Keys(keys) + "wait 0.6;show;wait 1.5");
			if (expected == "quit")
			{
				// Still in the menu a moment after the choice: Quit ends the program only after a second.
				Assert.EndsWith("quit\n", game.Output);
				Assert.True(game.Output.IndexOf("in scene MainMenu") < game.Output.IndexOf("quit\n"));
				Assert.Equal("MainMenu", game.Scenes[^1]);
			}
			else
				Assert.Equal(new[] { "MainMenu", expected }, game.Scenes[^2..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void KeyComboUnlocksEveryCharacterAndTheGallery()
		{
			using var game = new GameRun();
			// right, left, right, left, up, down, up, down (the last four also move the menu back to Arcade); then Gallery.
			game.Play(FirstToMenu + Keys("D;A;D;A;W;S;W;S;S;S;K;wait 2") + "show");
			Assert.Contains("achievement unlocked: CHEATER", game.Errors);
			Assert.Contains("text pageText (0, -7): 1 / 20\n", game.Output);
			Assert.Contains("sprite picture (0, 1): itemSprites0", game.Output);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void GalleryBrowsesBothWaysAndGoesBackToTheMenu()
		{
			using var game = new GameRun();
			game.Play(FirstToMenu + Keys("S;S;K;wait 2;A") + "show;" + Keys("D;D") + "show;press F6;wait 1;show;" + Keys("L;wait 1"));
			string[] shows = game.Shows;
			Assert.Contains("pageText (0, -7): 20 / 20  LOCKED", shows[0]);
			Assert.Contains("pageText (0, -7): 2 / 20  LOCKED", shows[1]);
			// The ribbon stays shown in the gallery; its PC icons alternate until F6 picks a pad's.
			Assert.Contains("sprite ribbonBtn0 (-14, -9.5): pcConfirmSprite", shows[1]);
			Assert.Contains("sprite ribbonBtn0 (-14, -9.5): confirmSprites0", shows[2]);
			Assert.Equal(new[] { "Gallery", "MainMenu" }, game.Scenes[^2..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void EachOptionsRowChangesItsValueAndApplyKeepsThemAcrossANewStart()
		{
			using var game = new GameRun();
			// From APPLY down to each row: resolution right, fullscreen, sound left, music left twice, rumble, language right.
			game.Play(FirstToMenu + Keys(MenuToOptions + "S;D;wait 0.3;S;D;wait 0.3;S;A;S;A;A;S;D;S;D;wait 0.3") + "show;" + Keys("S;S;K;wait 1"));
			Assert.Contains("text resolutionText (6, 6): 1600x900", game.Output);
			Assert.Equal(new[] { "Options", "MainMenu" }, game.Scenes[^2..]);
			Assert.Contains("\"language\":\"id\",\"firstBoot\":true", Save(game));
			Assert.Contains("\"rumbleOn\":false,\"volSfx\":0.9,\"volBgm\":0.8,\"currentResolutionIndex\":1,\"isFullScreen\":false", Save(game));

			game.Play(ToMenu + Keys(MenuToOptions) + "show");
			Assert.Contains("settings applied: sound 0.9, music 0.8, screen 1600x900 windowed", game.Errors);
			foreach (string shown in new[] { "resolutionText (6, 6): 1600x900", "fullscreenText (6, 4.2): OFF", "sprite soundslider (5.27, 2.4)",
				"sprite musicslider (4.54, 0.6)", "rumbleOff (6, -1.2): OFF", "language1 (6, -3): Bahasa Indonesia" })
				Assert.Contains(shown, game.Output);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void BackKeepsTheLiveValuesButNotTheScreenChoice()
		{
			using var game = new GameRun();
			game.Play(FirstToMenu + Keys(MenuToOptions + "S;D;wait 0.3;S;S;S;A;L;wait 1"));
			Assert.Equal(new[] { "Options", "MainMenu" }, game.Scenes[^2..]);
			game.Play("wait 1");
			Assert.Contains("settings applied: sound 1, music 0.9, screen 1920x1080 fullscreen", game.Errors);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void ClearSaveDataAsksThenResetsTheSaveButKeepsTheFirstBootDone()
		{
			using var game = new GameRun();
			// Unlock everything, lower the sound, then clear: the question opens, down picks yes.
			game.Play(FirstToMenu + Keys("D;A;D;A;W;S;W;S;" + MenuToOptions + "S;S;S;A;S;S;S;S;K;wait 0.5") + "show;" + Keys("S;K;wait 1;L;wait 1"));
			Assert.Contains("text confirmClearText0 (0, 2): CLEAR ALL SAVE DATA?", game.Output);
			Assert.Contains("confirmed clear save", game.Errors);
			Assert.Equal("{\"language\":\"en\",\"firstBoot\":true,\"charWin\":[false,false,false,false,false,false,false,false,false,false],\"rumbleOn\":true,"
				+ "\"volSfx\":1,\"volBgm\":1,\"currentResolutionIndex\":0,\"isFullScreen\":true}", Save(game));
			game.Play("wait 3;press Return;wait 2");
			Assert.Equal(new[] { "Opening", "Title" }, game.Scenes);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void CreditsShowEachEntryInTurnThenReturnAndPauseLeavesAtOnce()
		{
			using var game = new GameRun();
			game.Play(FirstToMenu + Keys("W;W;K;wait 9.5") + "show;wait 40");
			Assert.Contains("text studioText (0, 6): Alvaren\ntext titleText (0, 2): Game Design\ntext crewText (0, -1): Studio team", game.Output);
			Assert.Contains("THE END", game.Errors);
			Assert.Equal(new[] { "Credits", "MainMenu" }, game.Scenes[^2..]);
			game.Play(ToMenu + Keys("W;W;K;wait 2;Escape;wait 0.5"));
			Assert.Equal(new[] { "Credits", "MainMenu" }, game.Scenes[^2..]);
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}
}
