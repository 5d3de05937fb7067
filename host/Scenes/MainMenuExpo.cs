// MainMenuExpo: the show-floor title of its own, started by name (`Host MainMenuExpo`): the splash logos, then each
// side readies with Y / O or Smash1 / Smash2 and its label turns to the ready picture.
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildMainMenuExpo()
	{
		MainCamera();
		GameObject root = Obj("MainMenuExpo");
		MainMenuExpo menu = root.AddComponent<MainMenuExpo>();
		foreach (string n in new[] { "screenTransition", "bgBlack", "coverBlack", "coverWhite", "logoRensarex", "logoAlvaren" })
		{
			GameObject go = SpriteObj(n, root.transform).gameObject;
			go.SetActive(false);
			Set(menu, n, go);
		}
		var labels = new LabelPress[2];
		for (int i = 0; i < 2; i++)
		{
			// sprites: 0 and 1 the press prompts of the left and right side, 2 and 3 their ready pictures.
			labels[i] = Obj("labelPress" + i, new Vector2(i == 0 ? -10 : 10, -6), root.transform, typeof(SpriteRenderer)).AddComponent<LabelPress>();
			Fill(labels[i], ("sprites", 4));
			labels[i].GetComponent<SpriteRenderer>().sprite = labels[i].sprites[i];
		}
		menu.labelPress = labels;
		Fill(menu);
	}
}
