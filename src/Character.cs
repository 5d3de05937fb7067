using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A player's body on the field. One prefab serves every character: Init loads the stats of
/// GameData.data.characters[id]. The trigger collider is the smash zone (collWidth x collHeight,
/// offset by collOffsetX toward the enemy and collOffsetY); the character stays in its own half.
/// Smash: SetSmashState(2) holds it, (3) releases it; for smashActive seconds a ball in the zone
/// is struck toward the enemy side at power (initPower, + addPower per hit), aimed by the vertical
/// input held at release; then smashCooldown.
/// Ultra (SetUltra, run by Gameplay for ultraDuration): 2 power ball and 8 invisible ball on its strikes, 3 air smash,
/// 4 doppelganger, 6 wind, 7 book walls, 9 black holes; 10 (Raden) performs one of 0..9 at random (radenUltra).
/// </summary>
public class Character : MonoBehaviour {
	public const int SMASH_IDLE = 0;
	public const int SMASH_COOLDOWN = 1;
	public const int SMASH_HOLD = 2;
	public const int SMASH_ACTIVE = 3;

	const float DASHTIME = 0.15f;
	const float DASHSPEED = 3f;
	const float DASHCOOLDOWN = 0.5f;
	// Nyammo's air smash reaches a ball ahead within this height (as Bot.IsBallInRange).
	const float AIRSMASHRANGE = 4f;

	// 22 sprites, indexed id * 2 + team.idx.
	public Sprite[] sprites;
	public Sprite bookWallSprite;
	// 13 clips: [0..10] ultra start per character id, [11] book wall summon, [12] minion revive
	// (Gameplay.ResurrectMinion).
	public AudioClip[] sfxUltra;
	public AudioClip sfxSmash;
	public AudioClip sfxDash;
	public LineRenderer debugLine;

	public int id;
	public Team team;
	public Controller player;
	public int conSlotNumber;

	public float collWidth, collHeight, collOffsetX, collOffsetY;
	public float moveSpeed, initPower, addPower;
	public float smashActive, smashCooldown;
	public float ultraDuration;
	public float[] ultraParams;

	public int rage;
	public bool isUltra;
	public float ultraCounter;
	public int radenUltra = -1;
	public bool isBallInRange;
	public Character doppelganger;

	Gameplay game;
	SpriteRenderer sr;
	BoxCollider2D coll;

	float power;
	bool isStopped;
	Vector2 lastInput;

	int smashState;
	float smashTimer;
	bool smashHit;
	float aimY;

	Vector2 dashDir;
	float dashTimer;
	float dashCooldown;

	// Robin's doppelganger: the character it mirrors.
	Character owner;

	Vfx airSmashVfx;
	float windTimer;
	List<GameObject> bookWalls = new List<GameObject>();
	List<Vfx> blackHoles = new List<Vfx>();
	List<float> blackHoleTimers = new List<float>();

	void Awake() {
		game = FindObjectOfType<Gameplay>();
		sr = GetComponent<SpriteRenderer>();
		coll = GetComponent<BoxCollider2D>();
	}

	public void Init(Controller _player, Team _team) {
		player = _player;
		team = _team;
		id = player.charId;
		conSlotNumber = player.slotNumber;

		LoadData();
	}

	void InitDoppel(Character _owner) {
		owner = _owner;
		player = owner.player;
		team = owner.team;
		id = owner.id;
		conSlotNumber = owner.conSlotNumber;

		LoadData();
		sr.color = new Color(1, 1, 1, 0.5f);
		SetLayerOrder(owner.sr.sortingOrder);
		FollowOwner();
	}

	void LoadData() {
		CharacterJson data = GameData.instance.data.characters[id];
		collWidth = data.collWidth;
		collHeight = data.collHeight;
		collOffsetX = data.collOffsetX;
		collOffsetY = data.collOffsetY;
		moveSpeed = data.moveSpeed;
		initPower = data.initPower;
		addPower = data.addPower;
		smashActive = data.smashActive;
		smashCooldown = data.smashCooldown;
		ultraDuration = data.ultraDuration;
		ultraParams = data.ultraParams;

		power = initPower;

		sr.sprite = sprites[id * 2 + team.idx];
		coll.isTrigger = true;
		coll.size = new Vector2(collWidth, collHeight);
		coll.offset = new Vector2(collOffsetX * team.id, collOffsetY);

		if(Constant.DEBUGMODE) {
			debugLine.sortingLayerName = "UI";
			debugLine.positionCount = 5;
			float x = coll.offset.x, y = coll.offset.y, w = collWidth / 2, h = collHeight / 2;
			debugLine.SetPosition(0, new Vector3(x - w, y - h, 0));
			debugLine.SetPosition(1, new Vector3(x + w, y - h, 0));
			debugLine.SetPosition(2, new Vector3(x + w, y + h, 0));
			debugLine.SetPosition(3, new Vector3(x - w, y + h, 0));
			debugLine.SetPosition(4, new Vector3(x - w, y - h, 0));
		}
	}

	public void SetLayerOrder(int order) {
		sr.sortingOrder = order;
	}

	//--------------------------------------
	public void Move(Vector2 input) {
		lastInput = input;
		if(doppelganger != null) {
			doppelganger.lastInput = new Vector2(input.x, -input.y);
		}

		if(isStopped) {
			return;
		}

		Vector2 step;
		if(dashTimer > 0) {
			step = dashDir * moveSpeed * DASHSPEED * Time.deltaTime;
		} else {
			step = input.normalized * moveSpeed * Time.deltaTime;
		}

		// The smash zone stays inside its own half: x from the back wall (-24 * id) to the middle
		// line, y within the arena.
		float halfW = Constant.SCREENW / 2;
		float top = Constant.ARENAMIDY + Constant.ARENAH / 2;
		float bottom = Constant.ARENAMIDY - Constant.ARENAH / 2;
		float offX = collOffsetX * team.id;
		float minX = (team.id == 1 ? -halfW : 0) + collWidth / 2 - offX;
		float maxX = (team.id == 1 ? 0 : halfW) - collWidth / 2 - offX;
		float minY = bottom + collHeight / 2 - collOffsetY;
		float maxY = top - collHeight / 2 - collOffsetY;

		Vector2 pos = (Vector2)transform.position + step;
		transform.position = new Vector2(Mathf.Clamp(pos.x, minX, maxX), Mathf.Clamp(pos.y, minY, maxY));

		if(doppelganger != null) {
			doppelganger.FollowOwner();
		}
	}

	// The doppelganger keeps the owner's x and mirrors its y about the arena's middle.
	void FollowOwner() {
		transform.position = new Vector2(owner.transform.position.x, 2 * Constant.ARENAMIDY - owner.transform.position.y);
	}

	public void Dash(Vector2 dir) {
		if(isStopped || dashTimer > 0 || dashCooldown > 0 || dir == Vector2.zero) {
			return;
		}

		dashDir = dir.normalized;
		dashTimer = DASHTIME;
		dashCooldown = DASHTIME + DASHCOOLDOWN;

		Vfx vfx = VfxManager.instance.GetVfx(VfxManager.DASH);
		vfx.transform.position = transform.position;
		vfx.transform.localScale = new Vector2(team.id, 1);
		vfx.Begin();
		SoundManager.instance.PlaySfx(sfxDash);
	}

	public void SetSmashState(int state) {
		if(isStopped) {
			return;
		}

		if(state == SMASH_HOLD && smashState == SMASH_IDLE) {
			smashState = SMASH_HOLD;
		} else if(state == SMASH_ACTIVE && smashState == SMASH_HOLD) {
			smashState = SMASH_ACTIVE;
			smashTimer = smashActive;
			smashHit = false;
			aimY = lastInput.y;
		}

		if(doppelganger != null) {
			doppelganger.SetSmashState(state);
		}
	}

	void Update() {
		if(dashTimer > 0) {
			dashTimer -= Time.deltaTime;
		}
		if(dashCooldown > 0) {
			dashCooldown -= Time.deltaTime;
		}

		if(smashState == SMASH_ACTIVE) {
			if(!smashHit && CanReachBall()) {
				Strike();
			}
			smashTimer -= Time.deltaTime;
			if(smashTimer <= 0) {
				smashState = SMASH_COOLDOWN;
				smashTimer = smashCooldown;
			}
		} else if(smashState == SMASH_COOLDOWN) {
			smashTimer -= Time.deltaTime;
			if(smashTimer <= 0) {
				smashState = SMASH_IDLE;
			}
		}

		if(!isUltra) {
			return;
		}

		int u = UltraId();
		if(u == 3) {
			airSmashVfx.transform.position = transform.position;
		} else if(u == 6) {
			windTimer -= Time.deltaTime;
			if(windTimer <= 0) {
				windTimer = ultraParams[2];
				MakeWind(Wind.MINI);
			}
		} else if(u == 9) {
			for(int i = blackHoles.Count - 1; i >= 0; i--) {
				blackHoleTimers[i] -= Time.deltaTime;
				if(blackHoleTimers[i] <= 0) {
					blackHoles[i].End();
					blackHoles.RemoveAt(i);
					blackHoleTimers.RemoveAt(i);
				}
			}
		}
	}

	void FixedUpdate() {
		// Donna's black holes pull a ball not held by her team toward their centre.
		if(blackHoles.Count == 0 || !game.isActive || game.ball.teamId == team.id) {
			return;
		}

		Ball ball = game.ball;
		foreach(Vfx hole in blackHoles) {
			Vector2 d = hole.transform.position - ball.transform.position;
			if(d.magnitude < ultraParams[1]) {
				ball.rb.velocity += d.normalized * ultraParams[0] * Time.fixedDeltaTime;
				ball.UpdateDisplay();
			}
		}
	}

	bool CanReachBall() {
		if(isBallInRange) {
			return true;
		}

		// Nyammo's air smash: any ball ahead within AIRSMASHRANGE in height.
		Vector2 d = game.ball.transform.position - transform.position;
		return isUltra && UltraId() == 3 && Mathf.Abs(d.y) < AIRSMASHRANGE && d.x * team.id > 0;
	}

	void Strike() {
		Ball ball = game.ball;
		Character striker = owner != null ? owner : this;
		smashHit = true;

		if(!isBallInRange) {
			Vfx air = VfxManager.instance.GetVfx(VfxManager.AIRSMASH1HIT + team.idx);
			air.transform.position = ball.transform.position;
			air.transform.localScale = new Vector2(team.id, 1);
			air.Begin();
		}

		ball.rb.velocity = new Vector2(team.id, aimY).normalized * striker.power;
		striker.power += addPower;
		ball.SetTeamId(team.id);
		ball.lastHitter = striker;

		if(striker.isUltra && striker.UltraId() == 2) {
			ball.SetPowerBall(true);
		} else if(striker.isUltra && striker.UltraId() == 8) {
			ball.SetInvisiBall(true, 0.3f);
		}
		ball.UpdateDisplay();

		Vfx vfx = VfxManager.instance.GetVfx(team.idx == 0 ? VfxManager.PLAYERSMASH1 : VfxManager.PLAYERSMASH2);
		vfx.transform.position = ball.transform.position;
		vfx.transform.localScale = new Vector2(team.id, 1);
		vfx.Begin();
		SoundManager.instance.PlaySfx(sfxSmash);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Ball")) {
			isBallInRange = true;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(other.CompareTag("Ball")) {
			isBallInRange = false;
		}
	}

	//--------------------------------------
	public void SetRage(int _rage) {
		rage = Mathf.Clamp(_rage, 0, 50);
	}

	// The ultra being performed: Raden (10) performs the one in radenUltra.
	int UltraId() {
		return id == 10 ? radenUltra : id;
	}

	public void SetUltra(bool on) {
		if(on == isUltra) {
			return;
		}

		if(on) {
			isUltra = true;
			SoundManager.instance.PlaySfx(sfxUltra[id]);

			if(id == 10) {
				radenUltra = Random.Range(0, 10);
				// Raden uses that character's parameters (Wind reads them too).
				ultraParams = GameData.instance.data.characters[radenUltra].ultraParams;

				Vfx fingers = VfxManager.instance.GetVfx(VfxManager.RADENFINGERS1 + team.idx);
				fingers.transform.position = transform.position;
				fingers.transform.localScale = new Vector2(team.id, 1);
				fingers.Begin();
			}

			int u = UltraId();
			if(u == 3) {
				airSmashVfx = VfxManager.instance.GetVfx(VfxManager.AIRSMASH1IDLE + team.idx);
				airSmashVfx.transform.position = transform.position;
				airSmashVfx.transform.localScale = new Vector2(team.id, 1);
				airSmashVfx.Begin();
			} else if(u == 4) {
				doppelganger = Instantiate(AssetManager.instance.charPre).GetComponent<Character>();
				doppelganger.name = "doppelganger";
				doppelganger.InitDoppel(this);
			} else if(u == 6) {
				MakeWind(Wind.GLOBAL);
				windTimer = 0;
			} else if(u == 7) {
				SummonBookWall(true);
			} else if(u == 9) {
				SummonBlackHole(true);
			}
		} else {
			int u = UltraId();
			isUltra = false;
			Ball ball = game.ball;

			if(u == 2 && ball.isPowerBall && ball.teamId == team.id) {
				ball.SetPowerBall(false);
			} else if(u == 3) {
				airSmashVfx.End();
			} else if(u == 4) {
				Destroy(doppelganger.gameObject);
				doppelganger = null;
			} else if(u == 7) {
				SummonBookWall(false);
			} else if(u == 8 && ball.isInvisiBall && ball.teamId == team.id) {
				ball.SetInvisiBall(false, 0.02f);
			} else if(u == 9) {
				SummonBlackHole(false);
			}

			if(id == 10) {
				radenUltra = -1;
				ultraParams = GameData.instance.data.characters[id].ultraParams;
			}
		}
	}

	// Budi: a GLOBAL wind covering the arena, or a MINI gust. No prefab exists, so it is built here.
	void MakeWind(int type) {
		GameObject go = new GameObject("wind");
		go.transform.position = new Vector2(0, Constant.ARENAMIDY);
		go.AddComponent<Rigidbody2D>();
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = type == Wind.GLOBAL ? new Vector2(Constant.SCREENW, Constant.ARENAH) : new Vector2(4, 3);
		go.AddComponent<Wind>().Init(this, type);
	}

	// Yayuk: true places a book wall just ahead; false shatters them all.
	public void SummonBookWall(bool on) {
		if(on) {
			GameObject wall = new GameObject("bookWall");
			wall.transform.position = new Vector2(transform.position.x + team.id * (collWidth / 2 + 1), transform.position.y);
			SpriteRenderer wsr = wall.AddComponent<SpriteRenderer>();
			wsr.sprite = bookWallSprite;
			wsr.sortingOrder = sr.sortingOrder;
			BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = new Vector2(1, ultraParams[0]);
			bookWalls.Add(wall);
			SoundManager.instance.PlaySfx(sfxUltra[11]);
		} else {
			foreach(GameObject wall in bookWalls) {
				Vfx vfx = VfxManager.instance.GetVfx(VfxManager.BOOKWALLSHATTER1 + team.idx);
				vfx.transform.position = wall.transform.position;
				vfx.transform.localScale = new Vector2(team.id, 1);
				vfx.Begin();
				Destroy(wall);
			}
			bookWalls.Clear();
		}
	}

	/// <summary>
	/// True when the ball bounces off this object as one of this character's book walls: walls
	/// stop every ball not held by their own team.
	/// </summary>
	public bool IsBookWallFor(GameObject go, int ballTeamId) {
		return ballTeamId != team.id && bookWalls.Contains(go);
	}

	// Donna: true opens a black hole here for ultraParams[2] seconds; false closes them all.
	public void SummonBlackHole(bool on) {
		if(on) {
			Vfx hole = VfxManager.instance.GetVfx(VfxManager.BLACKHOLE1 + team.idx);
			hole.transform.position = transform.position;
			hole.Begin();
			blackHoles.Add(hole);
			blackHoleTimers.Add(ultraParams[2]);
		} else {
			foreach(Vfx hole in blackHoles) {
				hole.End();
			}
			blackHoles.Clear();
			blackHoleTimers.Clear();
		}
	}

	//--------------------------------------
	public void Stop() {
		isStopped = true;
		dashTimer = 0;
		smashState = SMASH_IDLE;
	}

	public void Die() {
		Stop();
		sr.color = Color.gray;
	}
}
