// The scenes the game loads, built in code as the Unity editor would have saved them: one file a scene, each with a
// method Build<SceneName>() of this partial class.
using System.Reflection;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	/// <summary>Builds the named scene (the first one also gets the persistent objects); false when it has no builder yet.</summary>
	public static bool Build(string name)
	{
		BuildPersistent();
		MethodInfo build = typeof(Scenes).GetMethod("Build" + name, BindingFlags.NonPublic | BindingFlags.Static);
		if (build == null) return false;
		NewScene();
		build.Invoke(null, null);
		return true;
	}

	/// <summary>Every scene has the camera tagged MainCamera.</summary>
	static Camera MainCamera(float size = 10)
	{
		Camera cam = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
		cam.tag = "MainCamera";
		cam.orthographicSize = size;
		return cam;
	}
}
