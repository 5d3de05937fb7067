using System;
using UnityEngine;

/// <summary>
/// The texts and fonts of the language saved in SaveData, read from GameData/Text/text_<language>.
/// SaveData calls LoadTextData whenever its data is loaded or reset, so the texts are there before
/// the first menu reads them; the language screens call it again after a change.
/// </summary>
public class TextData : MonoBehaviour
{
	public static TextData instance;

	public TextDataJson data;
	public TextCharDataJson charData;

	// One font per language group: 0 Latin (en, id, de, es, fr), 1 jp, 2 jt, 3 ko and ch, 4 th, 5 ar.
	public Font[] fonts;		// 6
	public Font[] storyFonts;	// 6
	// The fixed font of the last credits section.
	public Font normal;

	public Font currentFont;
	public Font currentStoryFont;

	string fileName = "text_";

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Synchronous: callers read data and the fonts right after it. The first load also renames
	/// charDict's keys to the characters' names in this text (GameData.UpdateCharDict), by which
	/// rivalDialogue names its speakers.
	/// </summary>
	public void LoadTextData()
	{
		TextAsset text = Resources.Load<TextAsset>("GameData/Text/" + fileName + SaveData.instance.data.language);
		// A language without its own file reads the English one.
		if (text == null)
			text = Resources.Load<TextAsset>("GameData/Text/" + fileName + "en");

		TextJson json = JsonUtility.FromJson<TextJson>(text.text);
		data = json.data;
		charData = json.charData;

		GameData.instance.UpdateCharDict();
		currentFont = fonts[LanguageGroup()];
		currentStoryFont = storyFonts[LanguageGroup()];
	}

	int LanguageGroup()
	{
		switch (SaveData.instance.data.language)
		{
			case "jp":
				return 1;
			case "jt":
				return 2;
			case "ko":
			case "ch":
				return 3;
			case "th":
				return 4;
			case "ar":
				return 5;
			default:
				return 0;
		}
	}

	// Arabic takes the Latin value in the five-argument form.
	public int CustomTxtSize(int latin, int jp, int jt, int kor, int th)
	{
		return CustomTxtSize(latin, jp, jt, kor, th, latin);
	}

	public int CustomTxtSize(int latin, int jp, int jt, int kor, int th, int ar)
	{
		int[] sizes = { latin, jp, jt, kor, th, ar };
		return sizes[LanguageGroup()];
	}

	public int TextBigFontSize()
	{
		return CustomTxtSize(200, 130, 130, 150, 170);
	}

	public int GetBigTextOutlineSize()
	{
		return CustomTxtSize(20, 10, 10, 10, 17);
	}

	public int GetSmallTextOutlineSize()
	{
		return CustomTxtSize(8, 5, 5, 5, 7);
	}

	public bool IsArabText()
	{
		return SaveData.instance.data.language == "ar";
	}

	public bool IsKanjiText()
	{
		string lang = SaveData.instance.data.language;
		return lang == "jp" || lang == "jt" || lang == "ch";
	}

	public bool IsEuropeanText()
	{
		string lang = SaveData.instance.data.language;
		return lang == "de" || lang == "es" || lang == "fr";
	}
}

[Serializable]
public class TextJson
{
	public TextDataJson data;
	public TextCharDataJson charData;
}

[Serializable]
public class TextDataJson
{
	public string title;
	public string switchtitle;
	public string[] mainmenu;
	public string[] options;
	public string[] cleartext;
	public string[] button;
	public string[] battlesetting;
	public string[] team;
	public string[] stage;
	public string[] mode;
	public string[] selectBGM;
	public string difficulty;
	public string[] level;
	public TextStoryJson[] prologue;
	public TextStoryJson[] epilogue;
	public TextRivalJson[] rivalDialogue;
	public string[] matchmenu;
	public string[] bonus;
	public string bonusStage;
	public string hitminion;
}

[Serializable]
public class TextStoryJson
{
	public string[] texts;
}

[Serializable]
public class TextRivalJson
{
	// charDict keys (the characters' names) of the two speakers; texts alternate between them, characters[0] first.
	public string[] characters;
	public string[] texts;
}

[Serializable]
public class TextCharDataJson
{
	public string power;
	public string speed;
	public string atk_range;
	public string atk_speed;
	public TextCharJson[] character;
}

[Serializable]
public class TextCharJson
{
	public string name;
	public string ultraName;
}
