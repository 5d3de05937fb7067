using UnityEngine;

/// <summary>
/// The scrolling background of a character's ultra. Two tiles per character, one at x 0 and one
/// at -48 * team id; during the ultra each slides 48 in the team's direction, so together they
/// cover the arena until the ultra ends.
/// </summary>
public class BgUltra : MonoBehaviour {
	// 11: character id.
	public Sprite[] sprites;

	public Character chara;
	public SpriteRenderer sr;

	float homeX;
	float speed;
	bool isMoving;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetChara(Character c) {
		chara = c;
		sr.sprite = sprites[c.id];
		transform.localScale = new Vector3(c.team.id, 1, 1);
	}

	public void Move(float ultraDuration) {
		if(!isMoving) {
			homeX = transform.position.x;
		}
		isMoving = true;
		speed = 48 / ultraDuration;
		sr.enabled = true;
	}

	public void Stop() {
		if(isMoving) {
			transform.position = new Vector2(homeX, transform.position.y);
		}
		isMoving = false;
		sr.enabled = false;
	}

	void Update() {
		if(isMoving) {
			transform.position = new Vector2(transform.position.x + speed * Time.deltaTime * chara.team.id, transform.position.y);
		}
	}
}
