using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Leaves a scene after a delay and opens the next one. It outlives scene loads. Type 1 makes
/// Gameplay show the how-to screen and wait for a key before it opens.
/// </summary>
public class ScreenTransititon : MonoBehaviour
{
	public static ScreenTransititon instance;

	// Set by each Close: 0 opens the next scene at once, 1 shows the how-to screen first (Gameplay).
	public int type;

	// The how-to screen, hidden until WaitAnyKey; its picture follows GameData.platform.
	public SpriteRenderer howTo;
	public Sprite[] howToSprites;	// 4: XBOX, PS4, NINTENDO, PC

	void Awake()
	{
		instance = this;
	}

	public void Open()
	{
		howTo.gameObject.SetActive(false);
	}

	// The two-argument form sets type 0, so a Gameplay that reloads itself for the next round
	// opens at once.
	public void Close(string scene, float delay, int type = 0)
	{
		this.type = type;
		StartCoroutine(LoadScene(scene, delay));
	}

	IEnumerator LoadScene(string scene, float delay)
	{
		// Real time: scenes are also left from the pause menu, where timeScale is 0.
		yield return new WaitForSecondsRealtime(delay);
		GameData.instance.prevLoadedScene = Application.loadedLevelName;
		SceneManager.LoadScene(scene);
	}

	public void SetHowTo()
	{
		howTo.sprite = howToSprites[GameData.instance.platform];
	}

	public void WaitAnyKey()
	{
		howTo.gameObject.SetActive(true);
	}

	// This build keeps no timer on the transition; its callers (a round or match won) need nothing
	// reset here.
	public void ResetTimer()
	{
	}
}
