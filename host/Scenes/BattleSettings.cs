// BattleSettings: the versus format (PLAYERS) and the rounds to win (ROUNDS), then PROCEED to TeamSelect.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildBattleSettings()
	{
		MainCamera();
		GameObject root = Obj("BattleSettings");
		BattleSettings bs = root.AddComponent<BattleSettings>();
		bs.labelBattleSettings = SpriteObj("labelBattleSettings", root.transform, new Vector2(0, 8)).gameObject;
		bs.box = SpriteObj("box", root.transform).gameObject;
		// The labels PLAYERS, ROUNDS, PROCEED; InitText writes their texts, so they are also battleSettingText.
		bs.settings = new[] { Text("settingPlayers", root.transform), Text("settingRounds", root.transform), Text("settingProceed", root.transform) };
		for (int i = 0; i < 3; i++) bs.settings[i].transform.localPosition = new Vector2(i == 2 ? 0 : -6, 3 - i * 3.5f);
		Set(bs, "battleSettingText", bs.settings);
		// Arrows 0-1 bob beside PLAYERS, 2-3 beside ROUNDS, at the same x.
		bs.arrows = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			bs.arrows[i] = SpriteObj("arrow" + i, root.transform, new Vector2(i % 2 == 0 ? 2 : 10, i < 2 ? 3 : -0.5f)).gameObject;
			if (i % 2 == 1) bs.arrows[i].transform.localScale = new Vector3(-1, 1, 1);
		}
		// One value text per choice: versusType 0..3 and maxScore 1..3. The shown one sits at x 0 of its row, the
		// others wait beside it (the row's mask hides them in the game).
		bs.playerValues = SettingValues("playerValue", new Vector2(6, 3), root.transform, new[] { "1 VS 1", "2 VS 2", "1 VS 2", "2 VS 1" }, 0);
		bs.roundValues = SettingValues("roundValue", new Vector2(6, -0.5f), root.transform, new[] { "1", "2", "3" }, 1);
		bs.blackRibbon = MenuRibbon(root.transform);
	}

	static Text[] SettingValues(string name, Vector2 pos, Transform parent, string[] texts, int shown)
	{
		GameObject row = Obj(name + "s", pos, parent);
		var values = new Text[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			values[i] = Text(name + i, row.transform, texts[i]);
			values[i].rectTransform.anchoredPosition = new Vector2(i == shown ? 0 : 10, 0);
		}
		return values;
	}
}
