using UnityEngine;

/// <summary>
/// One character's rage bar. The fill is scaled along x from 0 to maxWidth for rage 0 to 50. In
/// mode 1 (ultra running) a new value is reached over the given duration, so the full bar drains
/// over the ultra; otherwise it fills quickly, or at once when not animated.
/// </summary>
public class RageBar : MonoBehaviour {
	public const int NORMAL = 0;
	public const int ULTRA = 1;

	// The fill child, scaled along x.
	public Transform fill;
	// Particles played while the bar is full.
	public ManaBar manaBar;
	public float maxWidth = 1;

	public int idx;
	public int mode;

	float width;
	float target;
	float speed;

	/// <summary>
	/// idx is the character's position in its team. Bars of absent characters are never set and
	/// stay hidden.
	/// </summary>
	public void SetIdx(int _idx) {
		idx = _idx;
		gameObject.SetActive(true);
	}

	public void SetMode(int _mode) {
		mode = _mode;
	}

	public void SetWidth(float _width) {
		width = target = _width;
		Apply();
	}

	public void SetRage(int rage, bool isAnimated, float duration) {
		target = rage / 50f * maxWidth;

		if(mode == ULTRA) {
			speed = Mathf.Abs(width - target) / duration;
		} else if(isAnimated) {
			speed = maxWidth * 2;
		} else {
			width = target;
		}
		Apply();

		if(rage == 50) {
			manaBar.ps.Play();
		} else {
			manaBar.ps.Stop();
		}
	}

	void Update() {
		if(width != target) {
			width = Mathf.MoveTowards(width, target, speed * Time.deltaTime);
			Apply();
		}
	}

	void Apply() {
		fill.localScale = new Vector3(width, 1, 1);
	}
}
