/*
 * Runs one round of a two-team arena match and chains rounds into a match. Start reads the mode
 * and score settings, then builds teams, goals, characters, ultra effects, minions and the UI. It
 * then either waits on the how-to screen or calls Begin, which schedules StartGame and, through
 * it, Activate. Once active, Update routes bot, keyboard and controller input to characters and
 * FixedUpdate runs the clock. Hp reaching zero in SetHp, or time running out in TimesUp, leads
 * through DestroyGoal or TimeUpWinner to EndGame, which updates the static scores and either
 * reloads the Gameplay scene or shows the result and leaves. Much of this sequencing uses Invoke
 * and iTween oncomplete callbacks named by string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Steamworks;

public class Gameplay : MonoBehaviour {
	/// <summary>
	/// Mode ids. InitGoals uses the non-negative ones directly as indices into goalPres, so that
	/// array must be ordered to match. For background 5, LoadData can only pick 0 to 4 at random,
	/// because the int form of Random.Range excludes its upper bound.
	/// </summary>
	public const int MINIGAME = -2;
	public const int BOTFIGHT = -1;
	public const int CLASSIC = 0;
	public const int CIRCLE = 1;
	public const int BUMPER = 2;
	public const int CORNER = 3;
	public const int RING = 4;
	public const int CHAOS = 5;
	public const int MODE_RANDOM = 99;

	/// <summary>
	/// These are indices into sfxRound and fancy text types. Character ids, such as
	/// ArcadeEnemy.RADEN, are a separate numbering.
	/// </summary>
	public const int SMASH = 5;
	/// <summary>
	/// EndGame adds the winning team's idx to STRIKE to get a fancy text type and to WINNER1 to get
	/// a clip. Team 0 therefore gets 6 and 7 and team 1 gets 7 and 8, so these constants must stay
	/// consecutive.
	/// </summary>
	public const int STRIKE = 6;
	public const int WINNER1 = 7;
	public const int WINNER2 = 8;
	public const int TIMEUP = 9;
	public const int DOUBLESTRIKE = 10;
    public const int PERFECT = 11;
	
	public GameObject minionPre;
	public GameObject[] goalPres;
	public GameObject asteroidPre;
	public GameObject bumperPre;
	public GameObject bgUltraPre;
	public GameObject ultraLinePre;
	public GameObject fancyTextPre;
	public GameObject fancySmashPre;
	public GameObject[] fancyStrikePre;
	public GameObject fancyTimePre;
	public GameObject fancyTiePre;
	public GameObject rageFacePre;
	public GameObject rektFacePre;
	public GameObject playerPointerPre;
	
	/// <summary>
	/// Indexed by the constants above and also by round. PlaySfxRound uses curRound - 1 for
	/// ordinary rounds and index 4 for the deciding round.
	/// </summary>
	public AudioClip[] sfxRound;

	public LabelRound labelRound;
	public LabelRound numberRound;
	public MugShot mugShot;
	public MugShot mugShot2;
	public GameObject box;
	public GameCanvas canvas;
	public GameObject mainCamera;

	public Ball ball;
	/// <summary>
	/// teams[0] is built with id 1 on the left and teams[1] with id -1 on the right. The id is
	/// multiplied into x positions and scales to mirror objects across the arena, while idx picks
	/// array slots such as scores, minions and canvas entries.
	/// </summary>
	public Team[] teams = new Team[2];
	/// <summary>
	/// Every character in the order InitChars builds it: team 0's first, team 1's first, then the
	/// second of each team if present. LoadBGM indexes it by (curRound - 1) % Count, so the music
	/// rotates through this order from round to round.
	/// </summary>
	public List<Character> chars = new List<Character>();
	/// <summary>
	/// One list per team idx. In MINIGAME only minions[1] is filled, because InitMinions skips the
	/// team whose id is 1.
	/// </summary>
	private List<Minion>[] minions = new List<Minion>[2];	
	private GameObject[] bumpers = new GameObject[2];	
	private List<Asteroid> asteroids = new List<Asteroid>();
	private List<PlayerPointer> pointers = new List<PlayerPointer>();
	private List<BgUltra> bgUltras = new List<BgUltra>();
	private List<UltraLine> ultraLines = new List<UltraLine>();

	/// <summary>
	/// Static, so the tally survives the Gameplay scene being reloaded between rounds. Close zeroes
	/// it when leaving for any other scene, and EndGame zeroes it once a match is decided.
	/// </summary>
	public static int[] scores = new int[2];
	
	public int mode;
	/// <summary>
	/// LoadData derives maxRound as 2 * maxScore - 1, so a first-to-3 match has at most 5 rounds.
	/// StartGame and PlaySfxRound treat a round as the deciding one when the two scores sum to
	/// maxRound - 1.
	/// </summary>
	public int maxScore;
	public int maxRound;
	public int curRound;
	
	public bool isActive;
	public bool isPauseReady;
	public bool isGameOver;
	public bool isBotFight;

	/// <summary>
	/// Team 0 spawns at x = -15 + collWidth / 2 and team 1 at 15 - collWidth / 2, which puts the
	/// collider edges at ±15.
	/// </summary>
	private float charSpawnX = 15;
	
	/// <summary>
	/// InitMinions lays out BUMPER and CORNER with fixed index ranges (i &lt; 3, i &gt; 6, i &lt;
	/// 5) that fit ten minions. Its default angle step and its RING angle step are both derived
	/// from this count.
	/// </summary>
	private int maxAsteroid = 6;
	private int maxMinion = 10;	

	/// <summary>
	/// Wave sizes read from game data. NextWave takes the array length as the number of waves and
	/// each entry as how many inactive minions to respawn in that wave.
	/// </summary>
	private int[] minigameWave;
	/// <summary>
	/// Seconds each wave lasts; NextWave adds the 0.6 s spawn delay on top.
	/// </summary>
	private float minigameLifetime;	
	private int minigameCurWave;
	private int minigameCurMini;
	private bool minigameBlinking;

	/// <summary>
	/// When set, MinionDies respawns a killed minion after minionRespawnDelay, in CLASSIC and
	/// CIRCLE respectively.
	/// </summary>
	private bool classicMinionRespawn;
	private bool circleMinionRespawn;
	private float minionRespawnDelay;
	
	/// <summary>
	/// Sorting order for the next ultra backgrounds. StartUltra decrements it once per background
	/// it moves, so a later ultra draws beneath one started earlier.
	/// </summary>
	private int bgUltraOrder = 49;

	private Vector2 ballPos; //For spawning VFX; remove after VFX is moved to manager
	/// <summary>
	/// Round clock in seconds, counted down in FixedUpdate. In MINIGAME, NextWave resets it for
	/// each wave, and it is parked at 9999 while a wave change is pending.
	/// </summary>
	private float gameTime = 99f;
	
	private int startingRage = 0;

	private int bgmId;

	private string bgmType;
	
	/// <summary>
	/// Latch so the fast BGM starts at most once per scene load. The trigger is whichever comes
	/// first: low time, low hp or a late minigame wave.
	/// </summary>
	private bool isFast = false;
	private float goalRadius;

	/// <summary>
	/// True while the how-to screen waits for a key. Update then calls Begin on the first dash
	/// press, or on an ultra press when SWITCHMODE is set.
	/// </summary>
	private bool waitingAnyKey = false;

	/// <summary>
	/// Indexed by team idx. In CORNER, DestroyGoal shatters the losing team's entry here instead of
	/// team.goal, so the entry has to be filled before such a round ends.
	/// </summary>
	public Goal[] lastGoalDestroyed = new Goal[2];
	
	#region Localization

	/// <summary>
	/// Count of non-bot controllers, incremented in InitChars. Update pauses when fewer controllers
	/// are connected than this, and uses it to choose a controller-support screen. Zero means all
	/// bots, which also lets any connected controller pause.
	/// </summary>
	private int totalHuman;
	//-------------------------
	[SerializeField]
	private Text rematch;
	[SerializeField]
	private Text returnstagechar;
	[SerializeField]
	private Text returnMenu;
	
	private ArabicText arabRematch;
	private ArabicText arabStage;
	private ArabicText arabReturnMenu;
	
	private TextComponent[] tc;
	private int textSize;
	//------------------------- bonus stage
	[SerializeField]
	private Text[] bonusText;
	
	private ArabicText[] arabBonusText;
	
	[SerializeField]
	private Transform iconBonus;

	/// <summary>
	/// Local x of the bonus icon per language code. Start indexes this with the saved language, so
	/// a language missing here throws KeyNotFoundException.
	/// </summary>
	private Dictionary <string, float> iconPos = new Dictionary<string, float> {
		{"jp", -166},
			{"en", -100},
			{"jt", -93},
			{"id", -108},
			{"ko", -168},
			{"ch", -108},
			{"ar", -148.5f},
			{"th", -116f},
			{"es", -127.2f}, //uppercase
			{"de", -89},
			{"fr", -12}
	};
	
	
	/// <summary>
	/// Local y for the same icon, applied only when TextData reports European text.
	/// </summary>
	private Dictionary <string, float> iconPosY = new Dictionary<string, float> {
		{"jp", 111},
			{"en", 111},
			{"jt", 111},
			{"id", 111},
			{"ko", 111},
			{"ch", 111},
			{"ar", 111}, 
			{"th", 111f},
			{"es", 111}, //uppercase
			{"de", 117.8f},
			{"fr", 117.8f}
	};
	
	/// <summary>
	/// Filled by the initTCBonus coroutine, which InitUI starts only in MINIGAME. StartGame's
	/// minigame branch calls Setting on both, so they are only set in that mode.
	/// </summary>
	private TextComponent TCBonus;
	private TextComponent TCHit;
	#endregion

	private BGMType bgmSetup;
	
	/// <summary>
	/// Order matters here. LoadData sets mode, which InitGoals, InitMinions and InitUI branch on.
	/// InitChars must precede InitUltra and InitMinions because both read team characters.
	/// InitGoals must precede InitMinions because the round layouts are measured from goal
	/// positions.
	/// </summary>
	private void Start () {
		tc = new TextComponent[3];
		GameData.instance.controllerUpdate = false;
		TimeScale.instance.gamePaused = false;
		Background.instance.gamePaused = false;
		//Localization ////
		textSize = TextData.instance.TextBigFontSize(); //big letter size

		arabRematch = rematch.GetComponent<ArabicText>();
		arabReturnMenu = returnMenu.GetComponent<ArabicText>();
		arabStage = returnstagechar.GetComponent<ArabicText>();
		
		//big letter size ---------------
		arabBonusText = new ArabicText[bonusText.Length];
		for (int i = 0; i < bonusText.Length; i++) {
			arabBonusText[i] = bonusText[i].GetComponent<ArabicText>();
		}
		
		// The three end-menu labels take matchmenu entries 1 to 3 at the big font size. Entry 0
		// goes into endMenus[0] only when Pause opens the menu.
		rematch.text = TextData.instance.data.matchmenu[1];
		rematch.font = TextData.instance.currentFont;
		rematch.fontSize = textSize;
		
		returnstagechar.text = TextData.instance.data.matchmenu [2];
		returnstagechar.font = TextData.instance.currentFont;
		returnstagechar.fontSize = textSize;
		
		returnMenu.text = TextData.instance.data.matchmenu [3];
		returnMenu.font = TextData.instance.currentFont;
		returnMenu.fontSize = textSize;
		
		// bonusText[i] takes bonus[i], so the bonus string array needs at least as many entries as
		// there are bonus labels.
		for (int i = 0; i < bonusText.Length; i++) {
			bonusText[i].text = TextData.instance.data.bonus[i];
			bonusText[i].font = TextData.instance.currentStoryFont;
		}
		// A zero-duration DOTween move snaps the icon to the per-language x at once.
		iconBonus.DOLocalMoveX(iconPos[SaveData.instance.data.language], 0);
		if(TextData.instance.IsEuropeanText())
			iconBonus.DOLocalMoveY(iconPosY[SaveData.instance.data.language], 0);
		//////////////////////
		
		LoadData();
		
		print("Init game");
		InitTeams();
		InitGoals();
		InitChars();
		InitUltra();
		InitMinions();
		
		// Background 5 gets asteroids here and also a random mode in LoadData.
		if(Background.instance.id == 5) {
			InitAsteroids();
		}

		InitUI();

		// Re-applies the static scores after a scene reload so the win icons show earlier rounds.
		// In MINIGAME, SetScore stores the value and returns early.
		SetScore(teams[0], scores[0]);
		SetScore(teams[1], scores[1]);

		// The ball's position is read before hiding it so StartGame can place the spawn effect
		// where the ball will reappear.
		ballPos = ball.transform.position;
		ball.Hide();
		
		
		// Transition type 1 shows the how-to screen, loads BGM now and leaves Begin to Update once
		// a key is seen. Any other type begins at once.
		if(ScreenTransititon.instance.type == 1) {
			ScreenTransititon.instance.SetHowTo();
			LoadBGM();
			ScreenTransititon.instance.WaitAnyKey();
			waitingAnyKey = true;
			
		} else {
			Begin();
		}
	}
	
	/// <summary>
	/// Opens the screen transition and calls StartGame by name 1.4 s later, which leaves time for
	/// the opening animation.
	/// </summary>
	private void Begin() {
		if(!Constant.EXPOMODE || !Constant.DEMOMODE || isBotFight || ScreenTransititon.instance.type != 1 ) {
			LoadBGM();
		}
		ScreenTransititon.instance.Open();
		Invoke("StartGame", 1.4f);
	}
	
	//--------------------------------------------------
	//For instantly play
	private void InstantPlayers() {
		// This is a fixed 2v2 bot setup on background 5: each team has RADEN (character id 10)
		// and character 8.
		GameData.instance.versusType = GameData.TWOVTWO; //2vs2
		// maxScore 3 gives up to five rounds. Background 5 also makes LoadData roll a random mode
		// and Start spawn asteroids.
		GameData.instance.maxScore = 3;
		
		Background.instance.SetId(5);
		
		GameData.instance.players[0] = new List<Controller>();
		
		GameData.instance.players[0].Add(GameData.instance.CreateBotController());
		GameData.instance.players[0][0].teamId = 1;
		GameData.instance.players[0][0].botLevel = 3;
		GameData.instance.players[0][0].charId = ArcadeEnemy.RADEN;

		
		GameData.instance.players[0].Add(GameData.instance.CreateBotController());
		GameData.instance.players[0][1].teamId = 1;
		GameData.instance.players[0][1].botLevel = 3;
		GameData.instance.players[0][1].charId = 8;

		
		GameData.instance.players[1] = new List<Controller>();
		
		GameData.instance.players[1].Add(GameData.instance.CreateBotController());
		GameData.instance.players[1][0].teamId = -1;
		GameData.instance.players[1][0].botLevel = 3;
		GameData.instance.players[1][0].charId = 8;


		GameData.instance.players[1].Add(GameData.instance.CreateBotController());
		GameData.instance.players[1][1].teamId = -1;
		GameData.instance.players[1][1].botLevel = 3;
		GameData.instance.players[1][1].charId = ArcadeEnemy.RADEN;


		LoadBGM();
	}
	//--------------------------------------------------

	//--------------------------------------------------
	private void LoadData() {
		// SetMode runs first because in BOTFIGHT it rewrites GameData.maxScore to 2 and replaces
		// the players. Reading maxScore before it would take the previous value.
		if(Background.instance.id == 5) { //Neptune, random mode effect
			SetMode(Random.Range(0, 5));
		} else {
			SetMode(GameData.instance.gameMode);
		}
		maxScore = GameData.instance.maxScore;
		maxRound = maxScore * 2 - 1;
		curRound = GameData.instance.curRound;
		
		// Wave and respawn settings are copied once per scene load from the gameplay data.
		minigameWave = GameData.instance.data.gameplay.minigameWave;
		minigameLifetime = GameData.instance.data.gameplay.minigameLifetime;
		
		classicMinionRespawn = GameData.instance.data.gameplay.classicMinionRespawn;
		circleMinionRespawn = GameData.instance.data.gameplay.circleMinionRespawn;
		minionRespawnDelay = GameData.instance.data.gameplay.minionRespawnDelay;
	}
	//--------------------------------------------------

	//--------------------------------------------------
	private void LoadBGM() {
		// The BGM character is chosen by round. In arcade outside MINIGAME it is the enemy team's
		// character at (curRound - 1) % count. Otherwise it is that entry of chars, whose
		// controller also supplies the chosen BGM type. For example, round 3 with two entries
		// picks index 0.
		bgmSetup = new BGMType();
		
		//set up which character is chosen for BGM selection
		// arcade mode: enemy characters use te stage character
		if(GameData.instance.isArcade && mode != MINIGAME) {
			bgmId = teams[1].chars[(curRound - 1)%teams[1].chars.Count].id; //make sure your characters carry on to BGM
		} else {
			bgmType = chars[(curRound - 1)%chars.Count].player.selectedBGMType;
			bgmId = chars[(curRound - 1)%chars.Count].id;	
		}
		
		bgmSetup.id = bgmId;
		
		// Arcade and attract mode force the normal track. Otherwise the controller's selection is
		// compared with the two localized option strings, and if it matches neither, the type
		// keeps the value BGMType starts with.
		if(GameData.instance.isArcade){//arcade setup is always normal
			bgmSetup.type = BGMType.Type.NORMAL;
		}else if(GameData.instance.isAttractMode){
			bgmSetup.type = BGMType.Type.NORMAL;//Attract is always normal too
		}else if (bgmType == TextData.instance.data.selectBGM[0]){ // normal select in pause screen
			bgmSetup.type = BGMType.Type.NORMAL;
		}else if (bgmType == TextData.instance.data.selectBGM[1]){ // chiptune select in pause screen
			bgmSetup.type = BGMType.Type.CHIPTUNE;
		}
		
		// The chiptune achievement is only unlocked outside bot fights.
		if(!isBotFight && bgmSetup.type == BGMType.Type.CHIPTUNE) {
			AchievementManager.instance.UnlockAchievement(AchievementManager.AchieveList.RETRO_HEAD);
		}
		
		GameplayBGM.instance.LoadBGM(bgmSetup);
		
		
	}
	//--------------------------------------------------
	
	//--------------------------------------------------
	private void StartGame () {
		// Schedules the intro after the transition opens. The ball shows at 0.6 s, the round sfx
		// plays at 0.8 s, the smash graphic appears at 2.2 s and Activate runs at 3.2 s, after
		// which input and the clock run.
		SoundManager.instance.PlayBgm(GameplayBGM.instance.Normal, false);

		Vfx vfx = VfxManager.instance.GetVfx(VfxManager.BALLSPAWN);
		vfx.transform.position = ballPos;

		// A zero-duration iTween fade on this object acts as a 0.6 s timer whose oncomplete calls
		// Show on the ball.
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 0, "delay", 0.6f, "oncompletetarget", ball.gameObject, "oncomplete", "Show"));

		if(mode != MINIGAME) {
			// For maxScore 3 and scores 2-2, 2 + 2 + 1 == 5 == maxRound, so the label shows its
			// final-round sprite 1 and the number shows sprite 0. Otherwise the label uses sprite
			// 0 and the number shows curRound.
			labelRound.SetSprite(scores[0] + scores[1] + 1 == maxRound? 1 : 0);
			numberRound.SetSprite(scores[0] + scores[1] + 1 == maxRound? 0 : curRound);

			// In the final round the label drops lower and the number is lifted to y 2 and slides
			// to the centre; both leave upward at 1.8 s. Ordinary rounds instead bounce the number
			// to x 13 and add the number vfx at 1.6 s.
			if(scores[0] + scores[1] + 1 == maxRound) {
				numberRound.transform.position = new Vector2(numberRound.transform.position.x, 2);
				iTween.MoveTo(labelRound.gameObject, iTween.Hash("y", -4, "time", 0.4f, "delay", 0.8f, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(labelRound.gameObject,iTween.Hash("y", 24, "time",  0.4f, "delay", 1.8f, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(numberRound.gameObject, iTween.Hash("x", 0, "time", 0.4f, "delay", 0.8f, "easetype", iTween.EaseType.easeOutBack));
				iTween.MoveTo(numberRound.gameObject, iTween.Hash("y", 32, "time",  0.4f, "delay", 1.8f, "easetype", iTween.EaseType.easeOutQuad));
			} else {
				iTween.MoveTo(labelRound.gameObject, iTween.Hash("y", 0, "time", 0.4f, "delay", 0.8f, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(labelRound.gameObject, iTween.Hash("y", 24, "time",  0.4f, "delay", 1.8f, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(numberRound.gameObject, iTween.Hash("x", 13, "time", 0.6f, "delay", 1f, "easetype", iTween.EaseType.easeOutBounce));
				iTween.MoveTo(numberRound.gameObject, iTween.Hash("y", 24, "time",  0.4f, "delay", 1.8f, "easetype", iTween.EaseType.easeOutQuad));

				Invoke("PlayVfxNumber", 1.6f);
			}
			
			Invoke("PlaySfxRound", 0.8f);
		} else {
			//==============================================
			// Minigame needs special text animation.
			// The delay in starting of the text animation would be different language to language
			// which could mean we want to adjust the delay whenever we need.
			// That's why we need to animate right when the game starts not Gameplay.cs::Start();
			// Memo :  delay value 0.4 and 0.8 has been already adjusted (2016/3/19),
			// 		   only need to play the animation right here.
			//==============================================
			
			//renew : we can set sortingOrder top from Gameplay.prefab/ [UI] MiniInfo
			
			
			for (int i = 0; i<bonusText.Length; i++) {
				//initialize size 
				bonusText[i].gameObject.SetActive(true);
				if(bonusText[i].gameObject.active)
					bonusText[i].GetComponent<TextComponent>().Setting(TextData.instance.GetSmallTextOutlineSize());
			}
			
			canvas.textBonusStage.text = TextData.instance.data.bonusStage;
			canvas.textHitMinion.text = TextData.instance.data.hitminion;
			
			canvas.textBonusStage.font = TextData.instance.currentFont;
			canvas.textHitMinion.font = TextData.instance.currentFont;
			
			int textSize = TextData.instance.TextBigFontSize(); //big letter size
			int textSizeSmall = TextData.instance.CustomTxtSize(300, 175, 175, 175, 250); //small letter size
			
			// Outline thickness is a tenth of the font size, so a size of 300 would give an
			// outline of 30.
			int outlinesize = textSize/10;
			int outlinesize2 = textSizeSmall/10;
			
			canvas.textBonusStage.fontSize = textSizeSmall;
			canvas.textHitMinion.fontSize = textSize;
			
			TCBonus.Setting(outlinesize2);
			TCHit.Setting(outlinesize);

			canvas.textBonusStage.gameObject.SetActive(true);
			canvas.textHitMinion.gameObject.SetActive(true);
			
			RectTransform rtbs = canvas.textBonusStage.rectTransform;
			// Both texts are shifted 400 units left, slide to x 0 over 0.8 s after 0.4 s, then to
			// x 400 over 1 s after 1.8 s, so they pass across the screen.
			rtbs.position += new Vector3(-400,0,0);
			
			RectTransform rths = canvas.textHitMinion.rectTransform;
			rths.position += new Vector3(-400,0,0);
			
			canvas.textBonusStage.rectTransform.DOMoveX(0, 0.8f).SetEase(Ease.OutQuad).SetDelay(0.4f);
			canvas.textHitMinion.rectTransform.DOMoveX(0, 0.8f).SetEase(Ease.OutQuad).SetDelay(0.4f);
			
			canvas.textBonusStage.rectTransform.DOMoveX(400, 1f).SetEase(Ease.OutQuad).SetDelay(1.8f);
			canvas.textHitMinion.rectTransform.DOMoveX(400, 1f).SetEase(Ease.OutQuad).SetDelay(1.8f);
			
		}

		SoundManager.instance.isBattle = true;
		Invoke("PlayFancySmash", 2.2f);
		Invoke("Activate", 3.2f);
		
	}
	//--------------------------------------------------
	private void PlayVfxNumber() {
		// The vfx index is 15 + curRound, so round 1 uses NUMBER1 (16).
		Vfx vfx = VfxManager.instance.GetVfx(15 + curRound);
		// The number's bounce to x 13 takes 0.6 s after a 1 s delay, so it has landed when this
		// runs at 1.6 s.
		vfx.transform.position = numberRound.transform.position;
		vfx.Begin();
	}
	
	
	//--------------------------------------------------
	private void PlayFancySmash () {
		// Plays the smash clip, spawns the smash graphic that fades after 0.6 s, and layers fancy
		// text of type DOUBLESTRIKE with the same delay.
		SoundManager.instance.PlaySfx(sfxRound [SMASH]);
		GameObject go = Instantiate(fancySmashPre, new Vector2(0,Constant.ARENAMIDY), Quaternion.identity) as GameObject;
		iTween.FadeTo(go, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 0.6f));
		ShowFancyText(DOUBLESTRIKE, 0.6f);
	}
	//--------------------------------------------------
	private void Activate () {
		// Enables play and pausing and ends the player pointers spawned in InitChars. In MINIGAME
		// it also releases the first wave, since FixedUpdate only advances waves once isActive is
		// true.
		isActive = true;
		isPauseReady = true;

		foreach(PlayerPointer pointer in pointers) {
			pointer.End();
		}

		if(mode == MINIGAME) {
			NextWave();
		}
	}
	
	
	//--------------------------------------------------
	private void Update () {
		
		// Attract-mode exit and the how-to wait are checked first. Controller checks, ultra
		// timers, character input and ring movement run only while active. The debug, Escape and
		// pause-button toggles run either way, so Resume stays reachable while paused.
		if(GameData.instance.isAttractMode && Input.anyKeyDown) {//bot as a player should proceed until the end
			EndBotFight();
		}
		
		if(waitingAnyKey) {
			if (Constant.SWITCHMODE && Controller.AnyControlButtonDown("ultra")){
				waitingAnyKey = false;
				Begin();
			}
			else if (Controller.AnyControlButtonDown("dash")){
				waitingAnyKey = false;
				Begin();
			}
		}
		
		//----------------------
		if(isActive) {//CHECK CONNECTION FOR UNPAUSED GAME
			// A controller change during play ends a bot fight, and otherwise pauses and shows a
			// support screen. The flag is cleared so this fires once per change.
			if(isPauseReady && GameData.instance.controllerChange) { //assuming no acviated player will be disconnected
				GameData.instance.controllerChange = false;
				
				if(isBotFight) {
					EndBotFight();
				} else {
					Pause();
					if(totalHuman > 1) {
						GameData.instance.GameplayControllerSupport(totalHuman); //one of the players is human
					} else {
						GameData.instance.ShowControllerSupport(); //bot, no need to specify controller
					}
				}
			} else if(isPauseReady && (GameData.instance.controllers.Count) < totalHuman) {
				Pause();
				if(totalHuman > 1) {
					GameData.instance.GameplayControllerSupport(totalHuman); //one of the players is human
				} else {
					GameData.instance.ShowControllerSupport(); //bot, no need to specify controller
				}
			}
			
			// Each ultra counts down on Time.deltaTime here, and StopUltra runs when it reaches
			// zero.
			foreach(Character c in chars) {
				if(c.isUltra) {
					c.ultraCounter -= Time.deltaTime;
					
					if(c.ultraCounter <= 0) {
						StopUltra(c);
					}
				}
			}
						
			GetInput();
			if(isBotFight && (Input.anyKeyDown) && GameData.instance.isAttractMode) {
				EndBotFight();
			}
			
			if(mode == RING) {
				UpdateRing();
			}
			
			// F9 zeroes the clock and team 1's hp, so SetHp ends the round as team 1's loss;
			// TimesUp then finds isGameOver set and does nothing.
			if(Constant.CHEATMODE && Input.GetKeyUp(KeyCode.F9)) {
				gameTime = 0;
				SetHp(teams[1], 0);
			}
		}
		//-----------------------

		if(Input.GetKeyDown(KeyCode.Tab) && Constant.DEBUGMODE) {
			foreach(Character c in chars) {
				c.debugLine.enabled = !c.debugLine.enabled;
			}
			foreach(Minion m in minions[0]) {
				m.debugLine.enabled = !m.debugLine.enabled;
			}
			foreach(Minion m in minions[1]) {
				m.debugLine.enabled = !m.debugLine.enabled;
			}
			ball.debugLineCircle.enabled = !ball.debugLineCircle.enabled;
			ball.debugLineOval.enabled = !ball.debugLineOval.enabled;
		}
		
		// Escape toggles pause. isPauseReady is false during the short real-time timer that Pause
		// and Resume start, so a second press within 0.4 s or 0.2 s is ignored.
		if(Input.GetKeyDown(KeyCode.Escape) && !isGameOver && isPauseReady) {
			if(isActive) {
				Pause();
			} else {
				Resume();
			}
		}
		
		// With no humans, or in arcade, any connected controller may toggle pause; otherwise only
		// controllers bound to a character can. Joystick button 7 is accepted alongside the switch
		// pause button.
		if(totalHuman == 0 || GameData.instance.isArcade) {//CHECK SWITCH PAUSE

			foreach(Controller con in GameData.instance.controllers) { //controller check
				if(con.SwitchPauseDown() || con.GetJoystickButtonDown(7)) {
					if(!isGameOver && isPauseReady) {
						if(isActive) {
							Pause();
						} else {
							Resume();
						}
					}
				}
			}
		} else {
			foreach(Character c in chars) {
				if(c.player.SwitchPauseDown() || c.player.GetJoystickButtonDown(7)) {
					if(!isGameOver && isPauseReady) {
						if(isActive) {
							Pause();
						} else {
							Resume();
						}
					}
				}
			}
		}
	}
	
	//--------------------------------------------------
	private void FixedUpdate () {
		// The clock only runs while active, so intros, pauses and round ends freeze it. The label
		// shows the ceiling, so 9.2 s left reads 10.
		if(!isActive) {
			return;
		}
		
		gameTime -= Time.fixedDeltaTime;
		canvas.textTimer.text = Mathf.Ceil(gameTime).ToString();
		
		if(mode == MINIGAME) {
			if(gameTime <= 0f) {
				// 9999 keeps this branch from firing again before NextWave resets gameTime. After
				// the last wave, NextWave returns without resetting it, so the clock stays parked.
				gameTime = 9999;
				NextWave();
			} else if(gameTime <= 3 && !minigameBlinking) {
				BlinkWave();
			}
		} else {
			// Outside MINIGAME the fast BGM starts at 10 s left and TimesUp ends the round at
			// zero. TimesUp clears isActive, so the timeout is handled once.
			if(gameTime <= 10 && !isFast) {
				isFast = true;
				SoundManager.instance.PlayBgm(GameplayBGM.instance.Fast, false);
			}
			
			if(gameTime <= 0) {
				TimesUp();
			}
		}
	}
	//--------------------------------------------------
	
	private void GetInput() {
		// Each character reads one of three sources. Player id 9 takes the last active controller
		// of any device, id -1 takes its Bot (updated here every frame), and any other id takes
		// its own controller. Movement is applied every frame, but at most one action per frame,
		// in priority: dash, smash press (state 2), smash release (state 3), ultra.
		foreach(Character c in chars) {
			if(c.player.id == 9) {
				Controller.AnyControlAxisDown("hor", -1);
				Controller.AnyControlAxisDown("hor", 1);
				Controller.AnyControlAxisDown("ver", 1);
				Controller.AnyControlAxisDown("ver", -1);
				
				int h = Controller.lastActiveCon.GetAxisRaw("hor");
				int v = Controller.lastActiveCon.GetAxisRaw("ver");
				Vector2 input = new Vector2(h,v);
				
				//Move
				c.Move(input);
				
				//Dash
				if(Controller.AnyControlButtonDown("dash") || Controller.AnyControlButtonDown("dashl") || Controller.AnyControlButtonDown("dashr")) {
					c.Dash (input);
				}
				//Smash
				else if(Controller.AnyControlButtonDown("smash")) {
					c.SetSmashState(2);
				}
				else if(Controller.lastActiveCon.GetButtonUp("smash")) {
					c.SetSmashState(3);
				}
				//Ultra
				else if(Controller.AnyControlButtonDown("ultra")) {
					StartUltra(c);
				}
			} else if(c.player.id == -1) {
				c.player.bot.Update();
				int h = c.player.bot.inputH;
				int v = c.player.bot.inputV;
				Vector2 input = new Vector2(h,v);
				
				//Move
				c.Move(input);
				
				//Dash
				if(c.player.bot.dash) {
					c.Dash (input);
				}
				//Smash
				else if(c.player.bot.smashDown) {
					c.SetSmashState(2);
				}
				else if(c.player.bot.smashUp) {
					c.SetSmashState(3);
				}
				//Ultra
				else if(c.player.bot.ultra) {
					StartUltra(c);
				}
			} else {
				int h = c.player.GetAxisRaw("hor");
				int v = c.player.GetAxisRaw("ver");
				Vector2 input = new Vector2(h,v);
				
				//Move
				c.Move(input);
				
				//Dash
				if(c.player.GetButtonDown("dash") || (c.player.id > 1 && c.player.GetButtonDown("dashlr") || c.player.GetButtonDown("dashlr"))) {
					c.Dash (input);
				}
				//Smash  
				else if(c.player.GetButtonDown("smash")) {
					c.SetSmashState(2);
				}
				else if(c.player.GetButtonUp("smash")) {
					c.SetSmashState(3);
				}
				//Ultra
				else if(c.player.GetButtonDown("ultra")) {
					StartUltra(c);
				}
			}
			
		}
	}
	//--------------------------------------
	
	//--------------------------------------
	private void InitTeams () {
		// Team 0's first two players use canvas rage bars 0 and 1, and team 1's use 2 and 3. Both
		// teams start at 5 hp. SetHp's isGameOver guard is still false at this point.
		print("INIT TEAMS");
		teams[0] = new Team(1);
		teams[1] = new Team(-1);
		
		for(int i=0;i<GameData.instance.players[0].Count;i++) {
			teams[0].players.Add(GameData.instance.players[0][i]);
			teams[0].rageBars[i] = canvas.rageBars[0 + i];
			teams[0].rageBars[i].SetIdx(i);
		}
		for(int i=0;i<GameData.instance.players[1].Count;i++) {
			teams[1].players.Add(GameData.instance.players[1][i]);
			teams[1].rageBars[i] = canvas.rageBars[2 + i];
			teams[1].rageBars[i].SetIdx(i);
		}

		SetHp(teams[0], 5);
		SetHp(teams[1], 5);
	}

	//--------------------------------------
	private IEnumerator initTCBonus() {
		
		// Switches the texts on, takes their TextComponents, and switches them off again. Yielding
		// an object that is not a yield instruction makes Unity resume on the next frame, so this
		// spans two frames, well before StartGame uses the components.
		for (int i = 0; i<bonusText.Length; i++) {//init mini + Text
			bonusText[i].gameObject.SetActive(true);
		}

		canvas.textBonusStage.gameObject.SetActive(true);
		canvas.textHitMinion.gameObject.SetActive(true);

		TCBonus = canvas.textBonusStage.gameObject.GetComponent<TextComponent>();
		yield return TCBonus;
		TCHit =  canvas.textHitMinion.gameObject.GetComponent<TextComponent>();
		yield return TCHit;

		canvas.textBonusStage.gameObject.SetActive(false);
		canvas.textHitMinion.gameObject.SetActive(false);

	}
	//--------------------------------------
	private void InitUI() {
		// MINIGAME shows the wave score row and prepares the bonus texts. Other modes show
		// avatars, win icons for maxScore and the starting clock.
		if(mode == MINIGAME) {
			canvas.InitMiniGame();

			StartCoroutine(initTCBonus());
		} else {
			canvas.InitAvatars();
			canvas.InitIconWins(maxScore);
			canvas.textTimer.text = Mathf.Ceil(gameTime).ToString();
		}
	}
	//--------------------------------------
	private void InitGoals() {
		// Both goals come from the same prefab picked by mode and copy the team's 5 hp. Team 0's
		// goal sits at negative x and team 1's is mirrored. MINIGAME has no goals.
		if(mode == MINIGAME) {
			return;
		}
		
		print("init goals");
		teams[0].goal = (Instantiate(goalPres[mode]) as GameObject).GetComponent<Goal>();
		teams[1].goal = (Instantiate(goalPres[mode]) as GameObject).GetComponent<Goal>();
		
		teams[0].goal.type = teams[1].goal.type = mode;
		teams[0].goal.SetTeam(teams[0]);
		teams[1].goal.SetTeam(teams[1]);
		teams[0].goal.hp = teams[1].goal.hp = teams[0].hp;
		
		if(mode == CLASSIC || mode == BUMPER) {
			teams[0].goal.transform.position = new Vector2(-22.2f,Constant.ARENAMIDY);
			teams[1].goal.transform.position = new Vector2(22.2f,Constant.ARENAMIDY);
		} else if(mode == CIRCLE) {
			teams[0].goal.transform.position = new Vector2(-22,-2.3f);
			teams[1].goal.transform.position = new Vector2(22,-2.3f);
		} else if(mode == CORNER) {
			// CORNER splits each side into an upper goal with 3 hp and a lower one with 2, which
			// together make the team's 5.
			teams[0].goal.hp = teams[1].goal.hp = 3;
			
			teams[0].goal2 = (Instantiate(goalPres[mode]) as GameObject).GetComponent<Goal>();
			teams[1].goal2 = (Instantiate(goalPres[mode]) as GameObject).GetComponent<Goal>();
			
			teams[0].goal2.SetTeam(teams[0]);
			teams[1].goal2.SetTeam(teams[1]);
			
			teams[0].goal2.type = teams[1].goal2.type = mode;
			teams[0].goal2.hp = teams[1].goal2.hp = 2;
			
			teams[0].goal.transform.position = new Vector2(-22, 6.5f);
			teams[0].goal2.transform.position = new Vector2(-22,-10.1f);
			
			teams[1].goal.transform.position = new Vector2(22, 6.5f);
			teams[1].goal2.transform.position = new Vector2(22,-10.1f);
		} else if(mode == RING) {
			teams[0].goal.transform.position = new Vector2(-19.6f,Constant.ARENAMIDY);
			teams[1].goal.transform.position = new Vector2(19.6f,Constant.ARENAMIDY);
		}
	}
	//--------------------------------------
	private void InitChars () {
		// Both teams are built the same way apart from side: team 0 at negative x with its pointer
		// 0.8 to the left, team 1 mirrored. Sorting layers count up from 2 across both teams, so
		// no two characters share one.
		float spawnY;
		
		int layer = 2;
		foreach(Controller c in teams[0].players) {
			Character chara = (Instantiate(AssetManager.instance.charPre) as GameObject).GetComponent<Character>();
			teams[0].chars.Add(chara);
			chara.Init(c, teams[0]);
			
			// A lone player spawns at mid height. With two, the first in the list spawns 5 above
			// and the second 5 below; StartUltra places the rage face by the same rule.
			if(teams[0].players.Count == 1) {
				spawnY = Constant.ARENAMIDY;
			} else {
				spawnY = Constant.ARENAMIDY + (teams[0].players.IndexOf(c) == 0? 5 : -5);
			}
			
			chara.transform.position = new Vector2(-charSpawnX + chara.collWidth/2,spawnY);
			chara.SetLayerOrder(layer++);
			
			PlayerPointer ptr = (Instantiate(playerPointerPre)as GameObject).GetComponent<PlayerPointer>();
			ptr.transform.position = new Vector2(chara.transform.position.x - 0.8f, chara.transform.position.y + 5f);
			ptr.SetSprite(c.playerNumber);
			ptr.Begin();
			
			pointers.Add(ptr);
			
			SetRage(chara, startingRage, false);
			
			// Controller id -1 marks a bot, which gets a Bot driving this character; any other
			// controller adds to totalHuman.
			if(c.id == -1) {
				c.bot = new Bot(this, chara, c.botLevel);
				
			} else {
				totalHuman++;
			}
			
			if(c.charId == ArcadeEnemy.RADEN && !GameData.instance.isArcade && !isBotFight) {
					AchievementManager.instance.UnlockAchievement(AchievementManager.AchieveList.ACH_RADEN);
				}
		}
		
		foreach(Controller c in teams[1].players) {
			Character chara = (Instantiate(AssetManager.instance.charPre) as GameObject).GetComponent<Character>();
			teams[1].chars.Add(chara);
			chara.Init(c, teams[1]);
			
			if(teams[1].players.Count == 1) {
				spawnY = Constant.ARENAMIDY;
			} else {
				spawnY = Constant.ARENAMIDY + (teams[1].players.IndexOf(c) == 0? 5 : -5);
			}
			
			chara.transform.position = new Vector2(charSpawnX - chara.collWidth/2,spawnY);
			chara.SetLayerOrder(layer++);
			
			PlayerPointer ptr = (Instantiate(playerPointerPre)as GameObject).GetComponent<PlayerPointer>();
			ptr.transform.position = new Vector2(chara.transform.position.x + 0.8f, chara.transform.position.y + 5f);
			ptr.SetSprite(c.playerNumber);
			ptr.Begin();
			
			pointers.Add(ptr);
		

			SetRage(chara, startingRage, false);
			
			if(c.id == -1) {
				c.bot = new Bot(this, chara, c.botLevel);
			} else {
				totalHuman++;
			}
			
			if(c.charId == ArcadeEnemy.RADEN && !GameData.instance.isArcade && !isBotFight) {
					AchievementManager.instance.UnlockAchievement(AchievementManager.AchieveList.ACH_RADEN);
				}
		}
		
		// Arcade rage carried over from the minigame by NextWave goes to the player's first
		// character, then is cleared so it applies once.
		if(GameData.instance.isArcade && GameData.instance.arcadeRage != 0) {
			SetRage(teams[0].chars[0], GameData.instance.arcadeRage, false);
			GameData.instance.arcadeRage = 0;
		}
		
		// chars is filled after both teams, so its order interleaves them. The count check lets
		// teams[1] have no characters.
		chars.Add(teams[0].chars[0]);
		if(teams[1].chars.Count !=0){
			chars.Add(teams[1].chars[0]);
		}
		if(teams[0].chars.Count == 2) {
			chars.Add(teams[0].chars[1]);
		}
		if(teams[1].chars.Count == 2) {
			chars.Add(teams[1].chars[1]);
		}
	}
	//--------------------------------------
	private void InitUltra () {
		// Each character gets two BgUltra and four UltraLine objects, all stopped until StartUltra
		// moves the ones whose chara matches. In each pair, one keeps the prefab position and the
		// other goes to x = -48 * team id, which is -48 for team 0 and 48 for team 1. The lines
		// come in types 1 and 2.
		foreach(Character c in chars) {
			BgUltra bgUltraChara = (Instantiate(bgUltraPre) as GameObject).GetComponent<BgUltra>();
			bgUltras.Add(bgUltraChara);
			bgUltraChara.SetChara(c);
			bgUltraChara.Stop();
			
			BgUltra bgUltraSide = (Instantiate(bgUltraPre) as GameObject).GetComponent<BgUltra>();
			bgUltras.Add(bgUltraSide);
			bgUltraSide.SetChara(c);
			bgUltraSide.transform.position = new Vector2(-48 * c.team.id, 0);
			bgUltraSide.Stop();
			
			UltraLine uLine = (Instantiate(ultraLinePre) as GameObject).GetComponent<UltraLine>();
			ultraLines.Add(uLine);
			uLine.Init(c, 1);
			uLine.Stop();
			
			uLine = (Instantiate(ultraLinePre) as GameObject).GetComponent<UltraLine>();
			ultraLines.Add(uLine);
			uLine.Init(c, 1);
			uLine.transform.position = new Vector2(-48 * c.team.id, 0);
			uLine.Stop();
			
			uLine = (Instantiate(ultraLinePre) as GameObject).GetComponent<UltraLine>();
			ultraLines.Add(uLine);
			uLine.Init(c, 2);
			uLine.Stop();
			
			uLine = (Instantiate(ultraLinePre) as GameObject).GetComponent<UltraLine>();
			ultraLines.Add(uLine);
			uLine.Init(c, 2);
			uLine.transform.position = new Vector2(-48 * c.team.id, 0);
			uLine.Stop();
		}
	}
	//--------------------------------------
	private void InitMinions () {
		// Spawn positions depend on mode, and team 1's are mirrored by multiplying x or the angle
		// by team id. The round layouts rotate a point goalRadius above a centre near the goal,
		// around that centre.
		minions[0] = new List<Minion>();
		minions[1] = new List<Minion>();
		
		Minion minion;
		Vector2 spawnPos = Vector2.zero;
		float clsX = 20.4f;
		float clsY = 8.55f;
		float increY = 2.3f;
		float offsetX = -0.2f;
		
		// The default step is 180 / 9 = 20. CORNER overrides it with 30 and RING with 360 / 10 =
		// 36, so ten RING minions fill a full circle.
		float increAngle = 180f / (maxMinion - 1);
		
		Vector2 circlePoint = Vector2.zero;
		
		Vector2 circlePoint1 = Vector2.zero;
		Vector2 circlePoint2 = Vector2.zero;
		
		Vector2 circlePoint3 = Vector2.zero;
		Vector2 circlePoint4 = Vector2.zero;
		
		Vector2 circlePoint5 = Vector2.zero;
		Vector2 circlePoint6 = Vector2.zero;
		
		Vector2 circlePoint7 = Vector2.zero;
		Vector2 circlePoint8 = Vector2.zero;
		
		if(mode == CIRCLE) {
			goalRadius = 5.8f;
			
			circlePoint1 = teams[0].goal.transform.position + new Vector3(-0.8f, 0.4f, 0);
			circlePoint2 = teams[1].goal.transform.position + new Vector3(0.8f, 0.4f, 0);
			
			circlePoint3 = new Vector2(circlePoint1.x, circlePoint1.y + goalRadius);
			circlePoint4 = new Vector2(circlePoint2.x, circlePoint2.y + goalRadius);
		} else if(mode == CORNER) {
			goalRadius = 4.6f;
			increAngle = 30f;
			
			circlePoint1 = teams[0].goal.transform.position + new Vector3(-0.8f, 0, 0);
			circlePoint2 = teams[1].goal.transform.position + new Vector3(0.8f, 0, 0);
			
			circlePoint3 = new Vector2(circlePoint1.x, circlePoint1.y + goalRadius);
			circlePoint4 = new Vector2(circlePoint2.x, circlePoint2.y + goalRadius);
			
			circlePoint5 = teams[0].goal2.transform.position + new Vector3(-0.8f, 0, 0);
			circlePoint6 = teams[1].goal2.transform.position + new Vector3(0.8f, 0, 0);
			
			circlePoint7 = new Vector2(circlePoint5.x, circlePoint5.y + goalRadius);
			circlePoint8 = new Vector2(circlePoint6.x, circlePoint6.y + goalRadius);
		} else if(mode == RING) {
			goalRadius = 3.4f;
			increAngle = 360f / maxMinion;
			
			circlePoint1 = new Vector2(teams[0].goal.transform.position.x - 0.3f, teams[0].goal.transform.position.y + 0.2f);
			circlePoint2 = new Vector2(teams[1].goal.transform.position.x + 0.3f, teams[1].goal.transform.position.y + 0.2f);
			circlePoint3 = new Vector2(circlePoint1.x, circlePoint1.y + goalRadius);
			circlePoint4 = new Vector2(circlePoint2.x, circlePoint2.y + goalRadius);
		}
		
		foreach(Team team in teams) {
			if(team.id == 1 && mode == MINIGAME) { //only make minions for team one in minigame mode
				continue;
			}
			
			for(int i=0;i<maxMinion;i++) {
				if(mode == CLASSIC || mode == MINIGAME) {
					// CLASSIC and MINIGAME use a column at x = -20.4 * id, running from y 8.55
					// down in steps of 2.3 to 8.55 - 9 * 2.3 = -12.15.
					spawnPos = new Vector2(-clsX * team.id, clsY - i * increY);
				} else if(mode == CIRCLE || mode == RING) {
					circlePoint = Calc.RotatePoint(team.id == 1? circlePoint1 : circlePoint2, team.id == 1? circlePoint3 : circlePoint4, i * -increAngle * team.id); 
					spawnPos = circlePoint;
				} else if(mode == BUMPER) {
					// BUMPER forms a bracket around base x -20.6 on team 0's side. Minions 0 to 2
					// form a top row at y 3.95 with x -22.9, -20.6 and -18.3. Minions 3 to 6 form
					// a column at x -18.3 from y 1.65 down to -5.25. Minions 7 to 9 form a bottom
					// row at y -7.55 with x -18.3, -20.6 and -22.9.
					if(i < 3) {
						spawnPos = new Vector2((-clsX + offsetX + (i - 1) * increY)  * team.id, clsY - 2 * increY);
					} else if(i > 6) {
						spawnPos = new Vector2((-clsX + offsetX + (8 - i) * increY) * team.id, clsY - 7 * increY);
					} else {
						spawnPos = new Vector2((-clsX + offsetX + increY) * team.id, clsY - i * increY);
					}
				} else if(mode == CORNER) {
					// CORNER puts minions 0 to 4 around the upper goal at steps 2 to 6 (60 to 180)
					// and minions 5 to 9 around the lower goal at steps 0 to 4 (0 to 120).
					if(i < 5){
						circlePoint = Calc.RotatePoint(team.id == 1? circlePoint1 : circlePoint2, team.id == 1? circlePoint3 : circlePoint4, (i + 2)* -increAngle * team.id); 
						spawnPos = circlePoint;
					} else {
						circlePoint = Calc.RotatePoint(team.id == 1? circlePoint5 : circlePoint6, team.id == 1? circlePoint7 : circlePoint8, (i - 5)* -increAngle * team.id); 
						spawnPos = circlePoint;						
					}
				}
				
				Character selectedChar;
				
				// Each minion is tied to a character: the first one, or the second for odd indices
				// when the team has two. MINIGAME minions sit in team 1's list but are tied to
				// teams[0].chars[0].
				if(mode == MINIGAME) {
					selectedChar = teams[0].chars[0]; //always 1 player team to teams[0], no wirry.
				} else {
					selectedChar = team.chars[0];
				}
			
				if(team.chars.Count == 2 && i % 2 == 1) {
					selectedChar = team.chars[1];
				}
				
				minion = (Instantiate(minionPre, spawnPos, Quaternion.identity) as GameObject).GetComponent<Minion>();
				// Sorting order is the minion index, so later minions draw over earlier ones.
				minion.GetComponent<SpriteRenderer>().sortingOrder = i;
				minion.SetTeam(team);
				minion.SetChara(selectedChar);
				minions[team.idx].Add(minion);
				
				if(mode == RING) {
					// RING stores each minion's starting angle so UpdateRing can keep rotating it
					// from there.
					minion.ringAngle = i * -increAngle;
				}
				if(mode == MINIGAME) { //init all minion as deactive
					// MINIGAME minions start inactive, and NextWave brings them in through
					// DelayedRespawn.
					minion.gameObject.SetActive(false);
				}
			}
		}
	}
	//--------------------------------------
	private void InitAsteroids() {
		// Places maxAsteroid asteroids at uniform random points with x from -19 to 19 and y from
		// -13.5 + ARENAOFFSET to 13.5. Each is turned by a whole-number angle from 0 to 359.
		GameObject go;
		float x, y, angle;
		float maxX = 19f;
		float minX = -maxX;
		
		float maxY = 13.5f;
		float minY = -maxY + Constant.ARENAOFFSET;
		
		for(int i=0;i<maxAsteroid;i++) {
			x = Random.Range(minX, maxX);
			y = Random.Range(minY, maxY);
			angle = Random.Range(0,360);
			
			go = Instantiate(asteroidPre, new Vector2(x, y), Quaternion.identity) as GameObject;
			go.transform.Rotate(0, 0, angle);
			
			asteroids.Add(go.GetComponent<Asteroid>());
		}
	}
	//--------------------------------------
	private void NextWave() {
		// Closes the current wave and opens the next. Minions still active are hidden, and any of
		// them still alive mark the next miniScores slot with sprite 2. Inactive minions form the
		// pool for the next wave. Calls made once the index is past the end do nothing.
		minigameBlinking = false;

		if(minigameCurWave > minigameWave.Length) {
			return;
		}
		
		float spawnDelay = 0.6f;
		
		List<Minion> minionHolder = new List<Minion>();
		
		foreach(Minion m in minions[1]) {
			if(m.gameObject.activeSelf) {
				m.Hide();
				if(m.hp > 0) {
					canvas.miniScores[minigameCurMini].SetSprite(2);
					minigameCurMini++;
				}
			} else {
				minionHolder.Add(m);
			}
		}
		
		// After the last wave, the slots whose id is 1 are counted and scaled to 50, then floored:
		// 7 of 10 slots gives arcadeRage 35, which InitChars adds to the player in the next fight.
		// The minigame then ends as a win for team 0.
		if(minigameCurWave == minigameWave.Length) { //last wave
			int deadCount = 0;
			
			for(int i=0;i<canvas.miniScores.Count;i++) {
				if(canvas.miniScores[i].id == 1) {
					deadCount++;
				}
			}
			
    		GameData.instance.arcadeRage = Mathf.FloorToInt((float) deadCount / canvas.miniScores.Count * 50);
			EndGame(teams[0]);
			return;
		} else { //prepare for new round
			Minion minion;
			
			// Picks minigameWave[wave] distinct minions at random from the pool, each respawning
			// after spawnDelay. The entry must not exceed the pool size, or the pick indexes an
			// empty list.
			for(int i=0;i<minigameWave[minigameCurWave];i++) {
				minion = minionHolder[Random.Range(0, minionHolder.Count)];
				minion.DelayedRespawn(spawnDelay);
				minionHolder.Remove(minion);
			}
		}

		// The fast BGM starts when the wave index reaches two before the end, for example index 3
		// of 5 waves.
		if(minigameCurWave >= minigameWave.Length - 2 && !isFast) {
			isFast = true;
			SoundManager.instance.PlayBgm(GameplayBGM.instance.Fast, true);
		}

		minigameCurWave++;
		// The wave clock adds spawnDelay, the same delay passed to DelayedRespawn, so the wave
		// lasts minigameLifetime after the minions appear.
		gameTime = minigameLifetime + spawnDelay;
	}
	//--------------------------------------
	private void BlinkWave() {
		// Runs once per wave when 3 s remain; NextWave resets minigameBlinking. Only minions that
		// are showing and not at 0 hp blink.
		minigameBlinking = true;
		foreach(Minion m in minions[1]) {
			if(m.gameObject.activeSelf && m.hp != 0) {
				m.Blink();
			}
		}
	}
	//--------------------------------------
	private void UpdateRing() {
		// Runs every active frame in RING. Each goal not ringStopped eases its y toward its
		// character, or toward the midpoint of two, and its minion ring is rebuilt around the
		// goal's new position.
		for(int i=0;i<teams.Length;i++) {
			if(teams[i].goal.ringStopped) {
				continue;
			}
			
			float goalY = Vector2.Lerp(teams[i].goal.transform.position, teams[i].chars[0].transform.position, Time.deltaTime * 2f).y;
			
			if(teams[i].chars.Count==2) {
				// With two characters the easing rate is Time.deltaTime * (6 - hp): 1x at 5 hp and
				// 5x at 1 hp, so a damaged goal follows faster. With one character the rate is a
				// fixed 2x.
				goalY = Vector2.Lerp(teams[i].goal.transform.position, Vector2.Lerp(teams[i].chars[0].transform.position, teams[i].chars[1].transform.position, 0.5f), Time.deltaTime * (6 - teams[i].goal.hp)).y;
			}
			
			teams[i].goal.transform.position = new Vector2(teams[i].goal.transform.position.x, goalY);
			
			Vector2 circlePoint1 = new Vector2(teams[i].goal.transform.position.x  - 0.3f * teams[i].id, teams[i].goal.transform.position.y + 0.2f);
			Vector2 circlePoint2 = new Vector2(circlePoint1.x, circlePoint1.y + goalRadius);
			
			for(int j=0;j<minions[0].Count;j++) {
				Minion minion = minions[i][j];
				// Every minion's angle drops by 1 per frame. Its position is recomputed on the
				// goal-relative circle, and initPosX is kept in step with the new x.
				minion.ringAngle -= 1;
				if (minion.ringAngle >= 360) {
					minion.ringAngle -= 360;
				}
				minion.transform.position = Calc.RotatePoint(circlePoint1, circlePoint2, minion.ringAngle * minion.team.id);
				minion.initPosX = minion.transform.position.x;
			}
		}
		
		
	}
	//--------------------------------------
	private void StartUltra(Character c) {
		// Character id 7 or 9, or RADEN copying one of them through radenUltra, triggers a
		// follow-up summon when ultra is pressed during a running ultra. A new ultra needs rage at
		// 50. Starting one drops rage to 0, so a second press during the ultra cannot restart it.
		if(c.id == 7 || c.radenUltra == 7) {
			if(c.isUltra) { //is finished
				c.SummonBookWall(true);
			}
		}
		
		if(c.id == 9 || c.radenUltra == 9) {
			if(c.isUltra) { //is finished
				c.SummonBlackHole(true);
			}
		}
		
		if(c.rage < 50) {
			return;
		}
		
		// The bar slot is the character's index in its team, which follows the players order
		// InitTeams used to assign bars.
		c.team.rageBars[c.team.chars.IndexOf(c)].SetMode(1);
		
		c.SetUltra(true);
		SetRage(c, 0);
		
		// Update counts ultraCounter down and calls StopUltra at zero.
		c.ultraCounter = c.ultraDuration;
		
		foreach(BgUltra bu in bgUltras) {
			if(bu.chara == c) {
				bu.Move(c.ultraDuration);
				bu.sr.sortingOrder = bgUltraOrder;
				
				bgUltraOrder -=1;
			}
		}
		
		foreach(UltraLine ul in ultraLines) {
			if(ul.chara == c) {
				ul.Move(c.ultraDuration);
			}
		}

		float spawnY;
		if(c.team.players.Count == 1) {
			spawnY = Constant.ARENAMIDY;
		} else {
			spawnY = Constant.ARENAMIDY + (c.team.players.IndexOf(c.player) == 0? 5 : -5);
		}

		GameObject go = Instantiate(rageFacePre)as GameObject;
		// Rage face sprites run two per character, one per side: id * 2 + team idx. The face
		// slides from x = -30 * team id to -10 * team id, flipped by team id, while fading out
		// over 1 s.
		go.GetComponent<RageFace>().SetSprite(c.id * 2 + c.team.idx);
		go.transform.position = new Vector2(-c.team.id * 30, spawnY);
		go.transform.localScale = new Vector3(c.team.id, 1, 1);
		
		
		iTween.MoveTo(go, iTween.Hash("x", c.team.id * -10, "time", 1.6f, "easetype", iTween.EaseType.easeOutExpo));
		iTween.MoveTo(go.GetComponent<RageFace>().frame, iTween.Hash("x", c.team.id * -10, "time", 1.42f, "delay", 0.18f));
		iTween.FadeTo(go, iTween.Hash("alpha", 0, "time", 1.0f, "easetype", iTween.EaseType.easeInQuad));
		
		TimeScale.instance.SetTimeScale(0.3f, 0.2f);
	}
	//--------------------------------------
	private void StopUltra (Character c) {
		// Resets the rage bar and stops this character's ultra visuals. TimesUp and EndGame call
		// it for every character whether or not an ultra is running. Ultras of character id 2 and
		// 8 also set ball states, which are cleared here only while the ball is still on that
		// team.
		c.team.rageBars[c.team.chars.IndexOf(c)].SetMode(0);
		c.team.rageBars[c.team.chars.IndexOf(c)].SetRage(0, false, 1f);
		
		c.SetUltra(false);
		c.ultraCounter = 0;
		
		foreach(BgUltra bu in bgUltras) {
			if(bu.chara == c) {
				bu.Stop();
			}
		}
		
		foreach(UltraLine ul in ultraLines) {
			if(ul.chara == c) {
				ul.Stop();
			}
		}
		
		if(c.id == 2 && ball.teamId == c.team.id && ball.isPowerBall) {
			ball.SetPowerBall (false);
		} else if(c.id == 8 && ball.teamId == c.team.id && ball.isInvisiBall) {
			ball.SetInvisiBall(false, 0.02f);
		}
	}
	//--------------------------------------
	
	//--------------------------------------
	public void MinionDies(Minion minion) {
		// Handles a killed minion. The opposing team receives rage and the ResurrectMinion check.
		// In MINIGAME the kill is only scored and may end the wave early.
		Team otherTeam = teams[minion.team.idx == 0? 1 : 0]; //opposite team
		
		if(mode == CLASSIC && classicMinionRespawn) {
			// Respawn minionRespawnDelay seconds later: Invoke, since a tween would not run on the
			// minion once Hide deactivates it.
			minion.DelayedRespawn(minionRespawnDelay);
		}
		
		if(mode == CIRCLE && circleMinionRespawn) {
			minion.DelayedRespawn(minionRespawnDelay);
		}
		
		if(mode == MINIGAME) {
			// Marks the next score slot with sprite 1, the one NextWave counts at the end.
			canvas.miniScores[minigameCurMini].SetSprite(1);
			minigameCurMini++;
			
			bool waveDead = true;
			
			foreach(Minion m in minions[1]) {
				if(m.gameObject.activeSelf && m.hp > 0) {
					waveDead = false;
					break;
				}
			}
			
			// When no active minion has hp left, the wave ends at once. gameTime is parked at 9999
			// first because NextWave does not reset it after the last wave.
			if(waveDead) {
				gameTime = 9999;
				NextWave();
			}
			
			return;
		}
		
		// A dying minion gives its own character rage scaled by team size: 10 per character, or 20
		// for RADEN (character id 10) in arcade. That makes 20 in a 2v2. No rage is added at 50
		// or during an ultra.
		if(minion.chara.rage != 50 && !minion.chara.isUltra) {
			
			if(minion.chara.id == ArcadeEnemy.RADEN && GameData.instance.isArcade)
				SetRage(minion.chara, minion.chara.rage + 20 * minion.team.chars.Count);
			else
				SetRage(minion.chara, minion.chara.rage + 10 * minion.team.chars.Count);
		}

		// Every character on the other team gets 5, or 10 for RADEN in arcade.
		foreach(Character c in otherTeam.chars) {
			if(c.rage != 50 && !c.isUltra) {
				if(c.id == ArcadeEnemy.RADEN && GameData.instance.isArcade)
					SetRage(c, c.rage + 10);
				else
					SetRage(c, c.rage + 5);
			}
		}
		
		ResurrectMinion(otherTeam, minion);
	}
	//--------------------------------------
	private void ResurrectMinion (Team _team, Minion deadMinion = null) {
	
		// Revives one random dead minion of _team when one of its characters with id 1, or RADEN
		// copying it, is in ultra and was the ball's last hitter. With a dead minion given, the
		// snatch effect starts on it; otherwise it starts at the ball. A particle then flies to
		// the revived minion over 1 s, and DelayedEnd runs on the particle when it arrives.
		// MinionDies passes the killer's side; AddHp passes the side opposite the damaged team.
		foreach(Character c in _team.chars) {
			List<Minion> deadMinions = new List<Minion>();

			if(c.id == 1 || c.radenUltra == 1) {
				if(ball.lastHitter == c && c.isUltra) {
					foreach(Minion m in minions[_team.idx]) {
						if(m.hp == 0) {
							deadMinions.Add(m);
						}

					}
					
					if(deadMinions.Count != 0) {
						Minion minion = deadMinions[Random.Range(0, deadMinions.Count)];
						minion.DelayedRespawn(1);
						
						Vector2 origin;
						
						if(deadMinion != null) {
							SoundManager.instance.PlaySfx(c.sfxUltra[12]);
							Vfx vfx = VfxManager.instance.GetVfx(VfxManager.SNATCH1 + _team.idx);
							vfx.transform.localScale = new Vector2(deadMinion.team.id, 1);
							vfx.transform.position = deadMinion.transform.position;
							vfx.Begin();
							origin = deadMinion.transform.position;
						} else {
							origin = ball.transform.position;
						}
						
						Vfx vfx2 = VfxManager.instance.GetVfx(VfxManager.SNATCHPART);
						vfx2.transform.position = origin;
						vfx2.Begin();
						
						iTween.MoveTo(vfx2.gameObject, iTween.Hash("position", minion.transform.position, "time", 1, "easetype", iTween.EaseType.easeInExpo, "oncomplete", "DelayedEnd"));
						
					}
				}
			}
		}
	}
	//--------------------------------------
	private void SetRage(Character c, int _rage, bool isAnimated = true) {
		// When rage drops from 50 to 0 at ultra start, the bar is first forced to full width so
		// its drain starts from full. The bar is then set from c.rage after Character.SetRage
		// rather than from _rage.
		if(c.rage == 50 && _rage == 0) {
			c.team.rageBars[c.team.chars.IndexOf(c)].SetWidth(c.team.rageBars[c.team.chars.IndexOf(c)].maxWidth);
		}
		
		c.SetRage(_rage);
		c.team.rageBars[c.team.chars.IndexOf(c)].SetRage(c.rage, isAnimated, c.ultraDuration);
		
		// Label and button are per team idx and are set from this character's rage on each call.
		canvas.rageLabels[c.team.idx].enabled = c.rage == 50;
		canvas.rageBtns[c.team.idx].gameObject.SetActive(c.rage == 50);
		canvas.rageBtns[c.team.idx].UpdateAnim();
	}
	//--------------------------------------
	
	//--------------------------------------
	public void SetHp (Team _team, int _hp) {
		// Ignored once the round is over. hp is clamped to 0..99, and each hp icon shows if its
		// index is below hp, so hp 3 shows icons 0 to 2. At 2 or less the fast BGM starts. At 0
		// the round ends: characters die, rekt faces show, and a zero-length iTween with a 0.1 s
		// delay calls DestroyGoal with this team.
		if(isGameOver) {
			return;
		}
		
		int idx = _team.id == 1? 0 : 1; //to get Avatar[index]
		_team.hp = Mathf.Clamp(_hp, 0, 99);
		
		for(int i=0;i<canvas.hpBars[idx].Length;i++) {
			canvas.hpBars[idx][i].Show((i < teams[idx].hp));
		}

		if(_team.hp <= 2 && !isFast) {
			isFast = true;
			SoundManager.instance.PlayBgm(GameplayBGM.instance.Fast, false);
		}
		
		if(_team.hp == 0) {
			if(isGameOver) {
				return;
			}
			
			isGameOver = true;
			
			foreach(Character c in _team.chars) {
				c.Die();
			}
			
			ShowRektFace(_team);
			
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 0, "delay", 0.1f, "oncomplete", "DestroyGoal", "oncompleteparams", _team));  
		}
	}
	//--------------------------------------
	public void AddHp (Team _team, int _hp) {
		// Ignored while the game is not active. A negative change to a team already at 0 is
		// dropped. Any other negative change first gives the opposing team's resurrect ultra a
		// chance, then the hp is applied through SetHp.
		if(!isActive) { //game stop
			return;
		}
		
		if(_hp < 0) {
			if(_team.hp == 0) {
				return;
			}			
			
			ResurrectMinion(teams[_team.idx == 0? 1 : 0]);
		}
		
		SetHp(_team, _team.hp + _hp);
	}
	//--------------------------------------
	private void SetScore(Team _team, int _score) {

		// Stores the score in every mode but only updates icons outside MINIGAME. Icons below the
		// score whose vfx is not active get the team's sprite, idx + 1.
		scores[_team.idx] = _score;
		
		if(mode == MINIGAME) {
			return;
		}

		for(int i=0;i<canvas.iconWins[_team.idx].Length;i++) {
			if(i < scores[_team.idx] && !canvas.iconWins[_team.idx][i].vfx.activeInHierarchy) {
				canvas.iconWins[_team.idx][i].SetSprite(_team.idx + 1);
			}
		}
	}
	/// <summary>
	/// isGameOver makes this run once per round and skips it when SetHp has already ended the
	/// round. After the time-up sfx and graphic, TimeUpWinner decides the result 1 s later.
	/// </summary>
	private void TimesUp () {
		if(isGameOver) {
			return;
		}
		isGameOver = true;
		
		SoundManager.instance.PlaySfx(sfxRound [TIMEUP]);
		
		isActive = false;
		foreach(Character c in chars) {
			StopUltra(c);
		}
		ball.SetTeamId(0);
		ball.Hide();
		PlayFancyTime();
		Invoke("TimeUpWinner", 1);
	}

	private void TimeUpWinner() {
		Team losingTeam = null;

		// losingTeam is the team with fewer hp. Its characters and goal die, and DestroyGoal then
		// gives the round to the other team. Equal hp leaves it null and the round is a draw.
		if(teams[0].hp > teams[1].hp) {
			losingTeam = teams[1];
		} else if(teams[1].hp > teams[0].hp) {
			losingTeam = teams[0];
		}

		if(losingTeam != null) {
			foreach(Character c in losingTeam.chars) {
				c.Die();
			}
			losingTeam.goal.Die();
			
			if(mode == CORNER) {
				losingTeam.goal2.Die();
			}
			
			ShowRektFace(losingTeam);
			
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 0, "delay", 0.1f, "oncomplete", "DestroyGoal", "oncompleteparams", losingTeam));  
		} else {
			// On a draw every character and goal dies and both goals shatter, then EndGame(null)
			// gives both teams a point.
			foreach(Character c in chars) {
				c.Die();
			}
			foreach(Team t in teams) {
				t.goal.Die();
				if(mode == CORNER) {
					t.goal2.Die();
				}
				
				ShowRektFace(t);
				t.goal.Shatter();
			}

			TimeScale.instance.SetTimeScale(0.1f, 0.2f);
			EndGame(null); //Draw
		}
	}


	//--------------------------------------
	private void DestroyGoal(Team _team) {
		// Called by the iTween timer from SetHp or TimeUpWinner with the losing team. In RING the
		// loser's surviving minions lose their colliders and fade out. Shattering is skipped in
		// CHEATMODE. The opposite team is passed to EndGame as the winner.
		if(mode == RING) {
			foreach(Minion m in minions[_team.idx]) {
				if(m.hp != 0) {
					m.coll.enabled = false;
					iTween.Stop(m.gameObject, "color");
					iTween.FadeTo(m.gameObject, 0, 0.1f);
				}
			}
		}
		
		if(!Constant.CHEATMODE) {
			if(mode == CORNER) {
				lastGoalDestroyed[_team.idx].Shatter();
			}else {
				_team.goal.Shatter();
			}
		
		}
		TimeScale.instance.SetTimeScale(0.1f, 0.2f);
		EndGame(teams[_team.idx == 0? 1 : 0]); //opposite team seta
		
	}
	
	/// <summary>
	/// Ends the round with a winner, or with null for a draw, and decides whether the match goes
	/// on. curRound is advanced for the next load. A winner gains a point and a strike graphic
	/// through an Invoke of PlayFancyStrike1 or PlayFancyStrike2, whose name is built from the team
	/// idx.
	/// </summary>
	private void EndGame(Team winningTeam) {
		Controller.StopVibrationAll();
		
		//Play victory music
		SoundManager.instance.FadeOutBgm(4f);
		
		isActive = false;
		GameData.instance.curRound++;
		
		foreach(Character c in chars) {
			StopUltra(c);
		}
		ball.SetTeamId(0);
		ball.Hide();
		
		float delay = 2.8f;
		bool tie = false;
		
		if(winningTeam != null) {
			foreach(Character c in winningTeam.chars) {
				c.Stop();
			}
			
			ScreenTransititon.instance.ResetTimer();
			SetScore(winningTeam, scores[winningTeam.idx] + 1);
			SoundManager.instance.PlayDelayedSfx(sfxRound [STRIKE], 0.8f);
			Invoke("PlayFancyStrike" + (winningTeam.idx + 1), 0.8f);
		} else {
			// A draw gives both teams a point. With maxScore 2, 1-1 becomes 2-2, a tie. 1-0
			// becomes 2-1, a match win for team 0. 0-0 becomes 1-1, and play goes on with the
			// double-strike sound and the strike graphic.
			SetScore(teams[0], scores[0] + 1);
			SetScore(teams[1], scores[1] + 1);
			
			if(scores[0] == maxScore && scores[1] != maxScore) {
				winningTeam = teams[0];
			} else if(scores[1] == maxScore && scores[0] != maxScore) {
				winningTeam = teams[1];
			} else if(scores[0] == maxScore && scores[1] == maxScore) {
				tie = true;
				winningTeam = teams[0]; //just for showing score avatar
			} 
			
			if(winningTeam == null) {
				SoundManager.instance.PlayDelayedSfx(sfxRound [DOUBLESTRIKE], 0.8f);
				ShowFancyText(5, 0.8f);
				Invoke("PlayFancyStrike1", 0.8f);
			}
		}
		
		// The match is over once the winner reaches maxScore. Scores are cleared now so the next
		// match starts from zero.
		if(winningTeam != null && scores[winningTeam.idx] == maxScore) {
			ScreenTransititon.instance.ResetTimer();
			
			scores[0] = 0;
			scores[1] = 0;
			
			// On a tie, arcade shows the enemy's mugshot and story as a loss, and bot fights and
			// expo builds close to a scene after 4 s. Otherwise the end menu opens after 3.4 s.
			if(tie) {
				SoundManager.instance.PlayDelayedSfx(SoundManager.instance.sfxVoice[0], 1.8f);
				Invoke("PlayFancyTie", 1.8f);
				if(GameData.instance.isArcade) {
					//--mugshot of player1-character
					mugShot.gameObject.SetActive (true);
					mugShot.SetSprite(teams[1].chars[0].id * 2 + teams[1].idx, false);
					mugShot.transform.position = new Vector2(40 * teams[1].id, 0);
					mugShot.transform.localScale = new Vector2(teams[1].id, 1);
					iTween.MoveTo(mugShot.gameObject, iTween.Hash("x", -14 * teams[1].id, "time", 0.4f, "delay", 2.8f, "easetype", iTween.EaseType.easeOutQuad));	
					//--
					//--story
					canvas.arcadeWin = false;
					canvas.ShowWinStory(teams[1].chars[0].id, 3f);
					//--
				} else if(isBotFight) {
					if(Constant.EXPOMODE || Constant.DEMOMODE) {
						Close("Title", 4, true); //Demo style
					} else {
						Close("Opening", 4, true);
					}
				} else if(Constant.EXPOMODE) {
					Close("Thanks", 4, true);
				} else {
					Invoke("ShowEndMenu", 3.4f);
					if(Background.instance.id == 5 && !isBotFight && !GameData.instance.isArcade) {
						AchievementManager.instance.NeptuneIncrement();
					}
				}
			} else {
				SoundManager.instance.PlayDelayedSfx(sfxRound [WINNER1 + winningTeam.idx], 2.8f);
				
				// An arcade loss shows a single text; every other win shows WINNER2 and the team's
				// strike type. Each fades after 5 s.
				if(GameData.instance.isArcade && winningTeam == teams[1]) {
					FancyText winnerText2 = ShowFancyText(9, 2.8f);
					iTween.FadeTo(winnerText2.gameObject, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 5.0f));
				} else {
					FancyText winnerText1 = ShowFancyText(WINNER2, 2.8f);
					FancyText winnerText2 = ShowFancyText(STRIKE + winningTeam.idx, 2.8f);
					
					iTween.FadeTo(winnerText1.gameObject, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 5.0f));
					iTween.FadeTo(winnerText2.gameObject, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 5.0f));
				}
				
				//--mugshot of player1-character
				mugShot.gameObject.SetActive (true);
				mugShot.SetSprite(winningTeam.chars[0].id * 2 + winningTeam.idx, false);
				mugShot.transform.position = new Vector2(40 * winningTeam.id, 0);
				mugShot.transform.localScale = new Vector2(winningTeam.id, 1);
				iTween.MoveTo(mugShot.gameObject, iTween.Hash("x", -14 * winningTeam.id, "time", 0.4f, "delay", 2.8f, "easetype", iTween.EaseType.easeOutQuad));	
				//--
				//--mugshot of player2-character came out due to dualteam
				if (winningTeam.chars.Count > 1) {
					// A two-character winner also gets a second mugshot that lands further in, at
					// -20 * team id, 0.2 s later.
					mugShot2.gameObject.SetActive(true);
					mugShot2.SetSprite(winningTeam.chars[1].id * 2 + winningTeam.idx, false);
					mugShot2.transform.position = new Vector2(40 * winningTeam.id, 0);
					mugShot2.transform.localScale = new Vector2(winningTeam.id, 1);
					iTween.MoveTo(mugShot2.gameObject, iTween.Hash("x", -20 * winningTeam.id, "time", 0.4f, "delay", 3f, "easetype", iTween.EaseType.easeOutQuad));								
				}
				//--
				
				if(GameData.instance.isArcade) {
					if(winningTeam == teams[0]) {
						// An arcade win advances the stage. A MINIGAME win reaches the ArcadeEnemy
						// scene through CloseMinigame after 5.8 s.
						GameData.instance.arcadeCurStage++;
						
						canvas.arcadeWin = true;
						
						if(mode != MINIGAME) {
							// Beating RADEN (character id 10) ends the arcade story. The
							// stage is set to -1, and the win is recorded for the player's
							// character and saved.
							if(teams[1].chars[0].id == ArcadeEnemy.RADEN) {
								AchievementManager.instance.StoryIncrement();
								GameData.instance.arcadeCurStage = -1;
								SaveData.instance.data.charWin[teams[0].chars[0].id] = true;
								GalleryData.instance.checkUnlock();
								SaveData.instance.Save();
							}
							
							canvas.ShowWinStory(teams[0].chars[0].id, 5);
						} else {
							Invoke("CloseMinigame", 5.8f);
						}			
					} else {
						canvas.arcadeWin = false;
						canvas.ShowWinStory(teams[1].chars[0].id, 5);
					}
				} else if(isBotFight) {
					if(Constant.EXPOMODE || Constant.DEMOMODE) {
						Close("Title", 6, true); //Demo style
					} else {
						Close("Opening", 6, true);
					}
				} else if(Constant.EXPOMODE) {
					Close("Thanks", 5.4f, true);
				} else {
					canvas.ShowWinStory(winningTeam.chars[0].id, 5);
					AchievementManager.instance.VSIncrement();
					if(Background.instance.id == 5 && !isBotFight && !GameData.instance.isArcade) {
						AchievementManager.instance.NeptuneIncrement();
					}
				}
			}
		} else { //Continue : Restart game
			// Next round: the scene reloads after 2.8 s and bots are kept. A bot fight sets the
			// mode back to BOTFIGHT, so SetMode rolls a new mode and new characters on the next
			// load.
			if(isBotFight) {
				GameData.instance.gameMode = BOTFIGHT;
			}
			
			Close("Gameplay", delay, false);
		}
	}
	
	/// <summary>
	/// Both strike methods are called by name from EndGame; the graphic fades after 0.6 s.
	/// </summary>
	private void PlayFancyStrike1 () {
		GameObject go = Instantiate(fancyStrikePre[0], new Vector2(0,Constant.ARENAMIDY), Quaternion.identity) as GameObject;
		iTween.FadeTo(go, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 0.6f));
	}
	private void PlayFancyStrike2 () {
		GameObject go = Instantiate(fancyStrikePre[1], new Vector2(0,Constant.ARENAMIDY), Quaternion.identity) as GameObject;
		iTween.FadeTo(go, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 0.6f));
	}
	
	//--------------------------------------
	public void Pause () {
		// Pauses every running iTween except those on objects tagged Minion, then freezes time
		// with timeScale 0. A zero-distance MoveBy that ignores time scale acts as a 0.4 s
		// real-time timer calling SetPauseReady, and that is what lets Escape resume.
		foreach(Hashtable h in iTween.tweens) {
			GameObject go = h["target"] as GameObject;
			
			if(go != null && !go.CompareTag("Minion")) {
				iTween.Pause(go, false);
			}
		}
		
		Controller.StopVibrationAll();
		TimeScale.instance.gamePaused = true;
		Background.instance.gamePaused = true;
		
		isPauseReady = false;
		iTween.MoveBy(gameObject, iTween.Hash("x", 0, "time", 0.4f, "ignoretimescale", true, "oncomplete", "SetPauseReady"));
		
		Time.timeScale = 0;
		isActive = false;
		
		//Localization
		canvas.endMenus[0].font = TextData.instance.currentFont;
		canvas.endMenus[0].fontSize = textSize;
		// The first menu entry reads matchmenu[0] while paused. Resume sets it back to
		// matchmenu[1], the text Start gave it.
		canvas.endMenus[0].text = TextData.instance.data.matchmenu [0]; //this is not pretty actually, there should be a better code
		
		ShowEndMenu();
	}
	//--------------------------------------
	public void Resume() {
		
		// If controllers changed outside arcade, each human character is rebound to the connected
		// controller with its slot number. The new controller takes the character's team,
		// character and player number, and replaces the old one in the character, in
		// GameData.players and in the team.
		string debug = string.Empty;
		
		//Detect controllers if it changed
		if(GameData.instance.controllerUpdate && !GameData.instance.isArcade) { 
			GameData.instance.controllerUpdate = false;
			
			debug += "Con changed:\n";
			
			for(int i=0;i<chars.Count;i++) {
				if(chars[i].player.id != -1) {
					debug += "char #" + i + " isn't bot.\n";
					for(int j=0;j<GameData.instance.controllers.Count;j++) {
						if(chars[i].conSlotNumber == GameData.instance.controllers[j].slotNumber) {
							debug += "slot #" + chars[i].conSlotNumber;
							
							Character c = chars[i];
							Controller con = GameData.instance.controllers[j];
							
							int idx = teams[c.team.idx].chars.IndexOf(c);
							
							con.teamId = c.team.id;
							con.charId = c.id;
							con.playerNumber = c.player.playerNumber;
							
							c.player = con;
							
							GameData.instance.players[c.team.idx][idx] = con;
							teams[c.team.idx].players[idx] = con;

							debug += " - con.npadStyle = " + con.npadStyle + "\n";
						}
					}
				}
			}
		}
		print(debug);
		
		if(GameData.instance.controllerChange) {
			GameData.instance.controllerChange = false;
		}
		
		// Resumes the tweens Pause stopped; tweens on Minion-tagged objects were skipped both
		// times.
		foreach(Hashtable h in iTween.tweens) {
			GameObject go = h["target"] as GameObject;
			
			if(go != null && !go.CompareTag("Minion")) {
				iTween.Resume(go, false);
			}
		}
		
		TimeScale.instance.gamePaused = false;
		Background.instance.gamePaused = false;
		isPauseReady = false;
		// The same real-time timer as in Pause, here 0.2 s.
		iTween.MoveBy(gameObject, iTween.Hash("x", 0, "time", 0.2f, "ignoretimescale", true, "oncomplete", "SetPauseReady"));
		
		Time.timeScale = 1; //set this as frame rate fix
		// isActive comes back 0.04 s after timeScale returns to 1, so Update's active block and
		// FixedUpdate start again just after the menu closes.
		Invoke("SetActiveTrue", 0.04f);
		
		canvas.endMenus[0].text = TextData.instance.data.matchmenu [1];

		CloseEndMenu();
	}

	private void SetActiveTrue() {
		isActive = true;
	}
	//--------------------------------------
	public void ShowEndMenu() {
		// Opens the box by scaling y from 0 to 1 with ignoretimescale so it animates while paused.
		// Also called by Invoke at the end of a tied match.
		box.SetActive(true);
		box.transform.position = new Vector2(0, 0);
		box.transform.localScale = new Vector2(1f,0);
		iTween.ScaleTo(box, iTween.Hash("y", 1, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
		
		canvas.ShowEndMenu();
	}
	
	//--------------------------------------
	private void CloseEndMenu() {
		box.SetActive(false);
		
		canvas.CloseEndMenu();
	}
	//--------------------------------------
	private void SetPauseReady() {
		isPauseReady = true;
	}
	//--------------------------------------
	private void CloseMinigame() {
		Close("ArcadeEnemy");
	}
	//--------------------------------------
	public void Close(string scene, float delay = 0f, bool clearBots = true) {
		//Reset last round ball
		ball.SetTeamId(0);
		// Leaves for a scene through the transition after delay. Going to any scene other than
		// Gameplay resets the scores, the round and the BGM; reloading Gameplay keeps them for the
		// next round. clearBots removes the bot controllers from GameData.
		ball.Hide();
		
		SoundManager.instance.isBattle = false;
		
		if(scene != "Gameplay") {
			scores[0] = 0;
			scores[1] = 0;
			GameData.instance.curRound = 1;
			SoundManager.instance.FadeOutBgm(1);
		}
		
		if(clearBots) {
			GameData.instance.ClearBots();
		}
		
		isActive = false;

		TimeScale.instance.gamePaused = false;
		Background.instance.gamePaused = false;
		
		ScreenTransititon.instance.Close (scene, delay);
	}
	//--------------------------------------
	private void PlayFancyTime () {
		// The time-up graphic grows from 0.4 to full scale with a bounce over 0.5 s and fades out
		// from 0.4 s.
		GameObject go = Instantiate(fancyTimePre, new Vector2(0,Constant.ARENAMIDY), Quaternion.identity) as GameObject;
		go.transform.localScale = new Vector2(0.4f, 0.4f);
		iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
		iTween.FadeTo(go, iTween.Hash("alpha", 0, "time", 0.8f, "delay", 0.4f));
	}
	//--------------------------------------
	private void PlayFancyTie () {		
		GameObject go = Instantiate(fancyTiePre, new Vector2(0,Constant.ARENAMIDY), Quaternion.identity) as GameObject;
		// Starts invisible at zero scale, snaps to full scale, fades in over 0.36 s and fades out
		// again after 1 s.
		go.transform.localScale = new Vector2(0, 0);
		iTween.FadeTo(go, 0, 0.01f);
		iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.01f));
		iTween.FadeTo(go, iTween.Hash("alpha", 1, "time", 0.36f, "delay", 0.02f));
		iTween.FadeTo(go, iTween.Hash("alpha", 0, "time", 1, "delay", 1f));
	}
	//--------------------------------------
	private FancyText ShowFancyText(int type, float delay = 0, FancyText.Callback callback = null) {
		// Spawns fancy text at mid arena; callers use the returned object to fade it later.
		FancyText fancyText = (Instantiate(fancyTextPre, new Vector2(0,Constant.ARENAMIDY), Quaternion.identity) as GameObject).GetComponent<FancyText>();
		fancyText.SetType(type);
		fancyText.Begin(delay, callback);
		
		return fancyText;
	}
	//--------------------------------------
	public void ShowRektFace(Team _team) {
		// Shows one face per player, entering from x = -40 * team id and aligned to the bottom by
		// its sprite extents. The first stops at 10 * team id and the second at 2 * team id, 0.1 s
		// later and one sorting order higher.
		for(int i=0;i<_team.players.Count;i++) {
			RektFace rektFace = (Instantiate(rektFacePre)as GameObject).GetComponent<RektFace>();
			rektFace.SetSprite(_team.chars[i].id);
			
			SpriteRenderer sr = rektFace.GetComponent<SpriteRenderer>();
			sr.sortingOrder += i;
			
			rektFace.transform.localScale = new Vector3(_team.id, 1, 1);
			rektFace.transform.position = new Vector2(-_team.id * 40, rektFace.GetComponent<SpriteRenderer>().bounds.extents.y - 13.5f);

			iTween.MoveTo(rektFace.gameObject, iTween.Hash("x", _team.id * (10 - i * 8), "time", 1, "delay", 0.1f * i, "easetype", iTween.EaseType.easeOutQuart));
			iTween.FadeTo(rektFace.gameObject, iTween.Hash("alpha", 0, "time", 0.8f, "delay", (0.18f + 0.1f * i), "easetype", iTween.EaseType.easeOutQuart));
		}
	}
	//--------------------------------------
	private void PlaySfxRound() {
		// Clip index 4 for the deciding round, otherwise curRound - 1, so round 2 plays entry 1.
		SoundManager.instance.PlaySfx(sfxRound [scores[0] + scores[1] + 1 == maxRound? 4 : curRound - 1]);
	}
	
	//--------------------------------------
	private void SetMode(int _mode) {
		// BUMPER adds two bumpers in the middle at y -7.9 and 4.1. BOTFIGHT turns the match into a
		// random 1v1 between two level-5 bots, first to 2. It then calls itself with the rolled
		// mode, which is never negative, so the recursion goes one level deep.
		mode = _mode;

		if(mode == BUMPER) {
			bumpers[0] = Instantiate(bumperPre, new Vector2(0,-7.9f), Quaternion.identity) as GameObject;
			bumpers[1] = Instantiate(bumperPre, new Vector2(0,4.1f), Quaternion.identity) as GameObject;
		} else if(mode == BOTFIGHT) {
			print("setting up bot fight in gameplay.cs");
			isBotFight = true;
			canvas.ShowTextPress();
			
			GameData.instance.versusType = GameData.ONEVONE; //1on1
			GameData.instance.maxScore = 2;
			
			GameData.instance.gameMode = Random.Range(0, GameData.instance.allModeIds.Count); //Random
			
			GameData.instance.players[0] = new List<Controller>();
			GameData.instance.players[0].Add(GameData.instance.CreateBotController());
			GameData.instance.players[0][0].teamId = 1;
			GameData.instance.players[0][0].botLevel = 5;
			// Character ids are random indices below allCharIds.Count, so both sides may roll the
			// same one.
			GameData.instance.players[0][0].charId = Random.Range(0, GameData.instance.allCharIds.Count);
			
			GameData.instance.players[1] = new List<Controller>();
			GameData.instance.players[1].Add(GameData.instance.CreateBotController());
			GameData.instance.players[1][0].teamId = -1;
			GameData.instance.players[1][0].botLevel = 5;
			GameData.instance.players[1][0].charId = Random.Range(0, GameData.instance.allCharIds.Count);
			
			SetMode(GameData.instance.gameMode);
		}
		
		if(isBotFight) {
			// In a bot fight the background id is set to the mode id.
			Background.instance.SetId(GameData.instance.gameMode);
		}
	}
	
	//--------------------------------------
	private void EndBotFight() {
		// Stops play, clears the scores and round, and returns to Title after 0.2 s.
		SoundManager.instance.FadeOutBgm(1.0f);
		isActive = false;
		isGameOver = true;
		scores[0] = 0;
		scores[1] = 0;
		
		GameData.instance.curRound = 1;
		
		Close("Title", 0.2f);
	} 
	
	/// <summary>
	/// Steam overlay callback, kept in a field for the life of this object.
	/// </summary>
	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
	
	/// <summary>
	/// The overlay callback is registered only when Steam is initialized.
	/// </summary>
	void OnEnable() {
		if (SteamManager.Initialized) {
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}
	}
	
	void OnGameOverlayActivated(GameOverlayActivated_t pCallback) {
		// Opening the overlay and closing it both call Pause.
		if (pCallback.m_bActive != 0) {
			Debug.Log("Steam Overlay has been activated");
			Pause();
		} else {
			Debug.Log("Steam Overlay has been closed");
			Pause ();
		}
	}
}
