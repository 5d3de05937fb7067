using UnityEngine;

/// <summary>
/// One minion slot of the bonus stage score; id reads back the last SetSprite value.
/// </summary>
public class MiniScore : MonoBehaviour {
	// 3: [0] not played yet, [1] minion killed, [2] minion survived its wave.
	public Sprite[] sprites;
	public int id;

	SpriteRenderer sr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetSprite(int _id) {
		id = _id;
		sr.sprite = sprites[id];
	}
}
