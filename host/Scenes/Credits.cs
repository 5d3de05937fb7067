// Credits (CreditData): the two logos, then each studio, section and crew entry of the language's credits file.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildCredits()
	{
		MainCamera();
		GameObject root = Obj("Credits");
		CreditData credits = root.AddComponent<CreditData>();
		Text studio = Text("studioText", root.transform), title = Text("titleText", root.transform);
		Text crew = Text("crewText", root.transform), develop = Text("developText", root.transform);
		studio.rectTransform.anchoredPosition = new Vector2(0, 6);
		title.rectTransform.anchoredPosition = new Vector2(0, 2);
		crew.rectTransform.anchoredPosition = new Vector2(0, -1);
		develop.rectTransform.anchoredPosition = new Vector2(0, 5);
		// CreditData turns these two on itself.
		title.gameObject.SetActive(false);
		develop.gameObject.SetActive(false);
		Set(credits, "studioText", studio);
		Set(credits, "titleText", title);
		Set(credits, "crewText", crew);
		Set(credits, "developText", develop);
		Set(credits, "logoHolder", SpriteObj("logoHolder", root.transform));
		// Each entry: fade in, shown, fade out, pause.
		Set(credits, "fadeDur", 0.5f);
		Set(credits, "showDur", 2f);
		Set(credits, "hideDur", 0.5f);
		Fill(credits);
	}
}
