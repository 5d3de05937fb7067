// Options: the PC panel (resolution, fullscreen, sound, music, rumble, language, clear save data, apply) and the
// console one, both off until Options turns its panel on; the clear-save prompt starts closed.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildOptions()
	{
		MainCamera();
		GameObject root = Obj("Options");
		Options options = root.AddComponent<Options>();
		Set(options, "optionPC", OptionPanel("optionPC", root.transform).transform);
		Set(options, "optionConsole", OptionPanel("optionConsole", root.transform).transform);
		Set(options, "labelOptions", SpriteObj("labelOptions", root.transform, new Vector2(0, 8.5f)).gameObject);

		SpriteRenderer prompt = SpriteObj("confirmationScreen", root.transform);
		prompt.transform.localScale = new Vector3(0.1f, 0, 0.1f);
		Set(options, "confirmationScreen", prompt.transform);
		// The question, then the choices: clearOptions[0] (yes) clears, [1] (no) cancels.
		var confirm = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			confirm[i] = Text("confirmClearText" + i, root.transform);
			confirm[i].rectTransform.anchoredPosition = new Vector2(0, 2 - i * 2);
			confirm[i].gameObject.SetActive(false);
		}
		Set(options, "confirmClearText", confirm);
		Set(options, "clearOptions", new[] { confirm[1], confirm[2] });

		BlackRibbon ribbon = MenuRibbon(root.transform);
		Set(options, "blackRibbon", ribbon);
		Set(options, "ribbon", ribbon);
		Fill(options);
	}

	/// <summary>One options panel: eight row labels, arrows for rows 0-5 (all at the same x), the values beside them.</summary>
	static OptionContent OptionPanel(string name, Transform parent)
	{
		GameObject panel = Obj(name, parent);
		OptionContent oc = panel.AddComponent<OptionContent>();
		oc.optionFrame = SpriteObj("optionFrame", panel.transform).transform;
		oc.menu = new Text[8];
		for (int i = 0; i < 8; i++)
		{
			oc.menu[i] = Text("menu" + i, panel.transform);
			oc.menu[i].rectTransform.anchoredPosition = new Vector2(-8, 6 - i * 1.8f);
		}
		oc.leftArrow = new GameObject[6];
		oc.rightArrow = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			oc.leftArrow[i] = SpriteObj("leftArrow" + i, panel.transform, new Vector2(2, 6 - i * 1.8f)).gameObject;
			oc.rightArrow[i] = SpriteObj("rightArrow" + i, panel.transform, new Vector2(10, 6 - i * 1.8f)).gameObject;
		}
		oc.resolutionText = Text("resolutionText", Obj("resolution", new Vector2(6, 6), panel.transform).transform);
		oc.fullscreenText = Text("fullscreenText", Obj("fullscreen", new Vector2(6, 4.2f), panel.transform).transform);
		oc.soundslider = Slider("sound", panel.transform, 2.4f, out oc.soundSliderColor);
		oc.musicslider = Slider("music", panel.transform, 0.6f, out oc.musicSliderColor);
		Transform rumble = Obj("rumble", new Vector2(6, -1.2f), panel.transform).transform;
		oc.rumbleValues = new[] { Text("rumbleOff", rumble, "OFF"), Text("rumbleOn", rumble, "ON") };
		Transform language = Obj("language", new Vector2(6, -3), panel.transform).transform;
		oc.LanguageValues = new Text[languageNames.Length];
		for (int i = 0; i < languageNames.Length; i++) oc.LanguageValues[i] = Text("language" + i, language, languageNames[i]);
		Fill(oc);
		panel.SetActive(false);
		return oc;
	}

	/// <summary>A volume bar: its slider (moved by the value) and its two looks, idle (0) and highlighted (1).</summary>
	static Transform Slider(string name, Transform parent, float y, out GameObject[] colors)
	{
		// Options moves the slider by -14.6 a step in the bar's units: 0.05 brings that to 0.73.
		Transform bar = Obj(name + "Bar", new Vector2(6, y), parent).transform;
		bar.localScale = new Vector3(0.05f, 0.05f, 1);
		colors = new[] { SpriteObj(name + "BarIdle", bar).gameObject, SpriteObj(name + "BarHover", bar).gameObject };
		colors[1].SetActive(false);
		return SpriteObj(name + "slider", bar).transform;
	}
}
