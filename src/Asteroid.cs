using UnityEngine;

/// <summary>
/// A Neptune asteroid (tag "Asteroid"): drifts slowly and turns, turning back at the arena's
/// edges. The ball bounces off it; Budi's wind pushes it.
/// </summary>
public class Asteroid : MonoBehaviour {
	const float MAXX = 19f;

	Vector2 velocity;
	float spin;

	void Awake() {
		velocity = Random.insideUnitCircle;
		spin = Random.Range(-20f, 20f);
	}

	void Update() {
		float top = Constant.ARENAMIDY + Constant.ARENAH / 2;
		float bottom = Constant.ARENAMIDY - Constant.ARENAH / 2;
		Vector2 p = transform.position;

		if((p.x > MAXX && velocity.x > 0) || (p.x < -MAXX && velocity.x < 0)) {
			velocity.x = -velocity.x;
		}
		if((p.y > top && velocity.y > 0) || (p.y < bottom && velocity.y < 0)) {
			velocity.y = -velocity.y;
		}

		transform.position = p + velocity * Time.deltaTime;
		transform.Rotate(0, 0, spin * Time.deltaTime);
	}
}
