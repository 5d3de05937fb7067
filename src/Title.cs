/*
 * Runs the title screen. Start sets up localized prompt text, the version label and the fade-in,
 * then either plays the splash sequence or schedules Activate directly, and prepares the player
 * slots for expo and demo builds. Update does nothing beyond Escape handling until Activate sets
 * isActive. After that it counts idle time toward a bot-versus-bot attract match, and either
 * collects two ready sides (expo) or waits for one press to leave the scene. Every exit goes
 * through Close, which clears isActive. Timed steps are chained by method name through Invoke and
 * iTween oncomplete callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class Title : MonoBehaviour {

	public Canvas canvas;
	public Text textKeys, textVersion, textPress;
	ArabicText tPressArabic;
	public Text[] switchPress;
	public Text textBot, textCountdown, textDemo;
	public LabelPress[] labelPress;
	public GameObject[] switchLR;
	public GameObject bgBlack, coverBlack, coverWhite, logoRensarex, logoAlvaren, gameLogo;
	public AudioClip bgmMenu, sfxTitle, sfxReady;

	/// <summary>
	/// Set by Activate and cleared by Close; while false, Update ignores all input except Escape.
	/// </summary>
	bool isActive;
	/// <summary>
	/// Index 0 is the left side (teamId 1) and index 1 is the right side (teamId -1).
	/// </summary>
	bool[] isPlayerReady;
	/// <summary>
	/// After InitExpoMode this list holds at least two controllers; Update reads entries 0 and 1
	/// from it.
	/// </summary>
	List<Controller> expoCons;
	float idleTime;
	/// <summary>
	/// Decremented before it is shown, so the first number displayed is 5 and 0 arrives on the
	/// sixth tick.
	/// </summary>
	int countdownTime;

	/// <summary>
	/// Static, so the value carries across scene loads; Start resets it to false, so the splash
	/// plays once for each time it is set.
	/// </summary>
	public static bool showSplash = false;

	TextComponent tc;
	[SerializeField]
	SpriteRenderer switchPress1, switchPress2;
	[SerializeField]
	Sprite[] switchPressImg;
	/// <summary>
	/// Local x of the "+" icon for each language code; the saved language must be one of these
	/// keys, or the lookup in PressKeyToContinue throws.
	/// </summary>
	Dictionary<string, float> iconPos = new Dictionary<string, float>()
	{
		{"jp", -317.4f},
		{"en", -295},
		{"jt", -295},
		{"id", -295}
	};

	/// <summary>
	/// These defaults exist before Start runs, so the countdown and ready flags start fresh with
	/// each new instance.
	/// </summary>
	public Title()
	{
		isPlayerReady = new bool[2];
		expoCons = new List<Controller>();
		countdownTime = 6;
	}

    void Open()
    {
		// starts fading screen in
        ScreenTransititon.instance.Open();
    }

	// Use this for initialization
	void Start () {
		tPressArabic = textPress.GetComponent<ArabicText>();
		SoundManager.instance.StopBgm();

		if (!Constant.EXPOMODE && !Constant.DEMOMODE)
		{
			GalleryData.instance.checkUnlock();
		}

		Background.instance.SetId(0);

		// start scene fade-in
		if (Constant.EXPOMODE || Constant.DEMOMODE)
			Invoke("Open", 0.1f);
		else
			ScreenTransititon.instance.Open();

		GameData.instance.isAttractMode = false;


		// set switch title
		int pressImgIdx = TextData.instance.CustomTxtSize(0, 1, 1, 0, 0);
		// The right-side sprite sits two entries after the left one, so switchPressImg needs
		// entries at pressImgIdx and pressImgIdx + 2.
		switchPress1.sprite = switchPressImg[pressImgIdx];
		switchPress2.sprite = switchPressImg[pressImgIdx + 2];

		textPress.text = TextData.instance.data.title;
		textPress.font = TextData.instance.currentFont;
		textPress.fontSize = TextData.instance.TextBigFontSize();

		int shadowDist = TextData.instance.CustomTxtSize(20, 10, 10, 10, 17);

		tc = textPress.GetComponent<TextComponent>();
		// shadowDist sets the vertical offset of the first outline and the horizontal offset of
		// the second, and the third shadow is switched off.
		tc.outline[0].effectDistance = new Vector2(2, shadowDist);
		tc.outline[1].effectDistance = new Vector2(shadowDist, 2);
		tc.shadow[2].enabled = false;
		tc.Setting(shadowDist);   // textoutlinesetting

		Cursor.visible = false;

		textVersion.text = GetVersion();

		coverWhite.SetActive(true);
		// The white cover becomes transparent at once; it is used later as a short flash when
		// leaving the scene.
		iTween.FadeTo(coverWhite, 0.0f, 0.0f);

		if(showSplash)
		{
			coverBlack.SetActive(true);
			bgBlack.SetActive(true);
			logoRensarex.SetActive(true);
			// Both logos are set to alpha 0 at once so that ShowSplash can fade them in.
			iTween.FadeTo(logoRensarex, 0.0f, 0.0f);
			logoAlvaren.SetActive(true);
			iTween.FadeTo(logoAlvaren, 0.0f, 0.0f);

			Invoke("ShowSplash", 0.6f);
		}
		else
		{
			if (Constant.EXPOMODE || Constant.DEMOMODE)
				Invoke("Open", 0.1f);
			else
				ScreenTransititon.instance.Open();
			
			// Without the splash, input opens after 1 s.
			Invoke("Activate", 1.0f);
		}

		showSplash = false;

		if (Constant.EXPOMODE || Constant.DEMOMODE)
		{
			if (Constant.SWITCHMODE)
			{
				InitSwitchExpoMode();
				// Switch expo builds use the press-to-continue flow; other expo builds wait for
				// two ready sides instead.
				PressKeyToContinue();
			}
			else
			{
				InitExpoMode();
			}		
		}
		else
		{
			PressKeyToContinue();
		}
	}

	void PressKeyToContinue()
	{
			// set icon position
		if (Constant.SWITCHMODE)
		{
			textPress.text = TextData.instance.data.switchtitle;

			foreach (GameObject switchIcon in switchLR)
			{
				switchIcon.SetActive(true);
				if (switchIcon.name.Contains("+"))
				{
					// A zero-length DOTween move places the icon at once.
					switchIcon.transform.DOLocalMoveX(iconPos[SaveData.instance.data.language], 0);
				}
			}
		}

		labelPress[0].gameObject.SetActive(false);
		labelPress[1].gameObject.SetActive(false);
		// A MoveBy of 0 in 0 s moves nothing; the ping-pong loop with a 0.12 s delay acts as a
		// repeating timer that calls ToggleTextPress to blink the prompt, until iTween.Stop is
		// called on this object.
		iTween.MoveBy(this.gameObject, iTween.Hash("x", 0, "time", 0, "delay", 0.12f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncomplete", "ToggleTextPress"));
	}

	void InitSwitchExpoMode()
	{
		GameData.instance.versusType = GameData.ONEVONE;
		GameData.instance.maxScore = 2;
		GameData.instance.gameMode = Gameplay.CLASSIC;
		GameData.instance.players[0] = new List<Controller>();
		GameData.instance.players[1] = new List<Controller>();

		if (Constant.DEMOMODE)
		{
			// The demo build unlocks a smaller list of character and mode ids than the full expo
			// build.
			GameData.instance.unlockedCharIds = new List<int> { 99, 2, 3 };
			GameData.instance.unlockedModeIds = new List<int> { 99, 0 };
		}
		else
		{
			GameData.instance.unlockedCharIds = new List<int> { 99, 2, 3, 0, 5, 6, 8, 9, 1, 4, 7 };
			GameData.instance.unlockedModeIds = new List<int> { 99, 0, 2, 1, 3, 4 };
		}

		gameLogo.transform.position += new Vector3(0f, 1f, 0f);
		if(Constant.DEMOMODE)
		{
			textDemo.gameObject.SetActive(true);
		}

		isPlayerReady[0] = isPlayerReady[1] = false;
		textPress.gameObject.SetActive(true);
		labelPress[0].gameObject.SetActive(false);
		labelPress[1].gameObject.SetActive(false);
	}

	void InitExpoMode()
	{
		GameData.instance.versusType = GameData.ONEVONE;
		GameData.instance.maxScore = 2;
		GameData.instance.players[0] = new List<Controller>();
		GameData.instance.players[1] = new List<Controller>();

		foreach (Controller c in GameData.instance.controllers)
		{
			// Only controllers with id JOY1 or higher are used, and empty places are filled from
			// controllers 0 and 1: with one joystick, the list becomes that joystick and
			// controllers[1].
			if (c.id >= Controller.JOY1)
				expoCons.Add(c);
		}

		if (expoCons.Count == 0)
		{
			expoCons.Add(GameData.instance.controllers[0]);
			expoCons.Add(GameData.instance.controllers[1]);
		}
		else if (expoCons.Count == 1)
		{
			expoCons.Add(GameData.instance.controllers[1]);
		}

		isPlayerReady[0] = isPlayerReady[1] = false;
		textPress.gameObject.SetActive(false);
		// Each platform has a pair of label sprites, platform * 2 for the left side and platform *
		// 2 + 1 for the right; sprites 6 and 7 show the ready state.
		labelPress[0].SetSprite(GameData.instance.platform * 2);
		labelPress[1].SetSprite(GameData.instance.platform * 2 + 1);
	}


	void ShowSplash()
	{
		coverBlack.SetActive(false);

		// Timeline: the first logo fades in from 0.4 to 1.0 s and out from 2.0 to 2.8 s, the
		// second fades in from 3.4 to 4.0 s and out from 5.0 to 5.8 s, the black background fades
		// from 6.4 to 7.0 s, and input opens at 6.8 s.
		iTween.FadeTo(logoRensarex, iTween.Hash("alpha", 1, "time", 0.6f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeTo(logoRensarex, iTween.Hash("alpha", 0, "time", 0.8f, "delay", 2, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeTo(logoAlvaren, iTween.Hash("alpha", 1, "time", 0.6f, "delay", 3.4f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeTo(logoAlvaren, iTween.Hash("alpha", 0, "time", 0.8f, "delay", 5.0f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeTo(bgBlack, iTween.Hash("alpha", 0, "time", 0.6f, "delay", 6.4f));
		Invoke("Activate", 6.8f);
	}

	void Activate()
	{
		isActive = true;
		SoundManager.instance.PlaySfx(sfxTitle);
		if(Constant.EXPOMODE || Constant.DEMOMODE)
			Invoke("PlayBgm", 2.8f);
	}


	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape quits even before the screen is active.
			Application.Quit();
		}

		if (!isActive)
			return;

		if (Input.anyKeyDown)
		{
			idleTime = 0f;
		}
		else
		{
			idleTime += Time.deltaTime;
			// Any key press resets the timer; after botBattleDelay seconds with no input the game
			// starts a bot match in attract mode, and Close clears isActive so this fires only
			// once.
			if (idleTime >= GameData.instance.data.gameplay.botBattleDelay)
			{
				GameData.instance.gameMode = Gameplay.BOTFIGHT;
				SoundManager.instance.FadeOutBgm(1.0f);
				GameData.instance.isAttractMode = true;
				Close("Gameplay", 0.2f);
			}
		}


		if (Constant.EXPOMODE)
		{

			if (!Constant.SWITCHMODE)
			{
				// platform settings
				if (Input.GetKeyDown(KeyCode.F6))
				{
					GameData.instance.platform++;
					// The platform cycles through its constants and wraps past the last one back
					// to the first; labels of sides already ready keep their ready sprite.
					if (GameData.instance.platform > GameData.NINTENDO)
						GameData.instance.platform = GameData.XBOX;
					ScreenTransititon.instance.SetHowTo();
					if (!isPlayerReady[0])
						labelPress[0].SetSprite(GameData.instance.platform * 2);
					if (!isPlayerReady[1])
						labelPress[1].SetSprite(GameData.instance.platform * 2 + 1);
				}

				// controller
				if (Input.GetKeyDown(KeyCode.Y) && !isPlayerReady[0])
				{
					SoundManager.instance.PlaySfx(sfxReady);
					isPlayerReady[0] = true;
					labelPress[0].StopBlinking();
					labelPress[0].SetSprite(6);
					GameData.instance.players[0].Add(GameData.instance.CreateBotController());
					GameData.instance.players[0][0].teamId = 1;

					if (!isPlayerReady[1])
						StartCountdown();
				}

				if (expoCons[0].GetButtonDown(Controller.CONFIRM) && !isPlayerReady[0])
				{
					SoundManager.instance.PlaySfx(sfxReady);
					isPlayerReady[0] = true;
					labelPress[0].StopBlinking();
					labelPress[0].SetSprite(6);

					GameData.instance.players[0].Add(expoCons[0]);
					GameData.instance.players[0][0].teamId = 1;
					// Only human controllers get a playerNumber; bot controllers are given just a
					// teamId.
					GameData.instance.players[0][0].playerNumber = 1;

					if (!isPlayerReady[1])
						StartCountdown();
				}

				if (Input.GetKeyDown(KeyCode.O) && !isPlayerReady[1])
				{
					SoundManager.instance.PlaySfx(sfxReady);
					isPlayerReady[1] = true;
					labelPress[1].StopBlinking();
					labelPress[1].SetSprite(7);
					GameData.instance.players[1].Add(GameData.instance.CreateBotController());
					GameData.instance.players[1][0].teamId = -1;

					if (!isPlayerReady[0])
						StartCountdown();
				}

				if (expoCons[1].GetButtonDown(Controller.CONFIRM) && !isPlayerReady[1])
				{
					SoundManager.instance.PlaySfx(sfxReady);
					isPlayerReady[1] = true;
					labelPress[1].StopBlinking();
					labelPress[1].SetSprite(7);

					GameData.instance.players[1].Add(expoCons[1]);
					GameData.instance.players[1][0].teamId = -1;
					GameData.instance.players[1][0].playerNumber = 2;

					if (!isPlayerReady[0])
						StartCountdown();
				}
			}

			// With both sides ready, tweens on this object stop, the screen flashes white for 0.2
			// s and the scene moves on after 1 s.
			if (isPlayerReady[0] && isPlayerReady[1])
			{
				iTween.Stop(this.gameObject);
				iTween.FadeTo(coverWhite, iTween.Hash("alpha", 1, "time", 0.1f));
				iTween.FadeTo(coverWhite, iTween.Hash("alpha", 0, "time", 0.1f, "delay", 0.1f));
				Close("StageSelect", 1.0f);
			}
		}
		else
		{
			if (GameData.instance.controllerChange)
			{
				// The change flag is cleared before the controllers are rebuilt, so each change is
				// handled once.
				GameData.instance.controllerChange = false;
				GameData.instance.InitControllers();
			}

			// Switch builds need an L/R press; other builds accept any key.
			if ((Constant.SWITCHMODE && Controller.AnyControlLRDown()) || (!Constant.SWITCHMODE && Input.anyKeyDown))
			{
				SoundManager.instance.PlaySfx(sfxReady);
				idleTime = 0f;
				iTween.Stop(this.gameObject);
				textPress.gameObject.SetActive(false);
				iTween.FadeTo(coverWhite, iTween.Hash("alpha", 1, "time", 0.1f));
				iTween.FadeTo(coverWhite, iTween.Hash("alpha", 0, "time", 0.1f, "delay", 0.1f));
				string scene = "MainMenu";
				if (Constant.SWITCHMODE)
				{
					// Switch expo and demo builds skip the main menu and go straight to team
					// selection.
					if (Constant.EXPOMODE || Constant.DEMOMODE)
						scene = "TeamSelect";
				}
				Close(scene, 1.0f);
			}
		}
	}

	void StartCountdown()
	{
		textBot.gameObject.SetActive(true);
		textCountdown.gameObject.SetActive(true);
		// Scale 0 hides the number until CountDown scales it up.
		textCountdown.rectTransform.localScale = new Vector3(0f, 0f, 0f);

		// The same zero-length ping-pong timer, placed on coverWhite, calls CountDown on this
		// object once per second.
		iTween.MoveBy(coverWhite.gameObject, iTween.Hash("x", 0, "time", 0, "delay", 1.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncompletetarget", this.gameObject, "oncomplete", "CountDown"));
	}

	void CountDown()
	{
		countdownTime--;
		textCountdown.text = countdownTime.ToString();

		// At zero, if one side is still not ready, the countdown is hidden and a bot takes the
		// empty side.
		if (countdownTime == 0)
		{
			if (!isPlayerReady[0] || !isPlayerReady[1])
			{
				textBot.gameObject.SetActive(false);
				textCountdown.gameObject.SetActive(false);
				iTween.Stop(coverWhite.gameObject);
				SwitchExpoVsBot();
				return;
			}
		}

		textCountdown.rectTransform.localScale = new Vector3(0f, 0f, 0f);
		// Each new number pops in from scale 0 to 0.01 over 0.2 s.
		textCountdown.rectTransform.DOScale(new Vector3(0.01f, 0.01f, 1f), 0.2f);
	}

	void SwitchExpoVsBot()
	{
		// The side that became ready keeps its controller and numbering, and a bot controller is
		// added for the other side.
		if (isPlayerReady[0])
		{
			GameData.instance.players[0][0].teamId = 1;
			GameData.instance.players[0][0].playerNumber = 1;
			idleTime = 0f;
			GameData.instance.players[1].Add(GameData.instance.CreateBotController());
			GameData.instance.players[1][0].teamId = -1;
		}
		else
		{
			GameData.instance.players[1][0].teamId = -1;
			GameData.instance.players[1][0].playerNumber = 2;
			idleTime = 0f;
			GameData.instance.players[0].Add(GameData.instance.CreateBotController());
			GameData.instance.players[0][0].teamId = 1;
		}
		Close("StageSelect", 0.2f);
	}

	void Close(string scene, float delay = 0f)
	{
		// Clearing isActive stops Update from starting another transition while this one runs.
		isActive = false;
		ScreenTransititon.instance.Close(scene, delay);
	}

	void ToggleTextPress()
	{
		textPress.gameObject.SetActive(!textPress.gameObject.activeSelf);
	}

	void ToggleSwitchPress()
	{
		// Only the prompts of sides that are not ready keep blinking.
		if (!isPlayerReady[0])
		{
			switchPress[0].gameObject.SetActive(!switchPress[0].gameObject.activeSelf);
		}
		if (!isPlayerReady[1])
		{
			switchPress[1].gameObject.SetActive(!switchPress[1].gameObject.activeSelf);
		}
	}

	void PlayBgm()
	{
		SoundManager.instance.PlayBgm(bgmMenu, false);
	}

	string GetVersion()
	{
		string version = string.Empty;
		// For example, VERSION "1.2" in a Switch expo build gives "VER.1.2.S.EXPO"; a version
		// holding the build tag has that tag removed and gets a "DEMO " prefix.
		if (Constant.VERSION.Contains("itchio"))
		{
			version += "DEMO VER." + Constant.VERSION.Replace(".itchio", string.Empty);
		}
		else
		{
			version += "VER." + Constant.VERSION;
		}
		if (Constant.SWITCHMODE)
			version += ".S";
		if (Constant.PSMODE)
			version += ".PS";
		// The demo suffix takes priority over the expo suffix.
		if (Constant.DEMOMODE)
			version += ".DEMO";
		else if (Constant.EXPOMODE)
			version += ".EXPO";
		if (Constant.DEBUGMODE)
			version += ".DEBUG";

		return version;
	}


	void ShowControllerSupport()
	{
		GameData.instance.ShowControllerSupport();
	}
}
