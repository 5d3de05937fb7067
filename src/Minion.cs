/*
 * A board unit whose hit points drive its visuals and collision. SetHP clamps the value and reacts
 * at 0, 1 and 2: at 0 it plays the hit animation, turns the collider off, resets its colour and
 * hides after 0.18 s; at 1 it blinks red; at 2 it stops the blink. Respawn reactivates the object
 * at initPosX, restores full HP and turns collision back on 0.25 s later through Activate. SetTeam
 * must run before SetChara, because the animator controller index uses team.idx.
 */
using UnityEngine;

public class Minion : MonoBehaviour {

	public const float REVIVEDELAY = 15.0f;

	public RuntimeAnimatorController[] animControllers;
	public Collider2D coll;

	Animator animator;

	public LineRenderer debugLine;
	public int hp, maxHp;
	public Team team;
	public Character chara;

	/// <summary>
	/// initPosX is captured once in Awake; Bounce and Respawn always return the unit to this x.
	/// </summary>
	public float initPosX, ringAngle;
	public Vector2 ringPos;

	// Use this for initialization
	void Awake () {

		animator = GetComponent<Animator>();

		LoadData();

		initPosX = transform.position.x;
		// LoadData must run first so that maxHp holds the configured value.
		SetHP(maxHp);

		// CLASSIC uses the capsule collider; every other mode uses the circle collider.
		if (GameData.instance.gameMode == Gameplay.CLASSIC)
			coll = GetComponent<CapsuleCollider2D>();
		else
			coll = GetComponent<CircleCollider2D>();
		// The chosen collider is enabled whatever its starting state in the scene.
		coll.enabled = true;


		// debug
		if (Constant.DEBUGMODE)
		{
			debugLine.sortingLayerName = "UI";
			// 37 points at 10-degree steps run from 0 to 360 degrees, so the last point meets the
			// first and the circle closes; the radius is the collider's vertical half-extent.
			debugLine.positionCount = 37;
			float x, y, angle = 0f;
			for (int i = 0; i < 37; i++)
			{
				x = Mathf.Sin(Mathf.Deg2Rad * angle) * coll.bounds.extents.y;
				y = Mathf.Cos(Mathf.Deg2Rad * angle) * coll.bounds.extents.y;
				debugLine.SetPosition(i, new Vector3(x, y, 0f));
				angle += 10f;
			}
		}
		
	}

	void LoadData()
	{
		maxHp = GameData.instance.data.minion.maxHp;
	}

	public void SetHP(int _hp)
	{
		// Values are clamped before the branches, so SetHP(-3) stores 0 and takes the hide path.
		hp = Mathf.Clamp(_hp, 0, 999);
		if (hp == 0)
		{
			animator.SetTrigger("Hit");

			coll.enabled = false;
			debugLine.enabled = false;
			// The blink tween is stopped and the colour snapped back to white in zero time, so the
			// unit does not stay tinted red; the 0.18 s delay before Hide lets the hit animation
			// show.
			iTween.Stop(this.gameObject, "color");
			iTween.ColorTo(this.gameObject, new Color(1.0f, 1.0f, 1.0f), 0f);
			Invoke("Hide", 0.18f);
		}
		else if (hp == 1)
		{
			animator.SetTrigger("Hit");
			Blink();
		}
		else if (hp == 2)
		{
			// Reaching 2 clears a blink that was started at 1, for example when HP is restored.
			iTween.Stop(this.gameObject, "color");
			iTween.ColorTo(this.gameObject, new Color(1.0f, 1.0f, 1.0f), 0f);
		}
	}

	public void Blink()
	{
		// Loops red and back every 0.1 s after a 0.2 s delay, and keeps going until SetHP reaches
		// 0 or 2 and stops it.
		iTween.ColorTo(gameObject, iTween.Hash("color", new Color(1.0f, 0.0f, 0.0f), "time", 0.1f, "delay", 0.2f, "looptype", iTween.LoopType.pingPong));
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void DelayedRespawn(float _delay)
	{
		Invoke("Respawn", _delay);
	}

	public void Respawn()
	{
		gameObject.SetActive(true);

		// Only x is reset; the current y is kept.
		transform.position = new Vector2(initPosX, transform.position.y);
		SetHP(maxHp);

		animator.SetTrigger("Respawn");
		// The collider stays off for 0.25 s after the respawn animation starts, so the unit cannot
		// be hit while it reappears.
		Invoke("Activate", 0.25f);
	}

	void Activate()
	{
		coll.enabled = true;
		debugLine.enabled = true;
	}

	public void Bounce(bool isDamaged)
	{
		// The unit is knocked 0.5 units opposite to its facing and then tweened home: with team.id
		// 1 and initPosX 3, it jumps to 2.5 and returns to 3 over 0.05 s, after 0.2 s if damaged
		// or 0.05 s if not.
		transform.position = new Vector2(initPosX - 0.5f * team.id, transform.position.y);
		iTween.MoveTo(gameObject, iTween.Hash("x", initPosX, "time", 0.05f, "delay", isDamaged ? 0.2f : 0.05f));

		if (GameData.instance.gameMode == Gameplay.RING)
			team.goal.StopRing(0.05f + (isDamaged ? 0.2f : 0.05f));
	}

	public void SetTeam(Team _team)
	{
		team = _team;
		// A negative team.id mirrors the sprite horizontally.
		transform.localScale = new Vector3(team.id, 1f, 1f);
	}

	public void SetChara(Character _chara)
	{
		chara = _chara;
		// Each character has two controllers, one per team: chara.id 3 with team.idx 1 picks entry
		// 7.
		animator.runtimeAnimatorController = animControllers[chara.id * 2 + team.idx];
		// The random start time keeps several units from playing their idle loops in step.
		animator.Play("Idle", -1, Random.Range(0.0f, 1.0f));
	}

	public void SetId(int id)
	{
		// Always uses the first controller of the pair for this id.
		animator.runtimeAnimatorController = animControllers[id * 2];
		animator.Play("Idle", -1, Random.Range(0.0f, 1.0f));
	}

}
