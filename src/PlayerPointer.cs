using UnityEngine;

/// <summary>
/// The player marker over each character at spawn; it bobs until the round starts.
/// </summary>
public class PlayerPointer : MonoBehaviour {
	// 5: [0] bot, [1]-[4] players 1-4 (Controller.playerNumber).
	public Sprite[] sprites;

	SpriteRenderer sr;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetSprite(int playerNumber) {
		sr.sprite = sprites[playerNumber];
	}

	public void Begin() {
		iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 0.5f, "time", 0.3f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void End() {
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}
}
