// Opening: the intro played to the music, then Title (or SelectLanguageFirst on a first start).
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildOpening()
	{
		MainCamera(13.5f);
		GameObject root = Obj("Opening", null, typeof(AudioSource));
		// The clip is built with a length of 60, so the AudioSource's time runs for 60 seconds of
		// playing and then stops, since loop is not set here.
		root.GetComponent<AudioSource>().clip = new AudioClip("opening", 60);
		Opening op = root.AddComponent<Opening>();

		GameObject wave = Obj("waveParent", root.transform);
		// waveParent starts inactive, and every wave sprite made under it is hidden with it.
		wave.SetActive(false);
		Set(op, "waveParent", wave);
		Set(op, "charObject", new[] { SpriteObj("charObject0", wave.transform), SpriteObj("charObject1", wave.transform), SpriteObj("charObject2", wave.transform) });
		Set(op, "characterOutline", new[] { SpriteObj("characterOutline0", wave.transform), SpriteObj("characterOutline1", wave.transform), SpriteObj("characterOutline2", wave.transform) });
		Set(op, "ultraBG", SpriteObj("ultraBG", wave.transform));
		Set(op, "UltraLine", SpriteObj("UltraLine", wave.transform));
		Set(op, "quickUltraLine", SpriteObj("quickUltraLine", wave.transform));

		GameObject voyage = Obj("voyageParent", root.transform);
		Set(op, "voyageParent", voyage);
		Set(op, "spaceShips", new[] { SpriteObj("spaceShip0", voyage.transform), SpriteObj("spaceShip1", voyage.transform), SpriteObj("spaceShip2", voyage.transform) });
		Set(op, "earth", SpriteObj("earth", voyage.transform).transform);
		Set(op, "stars", SpriteObj("stars", voyage.transform).transform);

		GameObject milky = Obj("milkywayParent", root.transform);
		Set(op, "milkywayParent", milky);
		Set(op, "thunder", SpriteObj("thunder", milky.transform).gameObject);
		Set(op, "planets", new[] { SpriteObj("planet0", milky.transform).transform, SpriteObj("planet1", milky.transform).transform, SpriteObj("planet2", milky.transform).transform });
		// One x value per planet, in the same order as planets.
		Set(op, "xPlanetPosModifier", new[] { -6f, 2f, 9f });

		GameObject group = Obj("groupshotParent", root.transform);
		Set(op, "groupshotParent", group);
		var chars = new Transform[10];
		var finalPos = new Vector2[10];
		for (int i = 0; i < 10; i++)
		{
			// The ten characters are 4 units apart at x = i * 4 - 18, so from -18 to 18. Each
			// starts at y -20, and its finalPos keeps the same x at y -8.
			chars[i] = SpriteObj("charGroup" + i, group.transform, new Vector2(i * 4 - 18, -20)).transform;
			finalPos[i] = new Vector2(i * 4 - 18, -8);
		}
		Set(op, "charGroup", chars);
		Set(op, "finalPos", finalPos);

		Set(op, "djarwani", Obj("djarwani", root.transform).AddComponent<Spine.Unity.SkeletonAnimation>());
		GameObject logo = Obj("USBBlogo", root.transform);
		logo.AddComponent<SpriteRenderer>().sprite = Sprite("USBBlogo");
		logo.SetActive(false);
		Set(op, "USBBlogo", logo.AddComponent<Animator>());

		GameObject outlinePre = Prefab("outlineVfx", false, typeof(SpriteRenderer));
		Fill(outlinePre.AddComponent<OutlineVfx>(), ("sprites", 10));
		OutlineFxManager fx = Add<OutlineFxManager>("outlineManager", root.transform);
		// The outline manager gets the template, whose OutlineVfx asked for 10 sprites.
		fx.prefab = outlinePre;
		Set(op, "outlineManager", fx);
		Set(op, "color", new[] { Color.white, Color.cyan, Color.magenta, Color.yellow });

		Fill(op, ("logos", 2), ("ultraSprite", 2), ("charSprite", 10), ("ultraLineSprite", 4), ("charOutlineSprites", 10));
		// The casts assume Fill left GameObjects in logos and in the four named fields, and a
		// SpriteRenderer in bgBlack. A type that doesn't match makes the cast throw.
		foreach (GameObject l in (GameObject[])Get(op, "logos")) l.SetActive(false);
		foreach (string n in new[] { "bgBlueBlack", "normDjarwani", "anticipateDjarwani", "swingDjarwani" })
			((GameObject)Get(op, n)).SetActive(false);
		((SpriteRenderer)Get(op, "bgBlack")).gameObject.SetActive(false);
	}
}
