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

	// Seconds a match has run in Gameplay since a round was last won. It starts at 0 whenever Gameplay
	// is entered from another scene; the attract match is left out, as it has its own way back.
	private float timer;
	private Gameplay game;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if(Application.loadedLevelName != "Gameplay" || GameData.instance.isAttractMode) {
			timer = 0;
			return;
		}
		if(game == null) {
			game = FindObjectOfType<Gameplay>();
		}
		if(game == null || !game.isActive) {
			return;
		}

		timer += Time.deltaTime;
		if(timer >= GameData.instance.data.gameplay.gameToTitleDelay) {
			timer = 0;
			game.Close("Title");
		}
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

	public void ResetTimer()
	{
		timer = 0;
	}
}
