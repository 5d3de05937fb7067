// Title: press a key for MainMenu; left idle it starts the attract match. Expo builds ready two players here.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildTitle()
	{
		MainCamera();
		GameObject root = Obj("Title");
		Title title = root.AddComponent<Title>();
		foreach (string n in new[] { "bgBlack", "coverBlack", "coverWhite", "logoRensarex", "logoAlvaren", "gameLogo" })
			Set(title, n, SpriteObj(n, root.transform).gameObject);
		var labels = new LabelPress[2];
		for (int i = 0; i < 2; i++)
		{
			labels[i] = Obj("labelPress" + i, new Vector2(i == 0 ? -10 : 10, -6), root.transform, typeof(SpriteRenderer)).AddComponent<LabelPress>();
			Fill(labels[i], ("sprites", 8));
		}
		title.labelPress = labels;
		Fill(title, ("switchPress", 2), ("switchLR", 2), ("switchPressImg", 4));
		title.textKeys.text = "P1: WASD J K L   P2: ARROWS KEYPAD 1 2 3";
		title.textBot.text = "BOT JOINS IN";	// expo: over the countdown once one side is ready
		foreach (Component c in new Component[] { title.textBot, title.textCountdown, title.textDemo, title.switchPress[0], title.switchPress[1] })
			c.gameObject.SetActive(false);
		foreach (GameObject go in new[] { title.bgBlack, title.coverBlack, title.logoRensarex, title.logoAlvaren, title.switchLR[0], title.switchLR[1] })
			go.SetActive(false);
	}
}
