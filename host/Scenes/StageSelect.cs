// StageSelect: left/right over the planets (the planet is also the mode and the backdrop), confirm for CharSelect.
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildStageSelect()
	{
		MainCamera();
		VfxPool();
		GameObject root = Obj("StageSelect");
		StageSelect ss = root.AddComponent<StageSelect>();
		// Pic index -> planet id: 0-2 Earth, Mars, Venus; 3 the random planet; 4-5 Jupiter, Saturn; 6 Neptune (shown
		// only while hovered).
		int[] ids = { 0, 1, 2, 99, 3, 4, 5 };
		ss.planetPics = new PlanetPic[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject go = Obj("planetPic" + i, new Vector2(i * 4 - 12, 0), root.transform, typeof(SpriteRenderer));
			PlanetPic pic = go.AddComponent<PlanetPic>();
			pic.id = ids[i];
			pic.border = SpriteObj("border", go.transform);
			// sprites: the random pair, then an OFF/ON pair per planet 0..5; borderSprites: OFF, ON, random OFF, random ON.
			Fill(pic, ("sprites", 14), ("borderSprites", 4));
			Set(pic, "sr", go.GetComponent<SpriteRenderer>());
			ss.planetPics[i] = pic;
		}
		ss.planetName = Text("planetName", root.transform);
		ss.planetName.rectTransform.anchoredPosition = new Vector2(0, -5);
		ss.textMode = Text("textMode", root.transform);
		ss.textMode.rectTransform.anchoredPosition = new Vector2(0, -6.5f);
		ss.gemLayout = SpriteObj("gemLayout", root.transform, new Vector2(0, 5));
		ss.questionMark = SpriteObj("questionMark", root.transform).gameObject;
		ss.labelStageSelect = SpriteObj("labelStageSelect", root.transform, new Vector2(0, 8)).gameObject;
		ss.coverWhite = SpriteObj("coverWhite", root.transform).gameObject;
		// Both off until the script shows them: the question mark with the random planet, the white cover for the flash.
		ss.questionMark.SetActive(false);
		ss.coverWhite.SetActive(false);
		ss.blackRibbon = MenuRibbon(root.transform);
		// layoutSprites: one per planet id 0..5, then the random one.
		Fill(ss, ("layoutSprites", 7));
	}
}
