// Gameplay: the match. The arena is 48 x 23.2 units (y -13.5..9.7), the HUD sits above it; prefabs are inactive
// templates whose clones come out active.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	/// <summary>
	/// Eleven names whose order is the character id. The 22-entry tables below use index id * 2 +
	/// team, so index i means charNames[i / 2] with the suffix i % 2 + 1.
	/// </summary>
	static readonly string[] charNames = { "AKIFU", "TUMINI", "DJARWANI", "NYAMMO", "ROBIN", "BRODIN", "BUDI", "YAYUK", "DOLAH", "DONNA", "RADEN" };

	static void BuildGameplay()
	{
		GameObject cam = MainCamera(13.5f).gameObject;
		VfxPool();

		// 22 sprites by character id * 2 + team idx (minion animators, rage faces, avatars, mugshots use the same scheme).
		Sprite[] byCharTeam(string prefix, float w = 1, float h = 1) =>
			Enumerable.Range(0, 22).Select(i => Sprite(prefix + charNames[i / 2] + (i % 2 + 1), w, h)).ToArray();

		// One template serves every character. The Player tag is set on it so that each clone
		// carries the tag.
		GameObject charPre = Prefab("character", false, typeof(SpriteRenderer), typeof(BoxCollider2D));
		charPre.tag = "Player";
		Character chara = charPre.AddComponent<Character>();
		// With an empty prefix, the names are the character and team alone. For example, index 5
		// gives charNames[2] and suffix 2, so DJARWANI2, at 3 by 5 units.
		chara.sprites = byCharTeam("", 3, 5);
		Fill(chara, ("sfxUltra", 13));
		// The character template goes to AssetManager, while the other templates are handed to
		// Gameplay further down.
		Add<AssetManager>("AssetManager").charPre = charPre;
		// Each table asks for 11 clips, the length of charNames.
		Fill(Add<GameplayBGM>("GameplayBGM"), ("normalClips", 11), ("fastClips", 11), ("chiptuneNormalClips", 11), ("chiptuneFastClips", 11));

		// y -1.9 is the arena's vertical centre: (-13.5 + 9.7) / 2.
		GameObject ballGo = Obj("ball", new Vector2(0, -1.9f), null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D));
		ballGo.tag = "Ball";
		// A radius of 0.75 matches the 1.5-unit ball sprites.
		ballGo.GetComponent<CircleCollider2D>().radius = 0.75f;
		Ball ball = ballGo.AddComponent<Ball>();
		ball.rb = ballGo.GetComponent<Rigidbody2D>();
		ball.sprites = new[] { Sprite("ball", 1.5f, 1.5f), Sprite("ballTeam1", 1.5f, 1.5f), Sprite("ballTeam2", 1.5f, 1.5f), Sprite("ballPower", 1.5f, 1.5f) };
		Fill(ball);

		GameObject root = Obj("Gameplay");
		Gameplay game = root.AddComponent<Gameplay>();
		game.ball = ball;
		game.mainCamera = cam;

		GameObject minionPre = Prefab("minion", false, typeof(SpriteRenderer), typeof(Animator));
		minionPre.tag = "Minion";
		// The colliders below fit this 2 by 2.4 sprite: the capsule is 1.6 by 2.2, and the
		// circle's 1.2 radius spans the full 2.4 height.
		minionPre.GetComponent<SpriteRenderer>().sprite = Sprite("minion", 2, 2.4f);
		// Minion.Awake turns on the capsule (CLASSIC) or the circle (other modes).
		CapsuleCollider2D capsule = minionPre.AddComponent<CapsuleCollider2D>();
		capsule.size = new Vector2(1.6f, 2.2f);
		// Disabled on the template, so each clone starts with neither shape live.
		capsule.enabled = false;
		CircleCollider2D circle = minionPre.AddComponent<CircleCollider2D>();
		circle.radius = 1.2f;
		circle.enabled = false;
		Minion minion = minionPre.AddComponent<Minion>();
		minion.coll = circle;
		Fill(minion, ("animControllers", 22));
		game.minionPre = minionPre;

		// By mode, CLASSIC to CHAOS: goal sprite and collider size.
		string[] goalNames = { "goalClassic", "goalCircle", "goalBumper", "goalCorner", "goalRing", "goalChaos" };
		// Each size is used both for the sprite and for its box collider, so the drawn goal
		// matches its hit area.
		Vector2[] goalSizes = { new Vector2(2, 8), new Vector2(3, 6), new Vector2(2, 8), new Vector2(2.5f, 4), new Vector2(2.5f, 2.5f), new Vector2(2, 8) };
		game.goalPres = new GameObject[6];
		// The count 6 must match both arrays above and goalPres, since an index past any of them
		// throws.
		for (int i = 0; i < 6; i++)
		{
			GameObject g = Prefab(goalNames[i], false, typeof(SpriteRenderer), typeof(BoxCollider2D));
			g.GetComponent<SpriteRenderer>().sprite = Sprite(goalNames[i], goalSizes[i].x, goalSizes[i].y);
			g.GetComponent<BoxCollider2D>().size = goalSizes[i];
			g.AddComponent<Goal>();
			game.goalPres[i] = g;
		}

		// The collider's 1.4 radius is a little under half of the 3-unit sprite, whereas the
		// bumper's 1.5 equals it.
		game.asteroidPre = Prefab("asteroid", false, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Asteroid));
		game.asteroidPre.tag = "Asteroid";
		game.asteroidPre.GetComponent<SpriteRenderer>().sprite = Sprite("asteroid", 3, 3);
		game.asteroidPre.GetComponent<CircleCollider2D>().radius = 1.4f;

		game.bumperPre = Prefab("bumper", false, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Animator), typeof(Bumper));
		game.bumperPre.GetComponent<SpriteRenderer>().sprite = Sprite("bumper", 3, 3);
		game.bumperPre.GetComponent<CircleCollider2D>().radius = 1.5f;

		game.bgUltraPre = Prefab("bgUltra", false, typeof(SpriteRenderer));
		BgUltra bgUltra = game.bgUltraPre.AddComponent<BgUltra>();
		bgUltra.sr = game.bgUltraPre.GetComponent<SpriteRenderer>();
		// One background per character rather than per team: 11 sprites, each 48 by 27 units.
		bgUltra.sprites = charNames.Select(n => Sprite("bgUltra" + n, 48, 27)).ToArray();
		game.ultraLinePre = Prefab("ultraLine", false, typeof(SpriteRenderer));
		game.ultraLinePre.AddComponent<UltraLine>().sprites = new[] { Sprite("ultraLine1", 48, 27), Sprite("ultraLine2", 48, 27) };

		// Fancy texts by type (Gameplay's constants SMASH..PERFECT are 5..11); the other announcements are plain sprites.
		game.fancyTextPre = Prefab("fancyText", false, typeof(SpriteRenderer));
		// 12 sprites, so that indices 0 to 11 all exist, 11 being the highest constant named
		// above.
		game.fancyTextPre.AddComponent<FancyText>().sprites = Sprites("fancyText", 12);
		game.fancySmashPre = SpritePrefab("fancySmash");
		game.fancyStrikePre = new[] { SpritePrefab("fancyStrike1"), SpritePrefab("fancyStrike2") };
		game.fancyTimePre = SpritePrefab("fancyTime");
		game.fancyTiePre = SpritePrefab("fancyTie");

		game.rageFacePre = Prefab("rageFace", false, typeof(SpriteRenderer));
		RageFace rageFace = game.rageFacePre.AddComponent<RageFace>();
		// 22 faces by the id * 2 + team scheme, each 16 by 9 units. The frame is a child, so it is
		// cloned along with each face.
		rageFace.sprites = byCharTeam("rageFace", 16, 9);
		rageFace.frame = SpriteObj("rageFrame", game.rageFacePre.transform).gameObject;
		game.rektFacePre = Prefab("rektFace", false, typeof(SpriteRenderer));
		// One rekt face per character, 11 in all.
		game.rektFacePre.AddComponent<RektFace>().sprites = charNames.Select(n => Sprite("rektFace" + n, 10, 14)).ToArray();
		game.playerPointerPre = Prefab("playerPointer", false, typeof(SpriteRenderer));
		// Index 0 is the CPU pointer, and 1 to 4 are the players' pointers.
		game.playerPointerPre.AddComponent<PlayerPointer>().sprites = new[] { Sprite("pointerCPU"), Sprite("pointerP1"), Sprite("pointerP2"), Sprite("pointerP3"), Sprite("pointerP4") };

		// Round intro: the label drops to y 0 and the number slides in to x 13 (round numbers up to maxScore 3: rounds 1-4 and the final).
		game.labelRound = Obj("labelRound", new Vector2(-3, 24), null, typeof(SpriteRenderer)).AddComponent<LabelRound>();
		// The label starts at y 24, above the HUD rows, which reach 12.8. Index 0 is the plain
		// round label and index 1 the final-round label.
		game.labelRound.sprites = new[] { Sprite("labelRound"), Sprite("labelFinalRound") };
		// x 40 starts the number out to the right of everything else placed here; the HUD reaches
		// only x 23.
		game.numberRound = Obj("numberRound", new Vector2(40, 0), null, typeof(SpriteRenderer)).AddComponent<LabelRound>();
		// numberFinal sits at index 0, so number1 to number4 sit at the indices equal to their
		// round.
		game.numberRound.sprites = new[] { Sprite("numberFinal"), Sprite("number1"), Sprite("number2"), Sprite("number3"), Sprite("number4") };

		game.mugShot = MugShot("mugShot");
		game.mugShot2 = MugShot("mugShot2");
		game.box = SpriteObj("box", null, Vector2.zero).gameObject;
		game.box.SetActive(false);

		game.canvas = Canvas(game);
		// The three end-menu texts are the canvas's endMenus entries, so Gameplay and the canvas
		// refer to the same objects.
		Set(game, "rematch", game.canvas.endMenus[0]);
		Set(game, "returnstagechar", game.canvas.endMenus[1]);
		Set(game, "returnMenu", game.canvas.endMenus[2]);
		// The bonus stage's instructions, with the minion icon left of the first line.
		Text[] bonusText = { Text("bonusText0", game.canvas.transform), Text("bonusText1", game.canvas.transform) };
		bonusText[0].transform.position = new Vector2(2, 12.8f);
		// The two lines sit one unit apart, at the same heights as the two rows of rage bars.
		bonusText[1].transform.position = new Vector2(2, 11.8f);
		// Its offsets are canvas pixels (Gameplay places it by language): 20 pixels a unit.
		Transform pixels = Obj("pixels", bonusText[0].transform).transform;
		// A scale of 0.05 is 1/20, so an offset of 40 canvas pixels moves the icon 2 units.
		pixels.localScale = new Vector3(0.05f, 0.05f, 1);
		Set(game, "iconBonus", SpriteObj("iconBonus", pixels).transform);
		// Hidden after the icon is parented, so the icon hides along with the first line.
		foreach (Text t in bonusText) t.gameObject.SetActive(false);
		Set(game, "bonusText", bonusText);
		Fill(game, ("sfxRound", 12));
	}

	/// <summary>
	/// Every announcement sprite made here is 20 by 6 units, whatever its name.
	/// </summary>
	static GameObject SpritePrefab(string name)
	{
		GameObject p = Prefab(name, false, typeof(SpriteRenderer));
		p.GetComponent<SpriteRenderer>().sprite = Sprite(name, 20, 6);
		return p;
	}

	static MugShot MugShot(string name)
	{
		GameObject go = Obj(name, new Vector2(40, 0), null, typeof(SpriteRenderer));
		MugShot m = go.AddComponent<MugShot>();
		m.sr = go.GetComponent<SpriteRenderer>();
		// Same id * 2 + team scheme: i = 8 gives charNames[4], ROBIN, with suffix 1, so
		// mugShotROBIN1.
		m.sprites = Enumerable.Range(0, 22).Select(i => Sprite("mugShot" + charNames[i / 2] + (i % 2 + 1))).ToArray();
		// The locked set also has 22 entries, one per entry of sprites.
		m.lockedSprites = Sprites("mugShotLocked", 22);
		go.SetActive(false);
		return m;
	}

	/// <summary>The HUD: team 1 (red, left) and team -1 (blue, right) mirror each other about x 0.</summary>
	static GameCanvas Canvas(Gameplay game)
	{
		Transform c = Obj("canvas").transform;
		GameCanvas canvas = c.gameObject.AddComponent<GameCanvas>();
		canvas.game = game;

		canvas.rageBars = new RageBar[4];
		for (int i = 0; i < 4; i++)
		{
			// Bars 0 and 1 go left (side -1), and 2 and 3 go right. Even indices take the upper
			// row at 12.8 and odd ones the lower row at 11.8, so bar 3 sits at (14, 11.8).
			int side = i < 2 ? -1 : 1;
			RageBar bar = Obj("rageBar" + i, new Vector2(14 * side, i % 2 == 0 ? 12.8f : 11.8f), c, typeof(SpriteRenderer)).AddComponent<RageBar>();
			bar.GetComponent<SpriteRenderer>().sprite = Sprite("rageBar", 8, 0.8f);
			bar.fill = SpriteObj("rageFill" + i, bar.transform).transform;
			GameObject mana = Obj("manaBar" + i, bar.transform, typeof(ParticleSystem));
			bar.manaBar = mana.AddComponent<ManaBar>();
			bar.manaBar.ps = mana.GetComponent<ParticleSystem>();
			canvas.rageBars[i] = bar;
		}
		// Five icons per team at y 10.6, running from x ±23 inward in steps of 1.4. Team 1's fifth
		// icon, i = 4, sits at -(23 - 5.6) = -17.4, and team 2 takes the positive side.
		HpIcon[] hp(int team) => Enumerable.Range(0, 5).Select(i =>
			SpriteObj("hpIcon" + team + "_" + i, c, new Vector2((team == 1 ? -1 : 1) * (23 - i * 1.4f), 10.6f)).gameObject.AddComponent<HpIcon>()).ToArray();
		canvas.hpIcons1 = hp(1);
		canvas.hpIcons2 = hp(2);
		// Three win icons per team, running from x ±3 outward by 1.3: 3, 4.3 and 5.6, with team 1
		// on the left.
		IconWin[] wins(int team) => Enumerable.Range(0, 3).Select(i =>
		{
			IconWin w = Obj("iconWin" + team + "_" + i, new Vector2((team == 1 ? -1 : 1) * (3 + i * 1.3f), 12.4f), c, typeof(SpriteRenderer)).AddComponent<IconWin>();
			w.sprites = new[] { Sprite("winNone"), Sprite("winTeam1"), Sprite("winTeam2") };
			w.vfx = Obj("vfx", w.transform);
			return w;
		}).ToArray();
		canvas.iconWins1 = wins(1);
		canvas.iconWins2 = wins(2);
		// Avatars 0 and 1 go left, and 2 and 3 go right. Odd indices sit 2.5 closer to the centre,
		// so x is -22.5, -20, 22.5 and 20.
		canvas.avatars = Enumerable.Range(0, 4).Select(i => SpriteObj("avatar" + i, c, new Vector2((i < 2 ? -1 : 1) * (22.5f - (i % 2) * 2.5f), 12.4f))).ToArray();
		canvas.avatarSprites = Enumerable.Range(0, 22).Select(i => Sprite("avatar" + charNames[i / 2] + (i % 2 + 1))).ToArray();

		canvas.miniScorePre = Prefab("miniScore", false, typeof(SpriteRenderer));
		canvas.miniScorePre.AddComponent<MiniScore>().sprites = new[] { Sprite("miniScoreEmpty"), Sprite("miniScoreKilled"), Sprite("miniScoreSurvived") };
		canvas.miniScoreParent = Obj("miniScores", new Vector2(0, 10.5f), c).transform;

		canvas.rageLabels = new[] { SpriteObj("rageLabel1", c, new Vector2(-14, 10.6f)), SpriteObj("rageLabel2", c, new Vector2(14, 10.6f)) };
		foreach (SpriteRenderer l in canvas.rageLabels) l.enabled = false;
		canvas.rageBtns = new[] { SpriteObj("rageBtn1", c, new Vector2(-9, 10.6f)).gameObject.AddComponent<RageBtn>(), SpriteObj("rageBtn2", c, new Vector2(9, 10.6f)).gameObject.AddComponent<RageBtn>() };
		foreach (RageBtn b in canvas.rageBtns) b.gameObject.SetActive(false);

		canvas.textTimer = Text("textTimer", c, "99");
		canvas.textTimer.transform.position = new Vector2(0, 12);
		canvas.textBonusStage = Text("textBonusStage", c);
		canvas.textBonusStage.transform.position = new Vector2(0, 3);
		canvas.textHitMinion = Text("textHitMinion", c);
		canvas.textHitMinion.transform.position = new Vector2(0, -1);
		canvas.textBonusStage.gameObject.SetActive(false);
		canvas.textHitMinion.gameObject.SetActive(false);

		// Also Gameplay's rematch, returnstagechar and returnMenu.
		canvas.endMenus = new[] { Text("rematch", c), Text("returnstagechar", c), Text("returnMenu", c) };
		// The three entries are stacked 2 units apart, at y 2, 0 and -2.
		for (int i = 0; i < 3; i++) canvas.endMenus[i].transform.position = new Vector2(0, 2 - i * 2);

		canvas.textPress = Obj("textPress", new Vector2(0, -10), c, typeof(SpriteRenderer)).AddComponent<LabelPress>();
		Fill(canvas.textPress, ("sprites", 2));
		// Reads sprites[0] just after Fill asked for 2 entries, so the label shows its first
		// sprite from the start. An empty array here would throw.
		canvas.textPress.GetComponent<SpriteRenderer>().sprite = canvas.textPress.sprites[0];
		return canvas;
	}
}
