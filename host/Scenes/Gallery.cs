// Gallery: one item of the game's totalGallery at a time (its picture or the locked one) and its number; the ribbon
// stays shown here.
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildGallery()
	{
		MainCamera();
		GameObject root = Obj("Gallery");
		Gallery gallery = root.AddComponent<Gallery>();
		gallery.picture = SpriteObj("picture", root.transform, new Vector2(0, 1));
		gallery.pageText = Text("pageText", root.transform);
		gallery.pageText.rectTransform.anchoredPosition = new Vector2(0, -7);
		Fill(gallery, ("itemSprites", GameData.instance.data.totalGallery));
		MenuRibbon(root.transform);
	}
}
