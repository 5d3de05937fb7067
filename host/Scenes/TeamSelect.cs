// TeamSelect: each controller's icon moves left (team 1), to the middle, or right (team -1); confirm fills the rest
// with bots and goes to StageSelect.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildTeamSelect()
	{
		MainCamera();
		GameObject root = Obj("TeamSelect");
		TeamSelect ts = root.AddComponent<TeamSelect>();
		// The slot labels: index = team (0 left, 1 right) + slot * 2. The icons move to their anchored positions,
		// so they sit in a root at the origin.
		ts.textCom = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			ts.textCom[i] = Text("textCom" + i, root.transform, "COM");
			ts.textCom[i].rectTransform.anchoredPosition = new Vector2(i % 2 == 0 ? -10 : 10, i < 2 ? 4 : 0);
		}
		ts.blackLines = new[] { SpriteObj("blackLine0", root.transform, new Vector2(-10, 0)).gameObject, SpriteObj("blackLine1", root.transform, new Vector2(10, 0)).gameObject };
		ts.textTeam = new[] { Text("textTeam0", root.transform), Text("textTeam1", root.transform) };
		ts.textColor = new[] { Text("textColor0", root.transform), Text("textColor1", root.transform) };
		for (int i = 0; i < 2; i++)
		{
			ts.textTeam[i].rectTransform.anchoredPosition = new Vector2(i == 0 ? -10 : 10, 8);
			ts.textColor[i].rectTransform.anchoredPosition = new Vector2(i == 0 ? -10 : 10, 7);
		}
		ts.iconControlPre = Prefab("iconControl", false, typeof(SpriteRenderer));
		ts.arrowPre = Prefab("arrow", false, typeof(SpriteRenderer));
		ts.arrowPre.GetComponent<SpriteRenderer>().sprite = Sprite("arrow");
		ts.arrowPre.AddComponent<UiArrow>();
		ts.blackRibbon = MenuRibbon(root.transform);
		// Keyboards use [0..1], pads [2 + i]; the Switch styles use [10 + i], [14 + i] and [18 + i].
		Fill(ts, ("iconControlSprites", 22));
	}
}
