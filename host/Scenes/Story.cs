// Story: the arcade prologue / epilogue over the character's picture (StoryImage), or the rival dialogue with both names
// and mugshots; a key completes the line, the next key shows the next one.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	static void BuildStory()
	{
		MainCamera();
		GameObject root = Obj("Story");
		Story story = root.AddComponent<Story>();
		story.textStory = Text("textStory", root.transform);
		story.textStory.rectTransform.anchoredPosition = new Vector2(0, -6);
		// The speakers' names: the player's on the left, the rival's on the right.
		story.textChara = new[] { Text("textChara0", root.transform), Text("textChara1", root.transform) };
		story.textChara[0].rectTransform.anchoredPosition = new Vector2(-14, -3);
		story.textChara[1].rectTransform.anchoredPosition = new Vector2(14, -3);
		story.arrow = SpriteObj("arrow", root.transform, new Vector2(18, -8)).gameObject;

		SpriteRenderer image = SpriteObj("storyImage", root.transform, new Vector2(0, 3));
		story.storyImage = image.gameObject.AddComponent<StoryImage>();
		story.storyImage.prologueSprites = new Sprite[10];
		story.storyImage.epilogueSprites = new Sprite[10];
		for (int i = 0; i < 10; i++)
		{
			story.storyImage.prologueSprites[i] = Sprite("prologue" + charNames[i]);
			story.storyImage.epilogueSprites[i] = Sprite("epilogue" + charNames[i]);
		}

		// Portraits by character id * 2 + side (0 the player, 1 the rival); each slides in from three times its x.
		story.mugShot = new[] { MugShot("mugShot0"), MugShot("mugShot1") };
		story.mugShot[0].transform.position = new Vector2(-14, 3);
		story.mugShot[1].transform.position = new Vector2(14, 3);
		story.mugShot[1].transform.localScale = new Vector3(-1, 1, 1);
		foreach (MugShot m in story.mugShot) m.gameObject.SetActive(true);
	}
}
