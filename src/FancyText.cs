using UnityEngine;

/// <summary>
/// A big announcement text. It pops in after a delay, then calls back. The match result types
/// (STRIKE to TIMEUP) are faded out by Gameplay; the others fade out and go by themselves.
/// </summary>
public class FancyText : MonoBehaviour {
	public delegate void Callback();

	// 12, indexed by type (Gameplay's SMASH to PERFECT, 5 to 11).
	public Sprite[] sprites;

	public int type;

	SpriteRenderer sr;
	Callback callback;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
		sr.enabled = false;
	}

	public void SetType(int _type) {
		type = _type;
		sr.sprite = sprites[type];
	}

	public void Begin(float delay, Callback cb) {
		callback = cb;
		Invoke("Show", delay);
	}

	void Show() {
		sr.enabled = true;
		transform.localScale = new Vector3(1.6f, 1.6f, 1);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "Shown"));
	}

	void Shown() {
		if(callback != null) {
			callback();
		}

		if(type < Gameplay.STRIKE || type > Gameplay.TIMEUP) {
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 0.6f, "oncomplete", "Remove"));
		}
	}

	void Remove() {
		Destroy(gameObject);
	}
}
