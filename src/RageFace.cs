using UnityEngine;

/// <summary>
/// The ultra cut-in face. Gameplay slides and fades it; it removes itself once the slide is over.
/// </summary>
public class RageFace : MonoBehaviour {
	// 22: character id * 2 + team idx.
	public Sprite[] sprites;
	// The frame behind the face, slid separately by Gameplay.
	public GameObject frame;

	SpriteRenderer sr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	void Start() {
		// Gameplay's slide takes 1.6 s.
		Destroy(gameObject, 1.6f);
	}

	public void SetSprite(int idx) {
		sr.sprite = sprites[idx];
	}
}
