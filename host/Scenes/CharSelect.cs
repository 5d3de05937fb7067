// CharSelect: each human moves a pointer over the 13 avatars and picks a character, then picks for the bots it owns
// (character, level, music); when all are ready it goes to Gameplay (in arcade, to Story).
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildCharSelect()
	{
		MainCamera();
		VfxPool();
		GameObject root = Obj("CharSelect");
		CharSelect cs = root.AddComponent<CharSelect>();

		// The grid: top row 0..6, bottom row 7..11 under 1..5, and 12 (character 10) under 0, shown once hovered.
		cs.avatars = new Avatar[13];
		for (int i = 0; i < 13; i++)
		{
			Vector2 pos = i < 7 ? new Vector2(i * 3 - 9, 2) : i < 12 ? new Vector2((i - 6) * 3 - 9, -1) : new Vector2(-9, -1);
			GameObject go = Obj("avatar" + i, pos, root.transform, typeof(SpriteRenderer));
			Avatar a = go.AddComponent<Avatar>();
			a.sr = go.GetComponent<SpriteRenderer>();
			Fill(a, ("sprites", 12));
			cs.avatars[i] = a;
		}
		cs.avatars[12].gameObject.SetActive(false);

		GameObject pointer = Prefab("charPointer", false, typeof(SpriteRenderer));
		CharPointer cp = pointer.AddComponent<CharPointer>();
		cp.sr = pointer.GetComponent<SpriteRenderer>();
		cp.sprites = Sprites("charPointer", 15);	// 3 (LEFT, CENTER, RIGHT) per player number 0..4
		cs.charPointerPre = cp;

		// Per-pointer slots: index = team (0 left, 1 right) + team member * 2.
		cs.textName = new Text[4]; cs.textControl = new Text[4]; cs.textReady = new Text[4];
		cs.mugShot = new MugShot[4]; cs.botLevel = new BotLevel[4]; cs.bgmSelect = new BgmSelect[4];
		var bgmTC = new TextComponent[4];
		for (int k = 0; k < 4; k++)
		{
			float x = k % 2 == 0 ? -14 : 14, y = k < 2 ? -4 : -7;
			GameObject slot = Obj("slot" + k, new Vector2(x, y), root.transform);
			cs.textName[k] = Text("textName" + k, slot.transform);
			cs.textControl[k] = Text("textControl" + k, slot.transform);
			cs.textControl[k].rectTransform.anchoredPosition = new Vector2(0, 1);
			cs.textReady[k] = Text("textReady" + k, slot.transform, "READY");
			cs.textReady[k].rectTransform.anchoredPosition = new Vector2(0, -1);
			foreach (Text t in new[] { cs.textName[k], cs.textControl[k], cs.textReady[k] }) t.gameObject.SetActive(false);

			GameObject mug = Obj("mugShot" + k, new Vector2(0, 6), slot.transform, typeof(SpriteRenderer));
			MugShot ms = mug.AddComponent<MugShot>();
			ms.sr = mug.GetComponent<SpriteRenderer>();
			Fill(ms, ("sprites", 22), ("lockedSprites", 11));	// sprites: charId * 2 + team idx; lockedSprites: charId
			mug.SetActive(false);
			cs.mugShot[k] = ms;

			BotLevel bl = Obj("botLevel" + k, new Vector2(0, -2), slot.transform).AddComponent<BotLevel>();
			bl.arrows = ChooserArrows(bl.transform);
			bl.textLevel = Text("textLevel", bl.transform, "LVL: 1");
			bl.gameObject.SetActive(false);
			cs.botLevel[k] = bl;

			BgmSelect bgm = Obj("bgmSelect" + k, new Vector2(0, -3), slot.transform).AddComponent<BgmSelect>();
			bgm.arrows = ChooserArrows(bgm.transform);
			bgm.bgmText = new[] { Text("bgmText", bgm.transform), Text("bgmLabel", bgm.transform, "BGM") };
			bgm.bgmText[1].rectTransform.anchoredPosition = new Vector2(0, 1);
			bgmTC[k] = bgm.bgmText[0].GetComponent<TextComponent>();
			cs.bgmSelect[k] = bgm;
		}
		Set(cs, "bgmTC", bgmTC);

		// Stats of the left pointer then of the right one: POWER, SPEED, RANGE, ATTACK SPEED (label, frame and bar),
		// then the ultra's name (text only, so no frame or bar at 4 and 9).
		string[] stats = { "Power", "Speed", "Range", "Aspd", "Ultra" };
		cs.textStats = new Text[10]; cs.frameStats = new GameObject[10]; cs.barStats = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject row = Obj("stat" + stats[i % 5] + i / 5, new Vector2(i < 5 ? -22 : 22, 6 - (i % 5) * 1.5f), root.transform);
			cs.textStats[i] = Text("text" + stats[i % 5] + i / 5, row.transform);
			cs.textStats[i].gameObject.SetActive(false);
			if (i % 5 == 4) continue;
			cs.frameStats[i] = SpriteObj("frameStat" + i, row.transform, new Vector2(3, 0)).gameObject;
			cs.barStats[i] = SpriteObj("barStat" + i, row.transform, new Vector2(3, 0)).gameObject;
			cs.frameStats[i].SetActive(false);
			cs.barStats[i].SetActive(false);
		}
		// The stat labels are the texts of their rows.
		Set(cs, "power", new[] { cs.textStats[0], cs.textStats[5] });
		Set(cs, "speed", new[] { cs.textStats[1], cs.textStats[6] });
		Set(cs, "atk_range", new[] { cs.textStats[2], cs.textStats[7] });
		Set(cs, "atk_speed", new[] { cs.textStats[3], cs.textStats[8] });

		cs.blackLines = new[] { SpriteObj("blackLine0", root.transform, new Vector2(-14, 0)).gameObject, SpriteObj("blackLine1", root.transform, new Vector2(14, 0)).gameObject };
		cs.nets = new[] { SpriteObj("net0", root.transform, new Vector2(-20, 0)).gameObject, SpriteObj("net1", root.transform, new Vector2(20, 0)).gameObject };
		cs.labelCharSelect = SpriteObj("labelCharSelect", root.transform, new Vector2(0, 8)).gameObject;
		cs.vfxVs = SpriteObj("vfxVs", root.transform).gameObject;
		cs.vfxVs.SetActive(false);
		cs.blackRibbon = MenuRibbon(root.transform);
		Fill(cs, ("sfxChar", 11));	// one voice per character id 0..10
	}

	/// <summary>The two bobbing arrows of a bot level or music chooser, found by name.</summary>
	static GameObject[] ChooserArrows(Transform parent)
	{
		GameObject left = SpriteObj("ArrowLeft", parent, new Vector2(-3, 0)).gameObject;
		GameObject right = SpriteObj("ArrowRight", parent, new Vector2(3, 0)).gameObject;
		right.transform.localScale = new Vector3(-1, 1, 1);
		return new[] { left, right };
	}
}
