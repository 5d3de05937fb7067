// The objects that outlive scene loads, made once as the first scene's DontDestroyOnLoad objects.
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	static bool persistentBuilt;

	static void BuildPersistent()
	{
		// A second call returns at once, so these objects, which outlive scene loads, are never
		// made twice.
		if (persistentBuilt) return;
		persistentBuilt = true;

		GameObject controlPre = Prefab("Controller", true, typeof(Controller));
		Fill(controlPre.GetComponent<Controller>());
		GameData gameData = Keep<GameData>("GameData");
		gameData.controlPre = controlPre;

		Keep<SaveData>("SaveData");
		Keep<TextData>("TextData", ("fonts", 6), ("storyFonts", 6));
		Keep<SoundManager>("SoundManager", ("sfxVoice", 13));
		ScreenTransititon st = Keep<ScreenTransititon>("ScreenTransititon", ("howToSprites", 4));
		// howTo is read right after Keep, so it must already be set on the ScreenTransititon by
		// then.
		st.howTo.gameObject.SetActive(false);
		GameObject bg = Obj("Background", null, typeof(SpriteRenderer));
		// Built by hand rather than with Keep because it needs a SpriteRenderer, which Keep's
		// plain Obj(name) doesn't add.
		Object.DontDestroyOnLoad(bg);
		Fill(bg.AddComponent<Background>(), ("sprites", 7));
		Keep<ResolutionManager>("ResolutionManager");
		Keep<GalleryData>("GalleryData");
		Keep<AchievementManager>("AchievementManager");
		Keep<TimeScale>("TimeScale");
	}

	static T Keep<T>(string name, params (string field, int size)[] sizes) where T : Component
	{
		GameObject go = Obj(name);
		Object.DontDestroyOnLoad(go);
		return Fill(go.AddComponent<T>(), sizes);
	}
}
