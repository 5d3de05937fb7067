// SelectLanguageFirst: the language choice on a first start (SelectLanguage), then Title.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	/// <summary>
	/// The array's length sets how many Text objects are made, and index i gives the object named
	/// language plus i.
	/// </summary>
	static readonly string[] languageNames = { "English", "Bahasa Indonesia", "日本語", "日本語 (かな)", "한국어", "中文", "Deutsch", "Español", "ไทย", "Français" };

	static void BuildSelectLanguageFirst()
	{
		MainCamera();
		GameObject root = Obj("SelectLanguage");
		SelectLanguage sl = root.AddComponent<SelectLanguage>();
		var values = new Text[languageNames.Length];
		for (int i = 0; i < values.Length; i++) values[i] = Text("language" + i, root.transform, languageNames[i]);
		Set(sl, "LanguageValues", values);
		// The two arrows sit 8 units to either side of the centre.
		Set(sl, "arrows", new[] { SpriteObj("arrowLeft", root.transform, new Vector2(-8, 0)).gameObject, SpriteObj("arrowRight", root.transform, new Vector2(8, 0)).gameObject });
		IconButton button = Obj("button", root.transform, typeof(SpriteRenderer)).AddComponent<IconButton>();
		Fill(button, ("sprites", 2));
		Set(sl, "button", button);
		// Fill runs last, with no counts. The whiteFlash field is then read back by name and
		// hidden, so it must hold a SpriteRenderer by then.
		Fill(sl);
		((SpriteRenderer)Get(sl, "whiteFlash")).gameObject.SetActive(false);
	}
}
