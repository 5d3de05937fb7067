using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The gameplay HUD: rage bars, hp, round wins, the bonus stage score, the timer, the pause / end
/// menu, and what follows a decided match (ShowWinStory).
/// </summary>
public class GameCanvas : MonoBehaviour {
	// 4: team 0 uses 0-1, team 1 uses 2-3 (Gameplay.InitTeams).
	public RageBar[] rageBars;

	// 5 each, one per hp point (teams start with 5). hpBars is built from them, [team idx][i].
	public HpIcon[] hpIcons1;
	public HpIcon[] hpIcons2;
	public HpIcon[][] hpBars;

	// Each at least the largest maxScore. iconWins is built by InitIconWins, [team idx][i].
	public IconWin[] iconWins1;
	public IconWin[] iconWins2;
	public IconWin[][] iconWins;

	// 4, as rageBars.
	public SpriteRenderer[] avatars;
	// 22: character id * 2 + team idx.
	public Sprite[] avatarSprites;

	// Bonus stage: one slot per minion of all waves, laid out in a row under miniScoreParent.
	public GameObject miniScorePre;
	public Transform miniScoreParent;
	public float miniScoreSpace = 1.2f;
	public List<MiniScore> miniScores = new List<MiniScore>();

	// 2 each, one per team.
	public SpriteRenderer[] rageLabels;
	public RageBtn[] rageBtns;

	public Text textTimer;
	public Text textBonusStage;
	public Text textHitMinion;

	// 3: the same Texts as Gameplay's rematch, returnstagechar and returnMenu. [0] is resume
	// while paused and rematch after a match.
	public Text[] endMenus;
	public Color idleColor = Color.white;
	public Color hoverColor = Color.yellow;

	// The attract mode "press" label.
	public LabelPress textPress;

	public bool arcadeWin;

	// The scene's Gameplay.
	public Gameplay game;

	private bool isMenuActive;
	private bool isPauseMenu;
	private int currentMenu;
	private float slideCounter;

	void Awake() {
		hpBars = new HpIcon[][] { hpIcons1, hpIcons2 };

		// Each is shown by the Init call that uses it.
		foreach(RageBar bar in rageBars) {
			bar.gameObject.SetActive(false);
		}
		foreach(SpriteRenderer avatar in avatars) {
			avatar.gameObject.SetActive(false);
		}
		foreach(IconWin icon in iconWins1) {
			icon.gameObject.SetActive(false);
		}
		foreach(IconWin icon in iconWins2) {
			icon.gameObject.SetActive(false);
		}
		foreach(Text menu in endMenus) {
			menu.gameObject.SetActive(false);
		}
		textPress.gameObject.SetActive(false);
	}

	public void InitAvatars() {
		for(int t = 0; t < game.teams.Length; t++) {
			for(int i = 0; i < game.teams[t].chars.Count; i++) {
				SpriteRenderer avatar = avatars[t * 2 + i];
				avatar.gameObject.SetActive(true);
				avatar.sprite = avatarSprites[game.teams[t].chars[i].id * 2 + t];
			}
		}
	}

	public void InitIconWins(int maxScore) {
		IconWin[][] slots = { iconWins1, iconWins2 };
		iconWins = new IconWin[2][];

		for(int t = 0; t < 2; t++) {
			iconWins[t] = new IconWin[maxScore];
			for(int i = 0; i < maxScore; i++) {
				iconWins[t][i] = slots[t][i];
				iconWins[t][i].gameObject.SetActive(true);
				iconWins[t][i].SetSprite(0);
			}
		}
	}

	/// <summary>
	/// The bonus stage has no hp; its score is one slot per minion of all waves.
	/// </summary>
	public void InitMiniGame() {
		foreach(HpIcon[] bar in hpBars) {
			foreach(HpIcon icon in bar) {
				icon.Show(false);
			}
		}

		int total = 0;
		foreach(int count in GameData.instance.data.gameplay.minigameWave) {
			total += count;
		}

		for(int i = 0; i < total; i++) {
			MiniScore score = Instantiate(miniScorePre, miniScoreParent).GetComponent<MiniScore>();
			score.transform.localPosition = new Vector2((i - (total - 1) / 2f) * miniScoreSpace, 0);
			score.SetSprite(0);
			miniScores.Add(score);
		}
	}

	public void ShowTextPress() {
		textPress.gameObject.SetActive(true);
	}

	//--------------------------------------------------
	// Pause menu (while paused): resume, back to stage select (char select in arcade), main menu.
	// End menu (after a decided versus match): rematch, stage select, main menu.
	public void ShowEndMenu() {
		isPauseMenu = TimeScale.instance.gamePaused;
		isMenuActive = true;

		foreach(Text menu in endMenus) {
			menu.gameObject.SetActive(true);
		}
		HoverMenu(0);
		// Input waits for the box to open (Gameplay.ShowEndMenu scales it in 0.4 s).
		slideCounter = 0.4f;
	}

	public void CloseEndMenu() {
		isMenuActive = false;

		foreach(Text menu in endMenus) {
			menu.gameObject.SetActive(false);
		}
	}

	void Update() {
		if(!isMenuActive) {
			return;
		}

		// Real time: the pause menu runs at timeScale 0.
		slideCounter -= Time.unscaledDeltaTime;
		if(slideCounter > 0) {
			return;
		}

		// Like Escape, the pause menu waits for Gameplay's pause timer.
		if(isPauseMenu && !game.isPauseReady) {
			return;
		}

		if(Controller.AnyControlAxisDown("ver", 1)) {
			SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
			HoverMenu(currentMenu - 1);
		} else if(Controller.AnyControlAxisDown("ver", -1)) {
			SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
			HoverMenu(currentMenu + 1);
		} else if(Controller.AnyControlButtonDown(Controller.CONFIRM)) {
			Confirm();
		}
	}

	void HoverMenu(int menu) {
		currentMenu = (menu + endMenus.Length) % endMenus.Length;
		slideCounter = 0.2f;

		for(int i = 0; i < endMenus.Length; i++) {
			endMenus[i].color = i == currentMenu ? hoverColor : idleColor;
		}
	}

	void Confirm() {
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);

		if(isPauseMenu && currentMenu == 0) {
			game.Resume();
			return;
		}

		isMenuActive = false;
		// Pause left the game at timeScale 0.
		Time.timeScale = 1;

		if(currentMenu == 0) {
			// Rematch: EndGame already cleared the scores; Close keeps curRound for "Gameplay", so
			// the round count starts over here.
			GameData.instance.curRound = 1;
			game.Close("Gameplay", 0.2f, false);
		} else if(currentMenu == 1) {
			if(GameData.instance.isArcade) {
				game.Close("CharSelect", 0.2f);
			} else {
				// The versus bots chosen in TeamSelect stay for the next match.
				game.Close("StageSelect", 0.2f, false);
			}
		} else {
			game.Close("MainMenu", 0.2f);
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// After a decided match, once the winner has been shown: versus opens the end menu; arcade goes
	/// to Continue after a loss, to the epilogue once Raden is beaten (Gameplay set
	/// arcadeCurStage to -1), else to the next opponent.
	/// </summary>
	public void ShowWinStory(int charId, float delay) {
		Invoke("LeadOn", delay);
	}

	void LeadOn() {
		if(!GameData.instance.isArcade) {
			game.ShowEndMenu();
		} else if(!arcadeWin) {
			game.Close("Continue");
		} else if(GameData.instance.arcadeCurStage == -1) {
			Story.type = Story.EPILOGUE;
			game.Close("Story");
		} else {
			game.Close("ArcadeEnemy");
		}
	}
}
