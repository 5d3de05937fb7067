using UnityEngine;

/// <summary>
/// Speed lines over a character's ultra. Tiled like BgUltra (x 0 and -48 * team id), but faster:
/// kind 1 passes two tile widths during the ultra and kind 2 three, wrapping back a tile pair
/// each time it leaves, as Wind's strips do.
/// </summary>
public class UltraLine : MonoBehaviour {
	// 2: kind 1 and kind 2.
	public Sprite[] sprites;

	public Character chara;

	SpriteRenderer sr;
	int kind;
	float homeX;
	float speed;
	bool isMoving;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}

	public void Init(Character c, int _kind) {
		chara = c;
		kind = _kind;
		sr.sprite = sprites[kind - 1];
		transform.localScale = new Vector3(c.team.id, 1, 1);
	}

	public void Move(float ultraDuration) {
		if(!isMoving) {
			homeX = transform.position.x;
		}
		isMoving = true;
		speed = 48 * (kind + 1) / ultraDuration;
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
		if(!isMoving) {
			return;
		}

		int dir = chara.team.id;
		float x = transform.position.x + speed * Time.deltaTime * dir;
		if((x - 48 * dir) * dir >= 0) {
			x -= 96 * dir;
		}
		transform.position = new Vector2(x, transform.position.y);
	}
}
