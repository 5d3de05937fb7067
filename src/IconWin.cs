using UnityEngine;

/// <summary>
/// One round-win slot of a team. vfx is the glow of a won slot; Gameplay skips slots whose glow
/// is already on.
/// </summary>
public class IconWin : MonoBehaviour {
	// 3: [0] empty, [1] won by team 0, [2] won by team 1.
	public Sprite[] sprites;
	public GameObject vfx;

	SpriteRenderer sr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetSprite(int idx) {
		sr.sprite = sprites[idx];
		vfx.SetActive(idx != 0);
	}
}
