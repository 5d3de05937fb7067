using UnityEngine;

/// <summary>
/// The defeated character's face. Gameplay slides and fades it; it removes itself afterwards.
/// </summary>
public class RektFace : MonoBehaviour {
	// 11: character id.
	public Sprite[] sprites;

	SpriteRenderer sr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	void Start() {
		// Gameplay's slide takes 1 s, the fades end by 1.1 s.
		Destroy(gameObject, 1.2f);
	}

	public void SetSprite(int charId) {
		sr.sprite = sprites[charId];
	}
}
