using UnityEngine;

/// <summary>
/// A team's goal. Its hp goes down in step with the team's on every damaging hit (Ball calls
/// GetHit); a goal at 0 hp takes no more damage. In RING, StopRing holds it still for a moment.
/// </summary>
public class Goal : MonoBehaviour {
	public int type;
	public int hp;
	public Team team;
	public bool ringStopped;

	Gameplay game;
	SpriteRenderer sr;
	Collider2D coll;

	void Awake() {
		game = FindObjectOfType<Gameplay>();
		sr = GetComponent<SpriteRenderer>();
		coll = GetComponent<Collider2D>();
	}

	/// <summary>
	/// Faces the goal to its side and puts it before the back wall (Gameplay moves it per mode).
	/// </summary>
	public void SetTeam(Team _team) {
		team = _team;
		sr.flipX = team.id == -1;
		transform.position = new Vector2(-team.id * 22.2f, Constant.ARENAMIDY);
	}

	public void GetHit(int damage) {
		if(hp == 0 || !game.isActive) {
			return;
		}

		damage = Mathf.Min(damage, hp);
		hp -= damage;
		// Written on every damaging hit, so a CORNER loss on time also finds the goal to shatter.
		game.lastGoalDestroyed[team.idx] = this;
		game.AddHp(team, -damage);

		Vfx vfx = VfxManager.instance.GetVfx(VfxManager.GOALHIT1 + team.idx);
		vfx.transform.position = transform.position;
		vfx.transform.localScale = new Vector2(team.id, 1);
		vfx.Begin();
	}

	public void StopRing(float duration) {
		ringStopped = true;
		CancelInvoke("StartRing");
		Invoke("StartRing", duration);
	}

	void StartRing() {
		ringStopped = false;
	}

	/// <summary>
	/// The losing goal on time-up: greyed out, no more hits.
	/// </summary>
	public void Die() {
		sr.color = Color.gray;
		coll.enabled = false;
	}

	public void Shatter() {
		Vfx vfx = VfxManager.instance.GetVfx(VfxManager.GOALHIT1 + team.idx);
		vfx.transform.position = transform.position;
		vfx.transform.localScale = new Vector2(team.id, 1);
		vfx.Begin();

		sr.enabled = false;
		coll.enabled = false;
	}
}
