/*
 * Checks that TextData sorts language codes into groups: CustomTxtSize returns the argument for
 * the saved language's group, and IsKanjiText, IsEuropeanText and IsArabText pick out jp, de and
 * ar. Each case builds fresh SaveData and TextData objects holding its language and points both
 * static instance fields at them before calling in.
 */
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>TextData's language groups, which pick sizes, fonts and layout per language.</summary>
	[Collection("in-process engine")]	// the stand-in engine is static: tests that run it in this process take turns
	public class TextDataTests
	{
		static TextData Make(string language)
		{
			var save = new GameObject("save").AddComponent<SaveData>();
			save.data = new SaveDataJson { language = language };
			SaveData.instance = save;
			var text = new GameObject("text").AddComponent<TextData>();
			TextData.instance = text;
			return text;
		}

		[Theory]
		[InlineData("en", 1, 1)] [InlineData("jp", 2, 2)] [InlineData("jt", 3, 3)] [InlineData("ko", 4, 4)] [InlineData("th", 5, 5)] [InlineData("ar", 6, 1)]
		public void CustomTxtSizePicksTheLanguageGroupsArgument(string language, int six, int five)
		{
			TextData text = Make(language);
			// The ar row shows a fallback: given six arguments Arabic takes the sixth, given five
			// it gets the first.
			Assert.Equal(six, text.CustomTxtSize(1, 2, 3, 4, 5, 6));
			Assert.Equal(five, text.CustomTxtSize(1, 2, 3, 4, 5));
		}

		[Theory]
		[InlineData("jp", true, false, false)] [InlineData("de", false, true, false)] [InlineData("en", false, false, false)] [InlineData("ar", false, false, true)]
		public void KanjiEuropeanAndArabicLanguages(string language, bool kanji, bool european, bool arab)
		{
			TextData text = Make(language);
			Assert.Equal(kanji, text.IsKanjiText());
			Assert.Equal(european, text.IsEuropeanText());
			Assert.Equal(arab, text.IsArabText());
		}
	}
}
