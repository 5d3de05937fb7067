using UnityEngine;

/// <summary>
/// Expo build only: Gameplay comes here after a decided match. The scene's text thanks the players,
/// then the title screen returns after a few seconds, with its splash, for the next pair.
/// </summary>
public class Thanks : MonoBehaviour {

	void Start () {
		ScreenTransititon.instance.Open();
		Invoke("ToTitle", 4f);
	}

	void ToTitle()
	{
		Title.showSplash = true;
		ScreenTransititon.instance.Close("Title", 0f);
	}
}
