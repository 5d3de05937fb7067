/*
 * Runs the character-select screen. Awake caches label components, builds the unlocked-character
 * list, tags each avatar slot with a character id and plays the intro tweens; timed Invokes then
 * run Init, which spawns a pointer per controller in both team lists, and Activate, which lets
 * Update start reading input. Each pointer moves through a state machine driven by GetInput:
 * SELECTCHARACTER, then ADJUSTBOTLEVEL for bots, then SELECTMUSIC, then ALLSELECTED, with BACK
 * stepping backwards. Humans drive their team's bots in turn through curBotIdx, and one controller
 * drives all bots when no human is present. Avatar states record which team has claimed a
 * character, and once every pointer is ALLSELECTED the scene closes to Gameplay or Story.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// iTween oncomplete callbacks such as StopSliding and NextBotTurn reach this GameObject by method
/// name, so those private names must stay as they are.
/// </summary>
public class CharSelect : MonoBehaviour
{
	/// <summary>
	/// InitArcade must run here, before the Init invoked 2 s later, because Init reads
	/// GameData.players to decide which pointers to spawn.
	/// </summary>
	private void Awake()
	{
		if (GameData.instance.isArcade)
		{
			GameData.instance.InitControllers();
		}
		arabStatus = new ArabicText[this.textStats.Length];
		arabName = new ArabicText[this.textName.Length];
		int p = 0;
		arabPower = new ArabicText[this.power.Length];
		arabSpeed = new ArabicText[this.speed.Length];
		arabAtkR = new ArabicText[this.atk_range.Length];
		arabAtkS = new ArabicText[this.atk_speed.Length];
		// The loop runs to the length of power but also indexes speed, atk_range and atk_speed, so
		// those arrays need at least as many entries as power.
		while (p < arabPower.Length)
		{
			arabPower[p] = this.power[p].GetComponent<ArabicText>();
			arabSpeed[p] = this.speed[p].GetComponent<ArabicText>();
			arabAtkR[p] = this.atk_range[p].GetComponent<ArabicText>();
			arabAtkS[p] = this.atk_speed[p].GetComponent<ArabicText>();
			p++;
		}

		int i = 0;
		while (i < this.textStats.Length)
		{
			arabStatus[i] = this.textStats[i].GetComponent<ArabicText>();
			i++;
		}

		SoundManager.instance.PlayBgm(SoundManager.instance.bgmCharSelect, false);
		// Copies the ids into this component's own list, so adding RADEN below changes only this
		// screen's list and not GameData's.
		foreach (int charId in GameData.instance.unlockedCharIds)
		{
			this.unlockedCharIds.Add(charId);
		}
		this.SetupTextComponent();
		base.Invoke("SetStatsText", 2f);
		if (!Constant.EXPOMODE && !GameData.instance.isArcade && !Constant.DEMOMODE)
		{
			// Array.TrueForAll returns true for an empty array, so an empty charWin also unlocks
			// RADEN here.
			if (Array.TrueForAll(SaveData.instance.data.charWin, x => x))
			{
				this.unlockedCharIds.Add(ArcadeEnemy.RADEN);
			}
			// radenUnlocked is only computed outside expo, demo and arcade; elsewhere it keeps its
			// default false, and MovePointer never reaches slot 12.
			this.radenUnlocked = (this.unlockedCharIds.IndexOf(ArcadeEnemy.RADEN) != -1);
		}
		this.botLeftArrow = new Transform[this.botLevel.Length];
		this.botRightArrow = new Transform[this.botLevel.Length];
		for (int j = 0; j < this.botLevel.Length; j++)
		{
			// transform.Find searches direct children by name, so each BotLevel object needs both
			// an ArrowLeft and an ArrowRight child. Each arrow then bobs 0.3 units outward and
			// back every 0.18 s, looping forever (-1).
			this.botLeftArrow[j] = this.botLevel[j].transform.Find("ArrowLeft");
			this.botRightArrow[j] = this.botLevel[j].transform.Find("ArrowRight");
			this.botLeftArrow[j].DOMoveX(this.botLeftArrow[j].transform.position.x - 0.3f, 0.18f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
			this.botRightArrow[j].DOMoveX(this.botRightArrow[j].transform.position.x + 0.3f, 0.18f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
		}
		this.bgmLeftArrow = new Transform[this.bgmSelect.Length];
		this.bgmRightArrow = new Transform[this.bgmSelect.Length];
		for (int k = 0; k < this.bgmSelect.Length; k++)
		{
			this.bgmLeftArrow[k] = this.bgmSelect[k].transform.Find("ArrowLeft");
			this.bgmRightArrow[k] = this.bgmSelect[k].transform.Find("ArrowRight");
			this.bgmLeftArrow[k].DOMoveX(this.bgmLeftArrow[k].transform.position.x - 0.3f, 0.18f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
			this.bgmRightArrow[k].DOMoveX(this.bgmRightArrow[k].transform.position.x + 0.3f, 0.18f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
		}
		// Slot l shows character avatarOrder[l] and is flagged locked when that id is not in
		// unlockedCharIds, so avatars may hold at most as many entries as avatarOrder (13).
		for (int l = 0; l < this.avatars.Length; l++)
		{
			this.avatars[l].SetId(this.avatarOrder[l], this.unlockedCharIds.IndexOf(this.avatarOrder[l]) == -1);
		}
		if (GameData.instance.isArcade)
		{
			this.InitArcade();
		}
		ScreenTransititon.instance.Open();
		iTween.MoveFrom(this.labelCharSelect, iTween.Hash(new object[] { "y", 17, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, "delay", 1f }));
		SoundManager.instance.PlayDelayedSfx(SoundManager.instance.sfxVoice[2], 1f);
		// Slot 3, the centre random slot, is made transparent at once so AnimateAvatars can fade
		// it in while the other slots slide.
		iTween.FadeTo(this.avatars[3].gameObject, 0f, 0f);
		this.AnimateAvatars(1.2f);
		iTween.MoveFrom(this.nets[0], iTween.Hash(new object[] { "x", -35, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad, "delay", 1.2f }));
		iTween.MoveFrom(this.nets[1], iTween.Hash(new object[] { "x", 35, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad, "delay", 1.2f }));
		iTween.MoveFrom(this.blackLines[0], iTween.Hash(new object[] { "x", -35, "time", 0.6f, "easetype", iTween.EaseType.easeOutQuad, "delay", 1.4f }));
		iTween.MoveFrom(this.blackLines[1], iTween.Hash(new object[] { "x", 35, "time", 0.6f, "easetype", iTween.EaseType.easeOutQuad, "delay", 1.4f }));
		// A zero-distance MoveBy acts as a 1.8-second timer; when it completes it sends Show to
		// the ribbon object.
		iTween.MoveBy(this.blackRibbon.gameObject, iTween.Hash(new object[] { "x", 0, "time", 0, "delay", 1.8f, "oncomplete", "Show" }));
		// Init runs at 2 s and Activate at 2.4 s, so the pointers exist and have been placed
		// before Update reads any input.
		base.Invoke("Init", 2f);
		base.Invoke("Activate", 2.4f);
	}

	/// <summary>
	/// Fills charTC and ultraTC with the TextComponents of the name and stat labels. Each label is
	/// switched on only while its component is fetched and is left inactive afterwards; Init and
	/// ShowStats switch on the ones in use. Zero-duration fades take alpha to 0 and back to 1
	/// around the toggle.
	/// </summary>
	private void SetupTextComponent()
	{
		this.charTC = new TextComponent[this.textName.Length];
		for (int i = 0; i < this.textName.Length; i++)
		{
			this.textName[i].DOFade(0f, 0f);
			this.textName[i].gameObject.SetActive(true);
			this.charTC[i] = this.textName[i].GetComponent<TextComponent>();
			this.textName[i].gameObject.SetActive(false);
			this.textName[i].DOFade(1f, 0f);
		}
		this.ultraTC = new TextComponent[this.textStats.Length];
		for (int j = 0; j < this.textStats.Length; j++)
		{
			this.textStats[j].DOFade(0f, 0f);
			this.textStats[j].gameObject.SetActive(true);
			this.ultraTC[j] = this.textStats[j].GetComponent<TextComponent>();
			this.textStats[j].gameObject.SetActive(false);
			this.textStats[j].DOFade(1f, 0f);
		}
		base.StartCoroutine(this.InitBgmSelects());
	}

	/// <summary>
	/// Gives each music label the first selectBGM string and hides the matching bgmSelect panel,
	/// one entry per iteration with a yield in between. bgmSelect is indexed by bgmTC's position,
	/// so it needs at least as many entries.
	/// </summary>
	IEnumerator InitBgmSelects()
	{
		int i = 0;
		while (i < this.bgmTC.Length)
		{
			Text tempText = this.bgmTC[i].GetComponent<Text>();
			tempText.text = TextData.instance.data.selectBGM[0];
			yield return 0.25f;
			this.bgmSelect[i].gameObject.SetActive(false);
			i++;
		}
		yield break;
	}

	/// <summary>
	/// Runs 2 s after Awake and applies fonts, sizes and outline widths. Every size comes from
	/// TextData.CustomTxtSize, which receives five candidate values per setting. The four stat
	/// caption arrays get the shared caption strings and the story font.
	/// </summary>
	private void SetStatsText()
	{
		int nameFontSize = TextData.instance.CustomTxtSize(200, 130, 130, 150, 170);
		int bigTextOutlineSize = TextData.instance.GetBigTextOutlineSize();
		int statOutlineSize = TextData.instance.CustomTxtSize(10, 3, 3, 5, 7);
		int ultraOutlineSize = TextData.instance.CustomTxtSize(10, 3, 3, 5, 7);
		int statFontSize = TextData.instance.CustomTxtSize(80, 48, 48, 80, 70);
		for (int i = 0; i < this.power.Length; i++)
		{
			this.power[i].text = TextData.instance.charData.power;
			this.power[i].font = TextData.instance.currentStoryFont;
		}
		for (int j = 0; j < this.speed.Length; j++)
		{
			this.speed[j].text = TextData.instance.charData.speed;
			this.speed[j].font = TextData.instance.currentStoryFont;
		}
		for (int k = 0; k < this.atk_range.Length; k++)
		{
			this.atk_range[k].text = TextData.instance.charData.atk_range;
			this.atk_range[k].font = TextData.instance.currentStoryFont;
		}
		for (int l = 0; l < this.atk_speed.Length; l++)
		{
			this.atk_speed[l].text = TextData.instance.charData.atk_speed;
			this.atk_speed[l].font = TextData.instance.currentStoryFont;
		}
		foreach (TextComponent textComponent in this.ultraTC)
		{
			textComponent.Setting(statOutlineSize);
			if (textComponent.name.Contains("Ultra"))
			{
				textComponent.Setting(ultraOutlineSize);
			}
		}
		foreach (TextComponent textComponent in this.charTC)
		{
			textComponent.Setting(bigTextOutlineSize);
		}
		foreach (Text text in this.textName)
		{
			text.font = TextData.instance.currentFont;
			text.fontSize = nameFontSize;
			text.alignment = TextAnchor.MiddleCenter;
		}
		// Stat texts whose object name contains Ultra get a fixed size of 80, whatever
		// statFontSize is.
		foreach (Text text in this.textStats)
		{
			text.font = TextData.instance.currentStoryFont;
			text.fontSize = statFontSize;
			if (text.name.Contains("Ultra"))
			{
				text.fontSize = 80;
			}
		}

		// Music labels are reset to the first selectBGM string and get their own size and outline.
		int bgmTextSize = TextData.instance.CustomTxtSize(80, 55, 55, 55, 70);
		int bgmTextSzOutline = TextData.instance.CustomTxtSize(10, 5, 5, 5, 7);
		foreach (TextComponent textComponent in this.bgmTC)
		{
			textComponent.Setting(bgmTextSzOutline);
			Text tempText = textComponent.GetComponent<Text>();
			tempText.font = TextData.instance.currentStoryFont;
			tempText.fontSize = bgmTextSize;
			tempText.text = TextData.instance.data.selectBGM[0];
		}
	}

	/// <summary>
	/// Overrides four avatar slots with fixed ids: slots 0 and 6 become locked ids 7 and 8, and
	/// slots 8 and 10 become unlocked ids 0 and 5.
	/// </summary>
	private void FourCharactersOnly()
	{
		this.avatars[0].SetId(7, true);
		this.avatars[8].SetId(0, false);
		this.avatars[6].SetId(8, true);
		this.avatars[10].SetId(5, false);
	}

	/// <summary>
	/// Every controller starts with no owned bots and curBotIdx -1, which means the controller
	/// itself is choosing. Team list 0 uses even UI slots and team list 1 odd ones. For example,
	/// the second member of list 1 (index 1) gets slot 1*2+1 = 3 for its name, control, ready, bot
	/// level, music and mugshot widgets.
	/// </summary>
	private void Init()
	{
		foreach (Controller controller in GameData.instance.controllers)
		{
			controller.ownedBots = new List<Controller>();
			controller.curBotIdx = -1;
			controller.ChangeBGMLanguage();
		}
		this.pointers[0] = new List<CharPointer>();
		this.pointers[1] = new List<CharPointer>();
		foreach (Controller con in GameData.instance.players[0])
		{
			CharPointer pointer = UnityEngine.Object.Instantiate(this.charPointerPre);
			pointer.SetPlayerNumber(con.playerNumber);
			int slot = GameData.instance.players[0].IndexOf(con) * 2;
			pointer.textName = this.textName[slot];
			pointer.textName.gameObject.SetActive(true);
			pointer.textControl = this.textControl[slot];
			pointer.textControl.gameObject.SetActive(true);
			pointer.textReady = this.textReady[slot];
			pointer.botLevel = this.botLevel[slot];
			pointer.bgm = this.bgmSelect[slot];
			pointer.botLevel.team = 1;
			pointer.bgm.team = 1;
			pointer.mugShot = this.mugShot[slot];
			pointer.mugShot.gameObject.SetActive(true);
			this.pointers[0].Add(pointer);
			con.pointer = pointer;
			con.isSliding = false;
			// Every pointer first lands silently on avatar 2 (team list 0) or 4 (team list 1).
			// Bots are then hidden with avaIdx -1 and set to CANTSELECT; their stored avaIdx stays
			// 2 or 4, so NextBotTurn can reveal them there.
			this.HoverCharacter(con, 2, 0f);
			if (con.id == Controller.BOT)
			{
				con.botLevel = 1;
				this.HoverCharacter(con, -1, 0f);
				this.bots.Add(con);
				pointer.textControl.text = "COM";
			}
			else
			{
				// The first human found across both lists becomes GameData.mainKey, unless one was
				// already set.
				if (GameData.instance.mainKey == null)
				{
					GameData.instance.mainKey = con;
				}
				con.pointer.SetState(CharPointer.SELECTCHARACTER);
				this.humans.Add(con);
				pointer.textControl.text = "P" + pointer.playerNumber;
			}
			con.ChangeBGMLanguage();
			resetBGM(con);
		}
		foreach (Controller con in GameData.instance.players[1])
		{
			CharPointer pointer = UnityEngine.Object.Instantiate(this.charPointerPre);
			pointer.SetPlayerNumber(con.playerNumber);
			int slot = GameData.instance.players[1].IndexOf(con) * 2 + 1;
			pointer.textName = this.textName[slot];
			pointer.textName.gameObject.SetActive(true);
			pointer.textControl = this.textControl[slot];
			pointer.textControl.gameObject.SetActive(true);
			pointer.textReady = this.textReady[slot];
			pointer.bgm = this.bgmSelect[slot];
			pointer.botLevel = this.botLevel[slot];
			pointer.botLevel.team = -1;
			pointer.bgm.team = -1;
			pointer.mugShot = this.mugShot[slot];
			pointer.mugShot.gameObject.SetActive(true);
			con.selectedBGMType = con.BgmType[0];
			this.pointers[1].Add(pointer);
			con.pointer = pointer;
			con.isSliding = false;
			this.HoverCharacter(con, 4, 0f);
			if (con.id == Controller.BOT)
			{
				con.botLevel = 1;
				this.HoverCharacter(con, -1, 0f);
				this.bots.Add(con);
				pointer.textControl.text = "COM";
			}
			else
			{
				if (GameData.instance.mainKey == null)
				{
					GameData.instance.mainKey = con;
				}
				con.pointer.SetState(CharPointer.SELECTCHARACTER);
				this.humans.Add(con);
				pointer.textControl.text = "P" + pointer.playerNumber;
			}
			con.ChangeBGMLanguage();
			resetBGM(con);
		}
		// With no humans, controllers[0] becomes botsOwner and owns every bot. A zero-distance
		// MoveBy on this object calls NextBotTurn after 0.1 s, moving curBotIdx from -1 to 0 so
		// the first bot starts choosing. botsOwner itself never picks, which is why PrevBotTurn
		// treats index 0 as its first step.
		if (this.humans.Count == 0)
		{
			this.botsOwner = GameData.instance.controllers[0];
			this.botsOwner.ownedBots = new List<Controller>();
			foreach (Controller bot in this.bots)
			{
				this.botsOwner.ownedBots.Add(bot);
			}
			iTween.MoveBy(base.gameObject, iTween.Hash(new object[] { "x", 0, "time", 0.1f, "oncomplete", "NextBotTurn", "oncompleteparams", this.botsOwner }));
		}
		else
		{
			// Each bot goes to the first human with the same teamId, and a bot with no teammate
			// human goes to humans[0]. Each human then drives its bots in the order they were
			// added.
			foreach (Controller bot in this.bots)
			{
				bool hasOwner = false;
				bot.ChangeBGMLanguage();
				resetBGM(bot);
				foreach (Controller human in this.humans)
				{
					if (bot.teamId == human.teamId)
					{
						human.ownedBots.Add(bot);
						hasOwner = true;
						break;
					}
				}
				if (!hasOwner)
				{
					this.humans[0].ownedBots.Add(bot);
				}
			}
		}
	}

	/// <summary>
	/// Arcade runs as one-versus-one with maxScore 2. Only the arcade controller is added, to team
	/// list 0 as team 1 player 1; team list 1 stays empty, so Init spawns a single pointer.
	/// </summary>
	private void InitArcade()
	{
		GameData.instance.versusType = GameData.ONEVONE;
		GameData.instance.maxScore = 2;
		GameData.instance.players[0] = new List<Controller>();
		GameData.instance.players[1] = new List<Controller>();
		GameData.instance.CreateArcadeController();
		GameData.instance.players[0].Add(GameData.instance.arcadePlayer);
		GameData.instance.players[0][0].teamId = 1;
		GameData.instance.players[0][0].playerNumber = 1;
	}

	/// <summary>
	/// Sets up a classic one-versus-one: controllers[0] on team 1 as player 1 against
	/// controllers[1] on team -1 as player 2.
	/// </summary>
	private void InstantPlayers()
	{
		GameData.instance.versusType = GameData.ONEVONE;
		GameData.instance.maxScore = 2;
		GameData.instance.gameMode = Gameplay.CLASSIC;
		GameData.instance.players[0] = new List<Controller>();
		GameData.instance.players[0].Add(GameData.instance.controllers[0]);
		GameData.instance.players[0][0].teamId = 1;
		GameData.instance.players[0][0].playerNumber = 1;
		GameData.instance.players[1] = new List<Controller>();
		GameData.instance.players[1].Add(GameData.instance.controllers[1]);
		GameData.instance.players[1][0].teamId = -1;
		GameData.instance.players[1][0].playerNumber = 2;
	}

	private void Activate()
	{
		this.isActive = true;
	}

	/// <summary>
	/// Fades slot 3 in and slides the other slots in from the sides, inner slots first. With delay
	/// 1.2, slots 2 and 4 start at 1.2 s, 1 and 5 at 1.3 s, and 0 and 6 at 1.4 s; bottom slots 8
	/// and 10 start at 1.3 s and 7 and 11 at 1.4 s. Slots 9 and 12 are not moved.
	/// </summary>
	private void AnimateAvatars(float delay)
	{
		iTween.FadeTo(this.avatars[3].gameObject, iTween.Hash(new object[]
		{
			"alpha",
			1,
			"time",
			0.4f,
			"delay",
			delay
		}));
		for (int i = 0; i < 3; i++)
		{
			iTween.MoveFrom(this.avatars[2 - i].gameObject, iTween.Hash(new object[]
			{
				"x",
				-30,
				"time",
				0.4f,
				"delay",
				i * 0.1f + delay,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			iTween.MoveFrom(this.avatars[4 + i].gameObject, iTween.Hash(new object[]
			{
				"x",
				30,
				"time",
				0.4f,
				"delay",
				i * 0.1f + delay,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			if (i != 2)
			{
				iTween.MoveFrom(this.avatars[2 - i + 6].gameObject, iTween.Hash(new object[]
				{
					"x",
					-30,
					"time",
					0.4f,
					"delay",
					i * 0.1f + 0.1f + delay,
					"easetype",
					iTween.EaseType.easeOutQuad
				}));
				iTween.MoveFrom(this.avatars[4 + i + 6].gameObject, iTween.Hash(new object[]
				{
					"x",
					30,
					"time",
					0.4f,
					"delay",
					i * 0.1f + 0.1f + delay,
					"easetype",
					iTween.EaseType.easeOutQuad
				}));
			}
		}
	}

	/// <summary>
	/// Handles one frame of input for a human. The chooser is the human itself while curBotIdx is
	/// -1, otherwise the owned bot at curBotIdx. The else-if chain takes at most one button action
	/// per frame, after which stick movement applies to the chooser's current state. When anyCon is
	/// true, as for botsOwner, a press on any controller counts.
	/// </summary>
	private void GetInput(Controller human, bool anyCon = false)
	{
		// Once past the last owned bot, only BACK is honoured, and it returns control to the
		// previous chooser.
		if (human.curBotIdx >= human.ownedBots.Count)
		{
			if (human.GetButtonDown(Controller.BACK) || (anyCon && Controller.AnyControlButtonDown(Controller.BACK)))
			{
				this.PrevBotTurn(human);
			}
			return;
		}
		Controller controller = human;
		if (human.curBotIdx >= 0)
		{
			controller = human.ownedBots[human.curBotIdx];
		}
		if (controller.pointer.state == CharPointer.SELECTCHARACTER && (human.GetButtonDown(Controller.CONFIRM) || (anyCon && Controller.AnyControlButtonDown(Controller.CONFIRM))))
		{
			this.SelectCharacter(controller);
		}
		else if (controller.pointer.state == CharPointer.SELECTCHARACTER && (human.GetButtonDown(Controller.BACK) || (anyCon && Controller.AnyControlButtonDown(Controller.BACK))))
		{
			this.PrevBotTurn(human);
		}
		else if (controller.pointer.state == CharPointer.SELECTMUSIC && (Constant.EXPOMODE || Constant.DEMOMODE))
		{
			controller.selectedBGMType = controller.BgmType[0];
			ConfirmMusic(controller, false);
			NextBotTurn(human);
		}
		else if (controller.pointer.state == CharPointer.SELECTMUSIC && (human.GetButtonDown(Controller.CONFIRM) || (anyCon && Controller.AnyControlButtonDown(Controller.CONFIRM))))
		{
			ConfirmMusic(controller, true);
			NextBotTurn(human);
		}
		else if (controller.pointer.state == CharPointer.SELECTMUSIC && (human.GetButtonDown(Controller.BACK) || (anyCon && Controller.AnyControlButtonDown(Controller.BACK))))
		{
			DeselectMusic(controller);
		}
		else if (controller.pointer.state == CharPointer.ADJUSTBOTLEVEL && (human.GetButtonDown(Controller.CONFIRM) || (anyCon && Controller.AnyControlButtonDown(Controller.CONFIRM))))
		{
			this.ConfirmLevel(controller);
		}
		else if (controller.pointer.state == CharPointer.ADJUSTBOTLEVEL && (human.GetButtonDown(Controller.BACK) || (anyCon && Controller.AnyControlButtonDown(Controller.BACK))))
		{
			this.DeselectCharacter(controller);
		}
		else if (controller.pointer.state == CharPointer.ALLSELECTED && (human.GetButtonDown(Controller.BACK) || (anyCon && Controller.AnyControlButtonDown(Controller.BACK))))
		{
			this.DeselectCharacter(controller);
		}
		else if (controller.pointer.state == CharPointer.SELECTMUSIC && controller.charId != ArcadeEnemy.RADEN && !SaveData.instance.data.charWin[controller.charId])
		{
			controller.pointer.SetState(CharPointer.ALLSELECTED);
			print(controller.curBotIdx + " " + controller.ownedBots.Count);
			controller.selectedBGMType = controller.BgmType[0];
			this.ConfirmMusic(controller, false);
			this.NextBotTurn(human);
			this.AllSelected();
		}
		// Every hover or level change sets isSliding, and StopSliding clears it after the slide
		// delay, which limits movement to one step per slide (0.16 s for normal moves).
		if (controller.isSliding || controller.pointer.state == CharPointer.ALLSELECTED)
		{
			return;
		}
		if (controller.pointer.state == CharPointer.SELECTCHARACTER)
		{
			if (human.IsAxisDown("hor", -1) || (anyCon && Controller.AnyControlAxisDown("hor", -1)))
			{
				this.MovePointer(controller, LEFT);
				return;
			}
			if (human.IsAxisDown("hor", 1) || (anyCon && Controller.AnyControlAxisDown("hor", 1)))
			{
				this.MovePointer(controller, RIGHT);
				return;
			}
			if (human.IsAxisDown("ver", 1) || (anyCon && Controller.AnyControlAxisDown("ver", 1)))
			{
				this.MovePointer(controller, UP);
				return;
			}
			if (human.IsAxisDown("ver", -1) || (anyCon && Controller.AnyControlAxisDown("ver", -1)))
			{
				this.MovePointer(controller, DOWN);
				return;
			}
		}
		else if (controller.pointer.state == CharPointer.SELECTMUSIC)
		{
			// Only two BGM types exist, so left and right both toggle between them.
			if (human.IsAxisDown("hor", -1) || (anyCon && Controller.AnyControlAxisDown("hor", -1)))
			{
				ChangeBgmType(controller);
				return;
			}
			if (human.IsAxisDown("hor", 1) || (anyCon && Controller.AnyControlAxisDown("hor", 1)))
			{
				ChangeBgmType(controller);
				return;
			}
		}
		else if (controller.pointer.state == CharPointer.ADJUSTBOTLEVEL)
		{
			if (human.IsAxisDown("hor", -1) || (anyCon && Controller.AnyControlAxisDown("hor", -1)))
			{
				this.ChangeBotLevel(controller, LEFT);
				return;
			}
			if (human.IsAxisDown("hor", 1) || (anyCon && Controller.AnyControlAxisDown("hor", 1)))
			{
				this.ChangeBotLevel(controller, RIGHT);
			}
		}
	}

	/// <summary>
	/// Any controller drives the single arcade player. Only character choice exists here, because
	/// SelectCharacter sends arcade humans straight to ALLSELECTED; BACK while choosing leaves for
	/// the main menu.
	/// </summary>
	private void GetInputArcade()
	{
		Controller arcadePlayer = GameData.instance.arcadePlayer;
		if (arcadePlayer.pointer.state == CharPointer.SELECTCHARACTER && Controller.AnyControlButtonDown(Controller.CONFIRM))
		{
			this.SelectCharacter(arcadePlayer);
		}
		else if (arcadePlayer.pointer.state == CharPointer.SELECTCHARACTER && Controller.AnyControlButtonDown(Controller.BACK))
		{
			this.Back();
		}
		if (arcadePlayer.isSliding || arcadePlayer.pointer.state == CharPointer.ALLSELECTED)
		{
			return;
		}
		if (arcadePlayer.pointer.state == CharPointer.SELECTCHARACTER)
		{
			if (Controller.AnyControlAxisDown("hor", -1))
			{
				this.MovePointer(arcadePlayer, LEFT);
				return;
			}
			if (Controller.AnyControlAxisDown("hor", 1))
			{
				this.MovePointer(arcadePlayer, RIGHT);
				return;
			}
			if (Controller.AnyControlAxisDown("ver", 1))
			{
				this.MovePointer(arcadePlayer, UP);
				return;
			}
			if (Controller.AnyControlAxisDown("ver", -1))
			{
				this.MovePointer(arcadePlayer, DOWN);
			}
		}
	}

	/// <summary>
	/// Hands control to the human's next owned bot, if there is one: curBotIdx advances, and the
	/// bot's pointer becomes selectable and reappears on the avatar it last had. With no further
	/// bot, nothing changes.
	/// </summary>
	private void NextBotTurn(Controller human)
	{
		if (human.curBotIdx + 1 < human.ownedBots.Count)
		{
			human.curBotIdx++;
			human.ownedBots[human.curBotIdx].pointer.SetState(CharPointer.SELECTCHARACTER);
			this.HoverCharacter(human.ownedBots[human.curBotIdx], human.ownedBots[human.curBotIdx].pointer.avaIdx, 0.4f);
		}
	}


    /// <summary>
    /// Steps control back one chooser. For a human at -1, or botsOwner at 0 (its own pick is never
    /// used), BACK leaves the screen instead. Otherwise, for example, curBotIdx 1 becomes 0: bot 1
    /// is hidden and set to CANTSELECT, and bot 0 reappears with its previous pick released so it
    /// chooses again.
    /// </summary>
    private void PrevBotTurn(Controller human)
    {
        if (this.botsOwner == null && human.curBotIdx <= -1 || this.botsOwner != null && human.curBotIdx <= 0)
        {
            this.Back();
            return;
        }
        human.curBotIdx--;
        Controller controller = human.ownedBots[human.curBotIdx + 1];
        controller.pointer.SetState(CharPointer.CANTSELECT);
        this.HoverCharacter(controller, -1, 0.16f);
        if (human.curBotIdx == -1)
        {
            controller = human;
        }
        else
        {
            controller = human.ownedBots[human.curBotIdx];
        }
        this.HoverCharacter(controller, controller.pointer.avaIdx, 0.4f);
        this.DeselectCharacter(controller);
    }

    /// <summary>
    /// controllerChange sends the screen back to TeamSelect, and it is checked even before
    /// activation. Stars, random cycling and input only run once Activate sets isActive;
    /// EndSelecting or Back clearing it stops them.
    /// </summary>
    private void Update()
    {
        if (GameData.instance.controllerChange && !GameData.instance.isArcade)
        {
            Close("TeamSelect", 0.25f);
        }
        if (!isActive)
        {
            return;
        }
        SpawnStars();
        RandomTick();
        if (GameData.instance.isArcade)
        {
            GetInputArcade();
        }
        else if (botsOwner != null)
        {
            GetInput(botsOwner, true);
        }
        else
        {
            // Each non-bot controller in either list reads its own input; bots move only through
            // their owning human.
            foreach (Controller human in GameData.instance.players[0])
            {
                if (human.id != Controller.BOT)
                {
                    GetInput(human);
                }
            }
            foreach (Controller human in GameData.instance.players[1])    
            {
                if (human.id != Controller.BOT)
                {
                    GetInput(human);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

	/// <summary>
	/// Shares randomCounter with RandomTick and runs first in Update, so a star spawns in each
	/// frame where the counter has run out, about every 0.04 s. The star starts at the point
	/// returned by Calc.RotatePoint for a random whole angle from 0 to 359, flies to the origin
	/// while shrinking to zero over 0.4 to 0.8 s, and then receives End.
	/// </summary>
	private void SpawnStars()
	{
		if (this.randomCounter <= 0f)
		{
			Vfx vfx = VfxManager.instance.GetVfx(VfxManager.CHARSTAR);
			vfx.transform.position = Calc.RotatePoint(Vector2.zero, new Vector2(0f, 28f), UnityEngine.Random.Range(0, 360));
			float size = UnityEngine.Random.Range(1, 2);
			float moveTime = UnityEngine.Random.Range(0.4f, 0.8f);
			vfx.transform.localScale = new Vector2(size, size);
			vfx.Begin();
			iTween.MoveTo(vfx.gameObject, iTween.Hash(new object[]
			{
				"x",
				0,
				"y",
				0,
				"time",
				moveTime,
				"easetype",
				iTween.EaseType.linear
			}));
			iTween.ScaleTo(vfx.gameObject, iTween.Hash(new object[]
			{
				"scale",
				new Vector3(0f, 0f, 0f),
				"time",
				moveTime,
				"easetype",
				iTween.EaseType.linear,
				"oncomplete",
				"End"
			}));
		}
	}

	/// <summary>
	/// Every 0.04 s, each controller on a random slot shows a different random unlocked character;
	/// its portrait and name change, but charId stays 99. Draws use indices 1 to Count-1 of
	/// unlockedCharIds, so the first entry never appears. The retry loop needs at least one
	/// candidate whose data name differs from the name currently shown.
	/// </summary>
	private void RandomTick()
	{
		if (this.randomCounter <= 0f)
		{
			if (this.randomCons.Count != 0)
			{
				SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
			}
			this.randomCounter = 0.04f;
			foreach (Controller controller in this.randomCons)
			{
				int charId;
				do
				{
					charId = this.unlockedCharIds[UnityEngine.Random.Range(1, this.unlockedCharIds.Count)];
				}
				while (GameData.instance.data.characters[charId].charName == controller.pointer.textName.text);
				// Mugshot sprites come in team pairs: charId*2 for team 1 and charId*2+1
				// otherwise, so charId 3 on team -1 gives sprite 7.
				controller.pointer.mugShot.SetSprite(charId * 2 + ((controller.teamId == 1) ? 0 : 1), false);
				controller.pointer.textName.text = TextData.instance.charData.character[charId].name;
			}
		}
		else
		{
			this.randomCounter -= Time.deltaTime;
		}
	}

	private void ShowBotLevel(Controller con)
	{
		con.pointer.botLevel.gameObject.SetActive(true);
	}

	private void HideBotLevel(Controller con)
	{
		con.pointer.botLevel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Steps the bot level and wraps it within 1 to 5: at 5, RIGHT gives 6, which wraps to 1; at 1,
	/// LEFT gives 0, which wraps to 5. The zero-distance MoveBy with a 0.16 s delay is a timer that
	/// calls StopSliding on this object.
	/// </summary>
	private void ChangeBotLevel(Controller con, int dir)
	{
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
		con.isSliding = true;
		iTween.MoveBy(con.pointer.gameObject, iTween.Hash(new object[]
		{
			"x",
			0,
			"time",
			0,
			"delay",
			0.16f,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"StopSliding",
			"oncompleteparams",
			con
		}));
		int maxLevel = 5;
		if (dir == LEFT)
		{
			con.botLevel--;
		}
		else if (dir == RIGHT)
		{
			con.botLevel++;
		}


		if (con.botLevel < 1)
		{
			con.botLevel = maxLevel;
		}
		else if (con.botLevel > maxLevel)
		{
			con.botLevel = 1;
		}
		con.pointer.botLevel.textLevel.text = "LVL: " + con.botLevel;
	}

	private void ShowBgmSelect(Controller con)
	{
		con.pointer.bgm.gameObject.SetActive(true);
	}

	private void HideBgmSelect(Controller con)
	{
		con.pointer.bgm.gameObject.SetActive(false);
	}


    /// <summary>
    /// Toggles between BgmType[0] and BgmType[1] and shows the choice in the first label, but only
    /// for RADEN or a character whose charWin entry is set. For other characters only the sound and
    /// the slide lock happen.
    /// </summary>
    private void ChangeBgmType(Controller con)
    {
        print("char id " + con.charId);

        con.isSliding = true;
        iTween.MoveBy(con.pointer.gameObject, iTween.Hash(new object[]
        {
            "x",
            0,"time",
            0,
            "delay",
            0.16f,
            "oncompletetarget",
            base.gameObject,
            "oncomplete",
            "StopSliding",
            "oncompleteparams",
            con
        }));
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
        ArabicText abrText = con.pointer.bgm.bgmText[0].GetComponent<ArabicText>();
        if (con.charId == ArcadeEnemy.RADEN || SaveData.instance.data.charWin[con.charId]) {
			if (con.selectedBGMType == con.BgmType[0])
				con.selectedBGMType = con.BgmType[1];
			else
				con.selectedBGMType = con.BgmType[0];

			con.pointer.bgm.bgmText[0].text = con.selectedBGMType;
		}
		print("telah terganti mode " + con.selectedBGMType);
    }

	/// <summary>
	/// Navigates the avatar grid: top row 0 to 6 with random slot 3, bottom row 7 to 11 with random
	/// slot 9, and slot 12 reachable only when radenUnlocked. Vertical moves pair i with i+6 (2
	/// with 8); slots 3 and 9 have no vertical move, 0 drops to 12 (or to 7 when 12 is locked), 6
	/// drops to 11, and 12 goes up to 0. Left and right step by one and wrap within each row, with
	/// 12 placed between 11 and 7 when unlocked.
	/// </summary>
	private void MovePointer(Controller con, int dir)
	{
		if (dir == UP)
		{
			if (con.pointer.avaIdx >= 7 && con.pointer.avaIdx <= 11 && con.pointer.avaIdx != 9)
			{
				this.HoverCharacter(con, con.pointer.avaIdx - 6, 0.16f);
				return;
			}
			if (con.pointer.avaIdx == 12)
			{
				this.HoverCharacter(con, 0, 0.16f);
				return;
			}
		}
		else if (dir == DOWN)
		{
			if (con.pointer.avaIdx >= 1 && con.pointer.avaIdx <= 5 && con.pointer.avaIdx != 3)
			{
				this.HoverCharacter(con, con.pointer.avaIdx + 6, 0.16f);
				return;
			}
			if (con.pointer.avaIdx == 0)
			{
				if (this.radenUnlocked)
				{
					this.HoverCharacter(con, 12, 0.16f);
					return;
				}
				this.HoverCharacter(con, 7, 0.16f);
				return;
			}
			else if (con.pointer.avaIdx == 6)
			{
				this.HoverCharacter(con, 11, 0.16f);
				return;
			}
		}
		else if (dir == LEFT)
		{
			if (con.pointer.avaIdx == 0)
			{
				this.HoverCharacter(con, 6, 0.16f);
				return;
			}
			if (con.pointer.avaIdx == 7)
			{
				if (this.radenUnlocked)
				{
					this.HoverCharacter(con, 12, 0.16f);
					return;
				}
				this.HoverCharacter(con, 11, 0.16f);
				return;
			}
			else if (con.pointer.avaIdx == 12)
			{
				this.HoverCharacter(con, 11, 0.16f);
				return;
			}
			else
			{
				this.HoverCharacter(con, con.pointer.avaIdx - 1, 0.16f);
			}
		}
		else if (dir == RIGHT)
		{
			if (con.pointer.avaIdx == 6)
			{
				this.HoverCharacter(con, 0, 0.16f);
				return;
			}
			if (con.pointer.avaIdx == 11)
			{
				if (this.radenUnlocked)
				{
					this.HoverCharacter(con, 12, 0.16f);
					return;
				}
				this.HoverCharacter(con, 7, 0.16f);
				return;
			}
			else if (con.pointer.avaIdx == 12)
			{
				this.HoverCharacter(con, 7, 0.16f);
				return;
			}
			else
			{
				this.HoverCharacter(con, con.pointer.avaIdx + 1, 0.16f);
			}
		}
	}

	/// <summary>
	/// Moves a controller's pointer to avatar avaIdx and shows that character; with -1 it hides the
	/// pointer instead. The team's hover on the previous avatar is cleared first, using a negative
	/// team code. A slideDur of 0 places the pointer without sound, as Init and the random pick do.
	/// With -1, avaIdx is kept, so a later call can restore the pointer where it was.
	/// </summary>
	private void HoverCharacter(Controller con, int avaIdx, float slideDur = 0.16f)
	{
		this.avatars[con.pointer.avaIdx].SetHover(-1 * ((con.teamId == 1) ? 1 : 2));
		if (avaIdx == -1)
		{
			if (this.randomCons.IndexOf(con) != -1)
			{
				this.randomCons.Remove(con);
			}
			con.pointer.textName.text = string.Empty;
			con.pointer.textControl.DOFade(0f, 0f);
			con.pointer.SetState(CharPointer.CANTSELECT);
			con.pointer.mugShot.sr.enabled = false;
			this.ShowStats(con, true);
			return;
		}
		if (slideDur != 0f)
		{
			SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
		}
		con.pointer.mugShot.sr.enabled = true;
		if (avaIdx == 12)
		{
			this.avatars[avaIdx].gameObject.SetActive(true);
		}
		con.isSliding = true;
		iTween.MoveBy(con.pointer.gameObject, iTween.Hash(new object[]
		{
			"x",
			0,
			"time",
			0,
			"delay",
			slideDur,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"StopSliding",
			"oncompleteparams",
			con
		}));
		con.charId = this.avatars[avaIdx].id;
		con.pointer.avaIdx = avaIdx;
		// Slots 3 and 9 count as centre, slots 0 to 2, 7, 8 and 12 as left, and the rest as right;
		// SetPos receives this, and the offsets below use it.
		if (avaIdx == 3 || avaIdx == 9)
		{
			con.pointer.SetPos(CharPointer.CENTER);
		}
		else if (avaIdx <= 2 || avaIdx == 7 || avaIdx == 8 || avaIdx == 12)
		{
			con.pointer.SetPos(CharPointer.LEFT);
		}
		else
		{
			con.pointer.SetPos(CharPointer.RIGHT);
		}
		// Each player number sits in its own corner of the avatar: 1 top-left, 2 top-right, 3
		// bottom-left, and 4 or 0 bottom-right. The pointer's edge is aligned with the avatar's
		// sprite edge and pushed 0.2 outward, then nudged 0.4 or 0.8 depending on pos. For player
		// 1, an avatar at x 0 with half-width 1 and a pointer half-width of 0.3 give -1 + 0.3 -
		// 0.2 = -0.9, or -0.5 on a right-side avatar.
		float x = 0f;
		float y = 0f;
		if (con.playerNumber == 1)
		{
			x = this.avatars[avaIdx].transform.position.x - this.avatars[avaIdx].sr.bounds.extents.x + con.pointer.sr.bounds.extents.x - 0.2f;
			y = this.avatars[avaIdx].transform.position.y + this.avatars[avaIdx].sr.bounds.extents.y - con.pointer.sr.bounds.extents.y + 0.2f;
			if (con.pointer.pos == CharPointer.RIGHT)
			{
				x += 0.4f;
			}
		}
		else if (con.playerNumber == 2)
		{
			x = this.avatars[avaIdx].transform.position.x + this.avatars[avaIdx].sr.bounds.extents.x - con.pointer.sr.bounds.extents.x + 0.2f;
			y = this.avatars[avaIdx].transform.position.y + this.avatars[avaIdx].sr.bounds.extents.y - con.pointer.sr.bounds.extents.y + 0.2f;
			if (con.pointer.pos == CharPointer.LEFT)
			{
				x -= 0.4f;
			}
		}
		else if (con.playerNumber == 3)
		{
			x = this.avatars[avaIdx].transform.position.x - this.avatars[avaIdx].sr.bounds.extents.x + con.pointer.sr.bounds.extents.x - 0.2f;
			y = this.avatars[avaIdx].transform.position.y - this.avatars[avaIdx].sr.bounds.extents.y + con.pointer.sr.bounds.extents.y - 0.2f;
			if (con.pointer.pos == CharPointer.LEFT)
			{
				x += 0.4f;
			}
			else if (con.pointer.pos == CharPointer.CENTER)
			{
				x += 0.8f;
			}
		}
		else if (con.playerNumber == 4 || con.playerNumber == 0)
		{
			x = this.avatars[avaIdx].transform.position.x + this.avatars[avaIdx].sr.bounds.extents.x - con.pointer.sr.bounds.extents.x + 0.2f;
			y = this.avatars[avaIdx].transform.position.y - this.avatars[avaIdx].sr.bounds.extents.y + con.pointer.sr.bounds.extents.y - 0.2f;
			if (con.pointer.pos == CharPointer.RIGHT)
			{
				x -= 0.4f;
			}
			else if (con.pointer.pos == CharPointer.CENTER)
			{
				x -= 0.8f;
			}
		}
		con.pointer.transform.position = new Vector2(x, y);
		// Id 99 marks the random slots; a controller there joins randomCons so RandomTick cycles
		// its portrait. A locked character shows a locked portrait and the name LOCKED, and gets
		// no team hover.
		if (con.charId == 99)
		{
			if (this.randomCons.IndexOf(con) == -1)
			{
				this.randomCons.Add(con);
			}
		}
		else
		{
			if (this.randomCons.IndexOf(con) != -1)
			{
				this.randomCons.Remove(con);
			}
			if (this.unlockedCharIds.IndexOf(con.charId) != -1)
			{
				con.pointer.mugShot.SetSprite(con.charId * 2 + ((con.teamId == 1) ? 0 : 1), false);
				con.pointer.textName.text = TextData.instance.charData.character[con.charId].name;
				this.avatars[avaIdx].SetHover((con.teamId == 1) ? 1 : 2);
			}
			else
			{
				con.pointer.mugShot.SetSprite(con.charId, true);
				con.pointer.textName.text = "LOCKED";
			}
		}
		// Slot 3 takes state 1 while any controller is on a random slot, and state 0 otherwise.
		this.avatars[3].SetState((this.randomCons.Count == 0) ? 0 : 1);
		// From() tweens the name label in from three times its local x over 0.14 s; the mugshot
		// likewise slides in from three times its world x.
		con.pointer.textName.rectTransform.DOMoveX(con.pointer.textName.rectTransform.localPosition.x * 3f, 0.14f, false).From<Tweener>().SetEase(Ease.OutQuad);
		con.pointer.textControl.DOFade(1f, 0f);
		iTween.MoveFrom(con.pointer.mugShot.gameObject, iTween.Hash(new object[]
		{
			"x",
			con.pointer.mugShot.transform.position.x * 3f,
			"time",
			0.14f,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		this.ShowStats(con, false);
	}

	/// <summary>
	/// textStats is split in halves, the first for team 1 and the second for the other team, each
	/// holding POWER to ULTRANAME in order; frameStats and barStats share this indexing, and
	/// ULTRANAME has no bar. Stats only show in one-versus-one. hide=true or any other mode blanks
	/// the team's half and resets its bars to zero width, so the next show grows from zero. With 10
	/// texts, team -1 and j 2 give statIdx 7, and 7 % 5 = 2 is RANGE.
	/// </summary>
	private void ShowStats(Controller con, bool hide = false)
	{
		if (GameData.instance.versusType != GameData.ONEVONE || hide)
		{
			for (int i = 0; i < this.textStats.Length / 2; i++)
			{
				int statIdx = i + ((con.teamId == 1) ? 0 : (this.textStats.Length / 2));
				this.textStats[statIdx].gameObject.SetActive(false);
				if (statIdx % (this.textStats.Length / 2) != ULTRANAME)
				{
					this.barStats[statIdx].transform.localScale = new Vector2(0f, 1f);
					this.frameStats[statIdx].SetActive(false);
					this.barStats[statIdx].SetActive(false);
				}
			}
			return;
		}
		for (int j = 0; j < this.textStats.Length / 2; j++)
		{
			int statIdx = j + ((con.teamId == 1) ? 0 : (this.textStats.Length / 2));
			// Hide stats if no avatar is hovered, the character is locked or the random slot is hovered
			if (con.pointer.avaIdx == -1 || this.unlockedCharIds.IndexOf(con.charId) == -1 || con.charId == 99)
			{
				this.textStats[statIdx].gameObject.SetActive(false);
				if (statIdx % (this.textStats.Length / 2) != ULTRANAME)
				{
					this.barStats[statIdx].transform.localScale = new Vector2(0f, 1f);
					this.frameStats[statIdx].SetActive(false);
					this.barStats[statIdx].SetActive(false);
				}
			}
			else
			{
				// Otherwise, show stats
				this.textStats[statIdx].gameObject.SetActive(true);
				if (statIdx % (this.textStats.Length / 2) != ULTRANAME)
				{
					this.frameStats[statIdx].SetActive(true);
					this.barStats[statIdx].SetActive(true);
				}
				// Each bar maps a stat onto a 0-to-1 width: initPower 16 to 38 (27 gives 0.5),
				// moveSpeed 15 to 39, collision area 27 to 54, and smashActive from 0.5 down to
				// 0.1, so a shorter active time fills more of the ASPD bar.
				float barScale = 0f;
				switch (statIdx % (this.textStats.Length / 2))
				{
				case POWER:
					barScale = (GameData.instance.data.characters[con.charId].initPower - 16f) / 22f;
					break;
				case SPEED:
					barScale = (GameData.instance.data.characters[con.charId].moveSpeed - 15f) / 24f;
					break;
				case RANGE:
					barScale = (GameData.instance.data.characters[con.charId].collWidth * GameData.instance.data.characters[con.charId].collHeight - 27f) / 27f;
					break;
				case ASPD:
					barScale = (0.5f - GameData.instance.data.characters[con.charId].smashActive) / 0.4f;
					break;
				case ULTRANAME:
					// Set the ultra name at the case 4 = ultra
					this.textStats[statIdx].text = TextData.instance.charData.character[con.charId].ultraName;
					break;
				}
				// Do the scaling of stats value sizes
				if (statIdx % (this.textStats.Length / 2) != ULTRANAME)
				{
					iTween.ScaleTo(this.barStats[statIdx], new Vector3(barScale, 1f, 1f), 0.4f);
				}
			}
		}
	}


	/// <summary>
	/// Claims the hovered character for the controller. Locked avatars are ignored, and so are
	/// avatars already held by this team (state equal to teamState) or by both teams (3). A
	/// character picked by the other team can still be taken, and its state then becomes 3.
	/// </summary>
	private void SelectCharacter(Controller con)
	{
		if (this.unlockedCharIds.IndexOf(this.avatars[con.pointer.avaIdx].id) == -1)
		{
			return;
		}
		int teamState = (con.teamId == 1) ? 1 : 2;
		// On a random slot, a candidate is any unlocked, non-random avatar this team has not
		// claimed. One is hovered silently and then selected through the normal path below. At
		// least one candidate must exist, because an empty list still yields index 0.
		if (con.charId == 99)
		{
			con.pointer.textName.color = this.teamColors[(con.teamId == 1) ? 0 : 1];
			con.pointer.textControl.color = con.pointer.textName.color;
			List<int> candidates = new List<int>();
			for (int i = 0; i < this.avatars.Length; i++)
			{
				if (this.unlockedCharIds.IndexOf(this.avatars[i].id) != -1 && this.avatars[i].id != 99 && this.avatars[i].state != teamState && this.avatars[i].state != 3)
				{
					candidates.Add(i);
				}
			}
			this.HoverCharacter(con, candidates[UnityEngine.Random.Range(0, candidates.Count)], 0f);
			this.SelectCharacter(con);
			return;
		}
		if (this.avatars[con.pointer.avaIdx].state == teamState || this.avatars[con.pointer.avaIdx].state == 3)
		{
			return;
		}
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);
		SoundManager.instance.PlayDelayedSfx(this.sfxChar[this.avatars[con.pointer.avaIdx].id], 0.2f);
		con.pointer.textName.color = this.teamColors[(con.teamId == 1) ? 0 : 1];
		con.pointer.textControl.color = con.pointer.textName.color;
		// Non-arcade humans go on to music choice for RADEN or a won character. Otherwise the
		// first BGM type is confirmed, the first owned bot is started and READY is shown. Arcade
		// humans are done at once, and bots move on to setting their level.
		if (con.id != Controller.BOT) {
			if (!GameData.instance.isArcade) {
				if (con.charId == ArcadeEnemy.RADEN || SaveData.instance.data.charWin[con.charId])
				{
					print("enter select music");
					this.ShowBgmSelect(con);
					con.pointer.SetState(CharPointer.SELECTMUSIC);
				}
				else
				{
					print("all selected");
					con.selectedBGMType = con.BgmType[0];
					this.ConfirmMusic(con, false);
					this.NextBotTurn(con);
					con.pointer.textReady.gameObject.SetActive(true);
					con.pointer.SetState(CharPointer.ALLSELECTED);
					this.AllSelected();
				}
			}
			else
			{
				con.pointer.textReady.gameObject.SetActive(true);
				con.pointer.SetState(CharPointer.ALLSELECTED);
				this.AllSelected();
			}
		}
		else
		{
			con.pointer.SetState(CharPointer.ADJUSTBOTLEVEL);
			this.ShowBotLevel(con);
		}
		// Given the state codes used in this class, any state other than 0 here is the other
		// team's code, so it becomes 3 for both; 0 becomes this team's code (1 for team 1, 2
		// otherwise).
		if (this.avatars[con.pointer.avaIdx].state == 0)
		{
			this.avatars[con.pointer.avaIdx].SetState((con.teamId == 1) ? 1 : 2);
		}
		else
		{
			this.avatars[con.pointer.avaIdx].SetState(3);
		}
		this.avatars[con.pointer.avaIdx].SetHover(0);
	}

	/// <summary>
	/// Returns a pointer to character choice and releases its claim. A pointer resting on a random
	/// slot (charId 99) holds no claim, so only its colours and READY are reset. Otherwise the bot
	/// level and music panels are reset and hidden, and the avatar goes from 3 back to the other
	/// team's code (team 1 leaves 2 behind), or from this team's code to 0.
	/// </summary>
	private void DeselectCharacter(Controller con)
	{
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
		if (con.charId == 99)
		{
			con.pointer.SetState(CharPointer.SELECTCHARACTER);
			con.pointer.textName.color = this.white;
			con.pointer.textControl.color = this.white;
			con.pointer.textReady.gameObject.SetActive(false);
			return;
		}
		con.pointer.SetState(CharPointer.SELECTCHARACTER);
		con.pointer.textName.color = this.white;
		con.pointer.textControl.color = this.white;
		con.pointer.textReady.gameObject.SetActive(false);
		con.pointer.botLevel.SetReady(false);
		this.HideBotLevel(con);
		this.resetBGM(con);
		if (this.avatars[con.pointer.avaIdx].state == 3)
		{
			this.avatars[con.pointer.avaIdx].SetState((con.teamId == 1) ? 2 : 1);
		}
		else
		{
			this.avatars[con.pointer.avaIdx].SetState(0);
		}
	}

	/// <summary>
	/// Locks in a bot's level and moves it to SELECTMUSIC. The music panel only opens for RADEN or
	/// a won character; for others, GetInput's fallback branch confirms the default music on the
	/// next frame.
	/// </summary>
	private void ConfirmLevel(Controller con)
	{
		con.pointer.botLevel.SetReady(true);
		if (con.charId == ArcadeEnemy.RADEN || SaveData.instance.data.charWin[con.charId])
		{
			this.ShowBgmSelect(con);
		}
		con.pointer.SetState(CharPointer.SELECTMUSIC);
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);
	}

	/// <summary>
	/// sound is false for automatic confirmations. READY is shown only for humans, and every
	/// confirmation ends in AllSelected, which may close the screen.
	/// </summary>
	private void ConfirmMusic(Controller con, bool sound)
	{
		if (sound)
		{
			SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);
		}
		con.pointer.bgm.SetReady(true);
		if (con.id != Controller.BOT)
		{
			con.pointer.textReady.gameObject.SetActive(true);
		}
		con.pointer.SetState(CharPointer.ALLSELECTED);
		this.AllSelected();
	}

	/// <summary>
	/// Returns the music panel to BgmType[0] with white labels, not ready and hidden, and sets
	/// selectedBGMType back to the first type.
	/// </summary>
	private void resetBGM(Controller con)
	{
		con.pointer.bgm.bgmText[0].color = this.white;
		con.pointer.bgm.bgmText[1].color = this.white;
		con.pointer.bgm.bgmText[0].text = con.BgmType[0];
		con.selectedBGMType = con.BgmType[0];
		con.pointer.bgm.SetReady(false);
		con.pointer.bgm.gameObject.SetActive(false);
	}

	/// <summary>
	/// Backs out of music choice. A bot returns to level adjustment with its level unlocked; a
	/// human returns to character choice and releases its avatar claim by the same rule as
	/// DeselectCharacter.
	/// </summary>
	private void DeselectMusic(Controller con)
	{
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
		this.resetBGM(con);
		if (con.id == Controller.BOT)
		{
			con.pointer.SetState(CharPointer.ADJUSTBOTLEVEL);
			con.pointer.botLevel.SetReady(false);
			return;
		}
		con.pointer.SetState(CharPointer.SELECTCHARACTER);
		this.avatars[con.pointer.avaIdx].SetState((this.avatars[con.pointer.avaIdx].state == 3) ? ((con.teamId == 1) ? 2 : 1) : 0);
	}

	/// <summary>
	/// Closes the screen only when every human and every bot pointer is ALLSELECTED; a single
	/// pointer still choosing keeps it open.
	/// </summary>
	private void AllSelected()
	{
		bool allReady = true;
		foreach (Controller human in this.humans)
		{
			if (human.pointer.state != CharPointer.ALLSELECTED)
			{
				allReady = false;
			}
		}
		foreach (Controller bot in this.bots)
		{
			if (bot.pointer.state != CharPointer.ALLSELECTED)
			{
				allReady = false;
			}
		}
		if (allReady)
		{
			this.EndSelecting();
		}
	}

	/// <summary>
	/// Several paths can reach AllSelected, so the isActive check makes this run only once. In
	/// arcade it resets arcadeCurStage to -1 and opens the prologue Story. Otherwise it plays the
	/// versus effects, fades the BGM over 2.6 s and opens Gameplay after 1.4 s.
	/// </summary>
	private void EndSelecting()
	{
		if (!this.isActive)
		{
			return;
		}
		this.isActive = false;
		if (GameData.instance.isArcade)
		{
			GameData.instance.arcadeCurStage = -1;
			Story.type = Story.PROLOGUE;
			this.Close("Story", 1.4f);
			return;
		}
		Controller.StartVibrationAll("Versus", 1f);
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxVersus);
		this.vfxVs.SetActive(true);
		SoundManager.instance.FadeOutBgm(2.6f);
		this.Close("Gameplay", 1.4f);
	}

	/// <summary>
	/// Clears isActive so no further input is read, then after 0.2 s goes to MainMenu in arcade or
	/// to StageSelect otherwise.
	/// </summary>
	private void Back()
	{
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
		this.isActive = false;
		if (GameData.instance.isArcade)
		{
			this.Close("MainMenu", 0.2f);
			return;
		}
		this.Close("StageSelect", 0.2f);
	}

	/// <summary>
	/// Passes 1 as the last argument to ScreenTransititon.Close only for Gameplay in expo or demo
	/// builds, and 0 in every other case.
	/// </summary>
	private void Close(string scene, float delay = 0f)
	{
		if (scene == "Gameplay")
		{
			if (Constant.EXPOMODE || Constant.DEMOMODE)
			{
				ScreenTransititon.instance.Close(scene, delay, 1);
				return;
			}
		}
		ScreenTransititon.instance.Close(scene, delay, 0);
	}

	/// <summary>
	/// Receives the iTween oncomplete timers set up by hover, level and music changes, and
	/// re-enables movement for that controller.
	/// </summary>
	private void StopSliding(Controller con)
	{
		con.isSliding = false;
	}

	/// <summary>
	/// Direction codes used by MovePointer and ChangeBotLevel.
	/// </summary>
	public const int UP = 0;

	public const int DOWN = 1;

	public const int LEFT = 2;

	public const int RIGHT = 3;

	/// <summary>
	/// Positions of each stat within a team's half of textStats, frameStats and barStats.
	/// </summary>
	public const int POWER = 0;

	public const int SPEED = 1;

	public const int RANGE = 2;

	public const int ASPD = 3;

	public const int ULTRANAME = 4;

	/// <summary>
	/// Indexed by UI slot: even slots for team list 0 and odd slots for team list 1. textControl,
	/// textReady, botLevel, mugShot and bgmSelect use the same indexing.
	/// </summary>
	public Text[] textName;

	private ArabicText[] arabName;

	public Text[] textControl;

	public Text[] textReady;

	public Text[] textStats;

	public GameObject[] frameStats;

	public GameObject[] barStats;

	public BotLevel[] botLevel;

	[SerializeField]
	private Transform[] botLeftArrow;

	[SerializeField]
	private Transform[] botRightArrow;

	public MugShot[] mugShot;

	public BgmSelect[] bgmSelect;

	[SerializeField]
	private Transform[] bgmLeftArrow;

	[SerializeField]
	private Transform[] bgmRightArrow;

	public GameObject[] blackLines;

	public GameObject[] nets;

	public BlackRibbon blackRibbon;

	public GameObject labelCharSelect;

	/// <summary>
	/// Slots 0 to 6 form the top row, 7 to 11 the bottom row, and 12 is the extra slot; their ids
	/// come from avatarOrder in Awake.
	/// </summary>
	public Avatar[] avatars;

	public CharPointer charPointerPre;

	public GameObject vfxVs;

	public AudioClip[] sfxChar;

	private bool isActive;

	/// <summary>
	/// Pointers spawned by Init, one list per team list.
	/// </summary>
	private List<CharPointer>[] pointers = new List<CharPointer>[2];

	private List<Controller> humans = new List<Controller>();

	private List<Controller> bots = new List<Controller>();

	/// <summary>
	/// Set only when no human is present; Update then feeds all input through it with anyCon true.
	/// </summary>
	private Controller botsOwner;

	/// <summary>
	/// Countdown shared by SpawnStars and RandomTick, reset to 0.04 s.
	/// </summary>
	private float randomCounter;

	/// <summary>
	/// Controllers currently on a random slot; RandomTick cycles their display, and slot 3's state
	/// follows whether this list is empty.
	/// </summary>
	private List<Controller> randomCons = new List<Controller>();

	private Color white = new Color(1f, 1f, 1f);

	/// <summary>
	/// Index 0 is team 1's name colour, index 1 the other team's.
	/// </summary>
	private Color[] teamColors = new Color[]
	{
		new Color(0.8117647f, 0.16078432f, 0.972549f),
		new Color(1f, 0.94509804f, 0.07058824f)
	};

	/// <summary>
	/// Character id for each avatar slot; 99 marks the two random slots, 3 and 9.
	/// </summary>
	private List<int> avatarOrder = new List<int>
	{
		7,
		4,
		2,
		99,
		3,
		8,
		1,
		6,
		0,
		99,
		5,
		9,
		10
	};

	/// <summary>
	/// Copy of GameData's unlocked ids, plus RADEN when it is unlocked here; used for lock checks
	/// and random draws.
	/// </summary>
	private List<int> unlockedCharIds = new List<int>();

	private bool radenUnlocked;

	[SerializeField]
	private Text[] power;

	[SerializeField]
	private Text[] speed;

	[SerializeField]
	private Text[] atk_range;

	[SerializeField]
	private Text[] atk_speed;

	[SerializeField]
	private Text[] statustext;

	/// <summary>
	/// Filled in Awake with the ArabicText components of the matching stat text arrays.
	/// </summary>
	private ArabicText[] arabPower;
	private ArabicText[] arabSpeed;
	private ArabicText[] arabAtkR;
	private ArabicText[] arabAtkS;
	private ArabicText[] arabStatus;

	/// <summary>
	/// charTC and ultraTC are filled at runtime by SetupTextComponent from textName and textStats;
	/// bgmTC is only read here.
	/// </summary>
	[SerializeField]
	private TextComponent[] charTC;

	[SerializeField]
	private TextComponent[] ultraTC;

	[SerializeField]
	private TextComponent[] bgmTC;
}
