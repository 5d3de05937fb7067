// ArcadeLevelSetting: the arcade difficulty (the level names, left/right wrapping), confirm to CharSelect, back to MainMenu.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildArcadeLevelSetting()
	{
		MainCamera();
		GameObject root = Obj("ArcadeLevelSetting");
		ArcadeLevelSetting als = root.AddComponent<ArcadeLevelSetting>();
		Text difficulty = Text("difficultyText", root.transform);
		difficulty.rectTransform.anchoredPosition = new Vector2(0, 2);
		// Held in a local so it can be mirrored before it is passed on as arrowsRight.
		GameObject right = SpriteObj("arrowsRight", root.transform, new Vector2(6, 0)).gameObject;
		// An x scale of -1 flips this sprite horizontally about its position (6, 0), while
		// arrowsLeft at (-6, 0) keeps scale 1.
		right.transform.localScale = new Vector3(-1, 1, 1);
		// Field names go to Set as strings, so the compiler won't catch the rename of a field of
		// ArcadeLevelSetting.
		Set(als, "box", SpriteObj("box", root.transform).gameObject);
		Set(als, "difficultyText", difficulty);
		Set(als, "levelText", Text("levelText", root.transform));
		Set(als, "arrowsLeft", SpriteObj("arrowsLeft", root.transform, new Vector2(-6, 0)).gameObject);
		Set(als, "arrowsRight", right);
		Set(als, "blackRibbon", MenuRibbon(root.transform));
	}
}
