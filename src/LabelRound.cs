using UnityEngine;

/// <summary>
/// The round label and the round number shown at the start of a round.
/// </summary>
public class LabelRound : MonoBehaviour {
	// labelRound: 2 ([0] round, [1] final round). numberRound: 2 * the largest maxScore - 1
	// ([0] for the deciding round, then the round numbers).
	public Sprite[] sprites;

	SpriteRenderer sr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetSprite(int idx) {
		sr.sprite = sprites[idx];
	}
}
