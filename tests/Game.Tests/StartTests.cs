using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>Start, first-start language choice and the title screen, played through the start program.</summary>
	public class StartTests
	{
		[Fact]
		public void FirstStartPlaysTheOpeningThenSavesTheChosenLanguageAndReachesTitle()
		{
			using var game = new GameRun();
			// The opening runs to its end on the music's clock; left wraps from English to the last language.
			game.Play("wait 42;press A;wait 1;press K;wait 2");
			Assert.Equal(new[] { "Opening", "SelectLanguageFirst", "Title" }, game.Scenes);
			string save = File.ReadAllText(Path.Combine(game.SaveDir, "save_data.json"));
			Assert.Contains("\"language\": \"fr\"", save);
			Assert.Contains("\"firstBoot\": true", save);
			Assert.DoesNotContain("Exception", game.Errors);
		}

		[Fact]
		public void SecondStartSkipsTheLanguageChoice()
		{
			using var game = new GameRun();
			game.Play("wait 3;press Return;wait 2;press K;wait 2");
			Assert.Equal(new[] { "Opening", "SelectLanguageFirst", "Title" }, game.Scenes);
			game.Play("wait 3;press Return;wait 3;show");
			Assert.Equal(new[] { "Opening", "Title" }, game.Scenes);
			Assert.Contains("text textPress (0, 0): PRESS ANY KEY", game.Output);
		}

		[Fact]
		public void TitleLeavesForMainMenuOnAKeyQuitsOnEscapeAndStartsTheAttractMatchWhenIdle()
		{
			using var game = new GameRun();
			game.Play("wait 3;press Return;wait 2;press K;wait 3;press Space;wait 2");
			Assert.Equal("MainMenu", game.Scenes[^1]);
			game.Play("wait 3;press Return;wait 3;press Escape;wait 1");
			Assert.EndsWith("quit\n", game.Output);
			game.Play("wait 3;press Return;wait 3;wait 16");
			Assert.Equal("Gameplay", game.Scenes[^1]);
		}
	}
}
