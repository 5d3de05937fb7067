using UnityEngine;

/// <summary>
/// The ball. It moves by its Rigidbody2D and bounces itself: off the arena's edges (losing
/// GameData.data.ball.bounceSpeedReduction of its speed), off goals, minions, bumpers, asteroids
/// and book walls. A ball held by one team (teamId, set by the last strike) damages the other
/// team's goal and minions: 1 hp, or 2 as Djarwani's power ball.
/// </summary>
public class Ball : MonoBehaviour {
	// 4 sprites: [0] neutral, [1] team id 1, [2] team id -1, [3] power ball.
	public Sprite[] sprites;
	public AudioClip sfxWall;
	public AudioClip sfxMinion;
	public AudioClip sfxGoal;

	public Rigidbody2D rb;
	public LineRenderer debugLineCircle;
	public LineRenderer debugLineOval;

	public int teamId;
	public Character lastHitter;
	public bool isPowerBall;
	public bool isInvisiBall;

	Gameplay game;
	SpriteRenderer sr;
	Collider2D coll;
	Vector2 spawnPos;

	void Awake() {
		rb = GetComponent<Rigidbody2D>();
		sr = GetComponent<SpriteRenderer>();
		coll = GetComponent<Collider2D>();
		spawnPos = transform.position;

		// debug
		if(Constant.DEBUGMODE) {
			DrawOval(debugLineCircle, coll.bounds.extents.x, coll.bounds.extents.x);
			DrawOval(debugLineOval, coll.bounds.extents.x, coll.bounds.extents.y);
		}
	}

	void Start() {
		game = FindObjectOfType<Gameplay>();
	}

	void DrawOval(LineRenderer line, float rx, float ry) {
		line.sortingLayerName = "UI";
		line.positionCount = 37;
		for(int i = 0; i < 37; i++) {
			line.SetPosition(i, new Vector3(Mathf.Sin(Mathf.Deg2Rad * i * 10) * rx, Mathf.Cos(Mathf.Deg2Rad * i * 10) * ry, 0f));
		}
	}

	public void Show() {
		transform.position = spawnPos;
		rb.velocity = Vector2.zero;
		lastHitter = null;
		SetTeamId(0);
		sr.enabled = true;
		coll.enabled = true;
	}

	public void Hide() {
		rb.velocity = Vector2.zero;
		sr.enabled = false;
		coll.enabled = false;
	}

	/// <summary>
	/// A change of team ends a power or invisible ball: it lasts while its team holds the ball.
	/// </summary>
	public void SetTeamId(int _teamId) {
		if(_teamId != teamId) {
			if(isPowerBall) {
				SetPowerBall(false);
			}
			if(isInvisiBall) {
				SetInvisiBall(false, 0.02f);
			}
		}
		teamId = _teamId;
		UpdateDisplay();
	}

	public void SetPowerBall(bool on) {
		isPowerBall = on;
		UpdateDisplay();
	}

	public void SetInvisiBall(bool on, float fadeTime) {
		isInvisiBall = on;
		iTween.FadeTo(gameObject, on ? 0 : 1, fadeTime);
	}

	/// <summary>
	/// Sprite by team (or power ball), turned along the velocity.
	/// </summary>
	public void UpdateDisplay() {
		sr.sprite = sprites[isPowerBall ? 3 : (teamId == 0 ? 0 : (teamId == 1 ? 1 : 2))];
		if(rb.velocity != Vector2.zero) {
			transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(rb.velocity.y, rb.velocity.x) * Mathf.Rad2Deg);
		}
	}

	void FixedUpdate() {
		if(!coll.enabled) {
			return;
		}

		float top = Constant.ARENAMIDY + Constant.ARENAH / 2;
		float bottom = Constant.ARENAMIDY - Constant.ARENAH / 2;
		float side = Constant.SCREENW / 2;
		float rx = coll.bounds.extents.x;
		float ry = coll.bounds.extents.y;

		Vector2 p = transform.position;
		Vector2 v = rb.velocity;
		bool hit = false;

		if((p.y + ry > top && v.y > 0) || (p.y - ry < bottom && v.y < 0)) {
			v.y = -v.y;
			hit = true;
		}
		if((p.x + rx > side && v.x > 0) || (p.x - rx < -side && v.x < 0)) {
			v.x = -v.x;
			hit = true;
		}

		// Kept inside, also when the wind pushed it out.
		transform.position = new Vector2(Mathf.Clamp(p.x, -side + rx, side - rx), Mathf.Clamp(p.y, bottom + ry, top - ry));

		if(hit) {
			rb.velocity = v * (1 - GameData.instance.data.ball.bounceSpeedReduction);
			UpdateDisplay();

			Vfx vfx = VfxManager.instance.GetVfx(VfxManager.WALLHIT);
			vfx.transform.position = transform.position;
			vfx.Begin();
			SoundManager.instance.PlaySfx(sfxWall);
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		Hit(collision.collider);
	}

	void OnTriggerEnter2D(Collider2D other) {
		Hit(other);
	}

	void Hit(Collider2D other) {
		int damage = isPowerBall ? 2 : 1;

		Minion minion = other.GetComponent<Minion>();
		if(minion != null) {
			Bounce(other.bounds);
			if(minion.team.id == -teamId) {
				minion.SetHP(minion.hp - damage);
				minion.Bounce(true);
				if(minion.hp == 0) {
					game.MinionDies(minion);
				}
				lastHitter.player.StartVibration("Minion1", 0.25f);

				Vfx vfx = VfxManager.instance.GetVfx(VfxManager.MINIONHIT);
				vfx.transform.position = minion.transform.position;
				vfx.Begin();
				SoundManager.instance.PlaySfx(sfxMinion);
			} else {
				minion.Bounce(false);
			}
			return;
		}

		Goal goal = other.GetComponent<Goal>();
		if(goal != null) {
			Bounce(other.bounds);
			if(goal.team.id == -teamId) {
				goal.GetHit(damage);
				SoundManager.instance.PlaySfx(sfxGoal);
			}
			return;
		}

		Bumper bumper = other.GetComponent<Bumper>();
		if(bumper != null) {
			bumper.GetHit();
			Bounce(other.bounds);
			SoundManager.instance.PlaySfx(sfxWall);
			return;
		}

		if(other.CompareTag("Asteroid")) {
			Vfx vfx = VfxManager.instance.GetVfx(VfxManager.ASTEROIDHIT);
			vfx.transform.position = transform.position;
			vfx.Begin();
			Bounce(other.bounds);
			SoundManager.instance.PlaySfx(sfxWall);
			return;
		}

		foreach(Character c in game.chars) {
			if(c.IsBookWallFor(other.gameObject, teamId)) {
				Bounce(other.bounds);
				SoundManager.instance.PlaySfx(sfxWall);
				return;
			}
		}
	}

	/// <summary>
	/// Turns the velocity away from the obstacle along the axis of least overlap.
	/// </summary>
	void Bounce(Bounds b) {
		Vector2 p = transform.position;
		Vector2 v = rb.velocity;
		float overlapX = coll.bounds.extents.x + b.extents.x - Mathf.Abs(p.x - b.center.x);
		float overlapY = coll.bounds.extents.y + b.extents.y - Mathf.Abs(p.y - b.center.y);

		if(overlapX < overlapY) {
			v.x = Mathf.Abs(v.x) * (p.x < b.center.x ? -1 : 1);
		} else {
			v.y = Mathf.Abs(v.y) * (p.y < b.center.y ? -1 : 1);
		}

		rb.velocity = v;
		UpdateDisplay();
	}
}
