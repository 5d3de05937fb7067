// Thanks (expo build): the thank-you text, then Title.
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static void BuildThanks()
	{
		MainCamera();
		GameObject root = Obj("Thanks");
		root.AddComponent<Thanks>();
		Text("textThanks", root.transform, "THANK YOU FOR PLAYING!");
	}
}
