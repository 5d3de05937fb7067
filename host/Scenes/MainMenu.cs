// MainMenu: six entries (Arcade, Versus, Gallery, Options, Credits, Quit) that slide in, a character parallax and the
// hint ribbon. Also the ribbon builder the other menu scenes use.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildMainMenu()
	{
		MainCamera();
		GameObject root = Obj("MainMenu");
		MainMenu menu = root.AddComponent<MainMenu>();
		menu.labelMainMenu = SpriteObj("labelMainMenu", root.transform, new Vector2(-14, 8)).gameObject;
		menu.btnMenu = new GameObject[6];
		menu.textMenu = new Text[6];
		for (int i = 0; i < 6; i++)
		{
			// Every button rests at the same x; the hovered one slides to 14.5.
			menu.btnMenu[i] = SpriteObj("btnMenu" + i, root.transform, new Vector2(17, 5 - i * 2.2f)).gameObject;
			menu.btnMenu[i].AddComponent<Animator>();
			menu.textMenu[i] = Text("textMenu" + i, root.transform);
			menu.textMenu[i].rectTransform.anchoredPosition = new Vector2(17, 5 - i * 2.2f);
		}
		menu.blackRibbon = MenuRibbon(root.transform);
		// The intro takes entries 0, 4, 5, 7, 8 and 9.
		var chara = new Transform[10];
		for (int i = 0; i < chara.Length; i++) chara[i] = SpriteObj("charaParallax" + i, root.transform, new Vector2(-16 + i * 2, -4)).transform;
		Set(menu, "charaParallax", chara);
		Set(menu, "xParallaxPos", new[] { 0f, 2f, 4f, 6f, 8f, 10f });
		Set(menu, "parallaxCamera", Obj("parallaxCamera", root.transform).transform);
		Set(menu, "sideCurtain", SpriteObj("sideCurtain", root.transform, new Vector2(34, 0)).transform);
		Fill(menu);
	}

	/// <summary>The hint ribbon: confirm and back icons with their texts; the Switch L/R hint (btns 2-3, texts 2) stays off on PC.</summary>
	static BlackRibbon MenuRibbon(Transform parent)
	{
		GameObject go = Obj("BlackRibbon", new Vector2(0, -9.5f), parent);
		BlackRibbon ribbon = go.AddComponent<BlackRibbon>();
		ribbon.btns = new GameObject[4];
		for (int i = 0; i < 4; i++) ribbon.btns[i] = SpriteObj("ribbonBtn" + i, go.transform, new Vector2(-14 + i * 6, 0)).gameObject;
		ribbon.texts = new Text[3];
		for (int i = 0; i < 3; i++) ribbon.texts[i] = Text("ribbonText" + i, go.transform);
		Fill(ribbon, ("confirmSprites", 3), ("backSprites", 3), ("pcConfirmSprite", 4));
		ribbon.btns[2].SetActive(false);
		ribbon.btns[3].SetActive(false);
		ribbon.texts[2].gameObject.SetActive(false);
		return ribbon;
	}
}
