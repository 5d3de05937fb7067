using UnityEngine;

/// <summary>
/// Slows the game down for a moment of real time (ultra start, goal destroyed). While the game is
/// paused Time.timeScale belongs to Gameplay's pause, so it is not restored then.
/// </summary>
public class TimeScale : MonoBehaviour {
	public static TimeScale instance;

	public bool gamePaused;

	private float counter;

	void Awake() {
		if(instance == null) {
			instance = this;
		} else if(instance != this) {
			Destroy(gameObject);
		}
	}

	public void SetTimeScale(float scale, float duration) {
		Time.timeScale = scale;
		counter = duration;
	}

	void Update() {
		if(counter <= 0) {
			return;
		}

		// Real time, so the slow motion itself does not stretch it.
		counter -= Time.unscaledDeltaTime;
		if(counter <= 0 && !gamePaused) {
			Time.timeScale = 1;
		}
	}
}
