// Continue: after a lost arcade stage, CONTINUE? slides in and the numbers count down from 9; confirm or pause retries
// the stage (ArcadeEnemy), back skips a number, and after 0 GAME OVER fades in and MainMenu follows.
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildContinue()
	{
		MainCamera();
		GameObject root = Obj("Continue");
		Continue cont = root.AddComponent<Continue>();
		cont.labelContinue = SpriteObj("labelContinue", root.transform, new Vector2(-40, 6)).gameObject;
		cont.labelOver = SpriteObj("labelOver", root.transform, new Vector2(0, 0)).gameObject;
		cont.coverWhite = SpriteObj("coverWhite", root.transform).gameObject;
		cont.coverWhite.SetActive(false);
		GameObject number = Prefab("number", false, typeof(SpriteRenderer));
		number.AddComponent<ContNumber>().sprites = Sprites("number", 10);
		cont.numberPre = number;
	}
}
