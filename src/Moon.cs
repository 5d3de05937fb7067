/*
 * Scrolls a sprite left at a constant speed from a random starting x.
 */
using UnityEngine;

public class Moon : MonoBehaviour {

	Rigidbody2D rb;
	public float speed;
	float limitX;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		limitX = -(GetComponent<SpriteRenderer>().bounds.extents.x + 24f);

		transform.position = new Vector2(Random.Range(-24f, 24f), transform.position.y);
		rb.velocity = new Vector2(-speed, 0);
	}

	// Update is called once per frame
	void Update () {
		if (transform.position.x < limitX)
		{
			// Once the sprite is fully past the left limit, it is placed at the mirrored positive
			// x and keeps scrolling.
			transform.position = new Vector2(-limitX, transform.position.y);
		}
	}

}
