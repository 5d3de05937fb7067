// ArcadeEnemy: the next stage of the arcade ladder, the player's and the opponent's mugshots with the opponent's name
// (or BONUS STAGE) and planet, then the match (or the rival's dialogue first).
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildArcadeEnemy()
	{
		MainCamera();
		GameObject root = Obj("ArcadeEnemy");
		ArcadeEnemy ae = root.AddComponent<ArcadeEnemy>();
		ae.textName = Text("textName", root.transform);
		ae.textName.rectTransform.anchoredPosition = new Vector2(10, -6);
		ae.textPlanet = Text("textPlanet", root.transform);
		ae.textPlanet.rectTransform.anchoredPosition = new Vector2(10, -8);
		ae.mugShot = new[] { MugShot("mugShot0"), MugShot("mugShot1") };
		ae.mugShot[0].transform.position = new Vector2(-10, 2);
		ae.mugShot[1].transform.position = new Vector2(10, 2);
		ae.mugShot[1].transform.localScale = new Vector3(-1, 1, 1);
		foreach (MugShot m in ae.mugShot) m.gameObject.SetActive(true);
	}
}
