/*
 * Runs the team-assignment screen: each controller gets an icon flanked by two arrows in a central
 * column, and horizontal input slides that icon into a red or blue slot or back to the centre.
 * Awake builds the icons, arrows and slot limits, starts staggered intro tweens and only enables
 * input through Activate after 1.8 s. Update turns input into ChangeTeam calls, which keep
 * GameData.instance.players, each controller's teamId and the visible textCom labels in step.
 * Confirm fills empty slots with bot controllers, numbers the human players and loads stage
 * selection, while a controller change rebuilds everything through ResetIcons.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

// Script for team selection scene

public class TeamSelect : MonoBehaviour {

	/// <summary>
	/// Slot labels are indexed as team list plus slot times two: 0 and 1 are the first slots of
	/// lists 0 and 1, and 2 and 3 are their second slots. A label is hidden while an icon sits on
	/// it.
	/// </summary>
	public Text[] textCom;
	public GameObject[] blackLines;
	public Text[] textTeam, textColor;
	private ArabicText[] arabTeam, arabColor;
	public GameObject iconControlPre, arrowPre;
	public Sprite[] iconControlSprites;
	public BlackRibbon blackRibbon;

	/// <summary>
	/// Parallel to GameData.instance.controllers by index; iconPos holds each icon's home spot in
	/// the centre column, used when it returns to teamId 0.
	/// </summary>
	private List<GameObject> iconControl = new List<GameObject>();
	private List<Vector2> iconPos = new List<Vector2>();
	/// <summary>
	/// Two arrows per controller: the left one at index 2i and the mirrored right one at 2i+1.
	/// </summary>
	private List<UiArrow> arrows = new List<UiArrow>();
	private float iconDist = 4f;
	/// <summary>
	/// Input gate, false during the intro, after Confirm or Back, and while ResetIcons rebuilds.
	/// </summary>
	private bool isActive;
	/// <summary>
	/// Per-controller lock that stays set from a ChangeTeam call until its icon tween calls
	/// StopSliding, so one press moves only one step.
	/// </summary>
	private bool[] isSliding;
	private int[] maxPlayers = new int[2];		// 0 = red, 1 = blue
	private TextComponent[] TCteam, TCcolor;

	void Awake(){
		arabTeam = new ArabicText[textTeam.Length];
		arabColor = new ArabicText[textColor.Length];
		for(int i = 0; i < textTeam.Length; i++){
			arabTeam[i] = textTeam[i].GetComponent<ArabicText>();
			arabColor[i] = textColor[i].GetComponent<ArabicText>();
		}

		SoundManager.instance.PlayBgm(SoundManager.instance.bgmMenu, false);

		ScreenTransititon.instance.Open();

		InitIconControl();
		InitArrows();
		InitTeam();

		// Each line starts 35 units to the side and eases back to its placed position after 1 s;
		// the DOTween From() calls below do the same for the text.
		iTween.MoveFrom(blackLines[0], iTween.Hash("x",-35,"time",0.4f,"easetype",iTween.EaseType.easeOutQuad,"delay",1f));
		iTween.MoveFrom(blackLines[1], iTween.Hash("x",35,"time",0.4f,"easetype",iTween.EaseType.easeOutQuad,"delay",1f));

		textTeam[0].rectTransform.DOMoveX(-30,0.8f).From().SetEase(Ease.OutQuad).SetDelay(1f);
		textTeam[1].rectTransform.DOMoveX(30,0.8f).From().SetEase(Ease.OutQuad).SetDelay(1f);

		textColor[0].rectTransform.DOMoveX(-30,1.2f).From().SetEase(Ease.OutExpo).SetDelay(1.1f);
		textColor[1].rectTransform.DOMoveX(30,1.2f).From().SetEase(Ease.OutExpo).SetDelay(1.1f);
	
		blackRibbon.showLR = true;
		// A zero-distance, zero-duration move that serves only to call Show on the ribbon after
		// 1.2 s.
		iTween.MoveBy(blackRibbon.gameObject,iTween.Hash("x",0,"time",0,"delay",1.2f,"oncomplete","Show"));

		// Input opens at 1.8 s, after every intro tween has started; labels get their text and
		// font at 1 s, just as they start sliding in.
		Invoke("Activate",1.8f);
		Invoke("InitTextComponent",1f);
		Invoke("ShowStartApplet",1.2f);
	}

	void ShowStartApplet(){
		// The controller-support applet is skipped when returning from stage selection and is
		// otherwise shown only in Switch mode.
		if(GameData.instance.prevLoadedScene == "StageSelect")  return;
		if(Constant.SWITCHMODE)  GameData.instance.ShowControllerSupport();
	}

	void InitTextComponent(){
		int txtSize = TextData.instance.CustomTxtSize(200,120,120,150,170,150);
		int txtOutline = TextData.instance.GetSmallTextOutlineSize();

		TCteam = new TextComponent[textTeam.Length];
		for(int i = 0; i < textTeam.Length; i++){
			TCteam[i] = textTeam[i].GetComponent<TextComponent>();
			textTeam[i].fontSize = txtSize;
			// Every team label shows the same team[0] string, while the colour labels take team[1]
			// and team[2].
			textTeam[i].text = TextData.instance.data.team[0];
			TCteam[i].Setting(txtOutline);
			textTeam[i].font = TextData.instance.currentFont;
		}	
		TCcolor = new TextComponent[textColor.Length];
		for(int i = 0; i < textTeam.Length; i++){
			TCcolor[i] = textColor[i].GetComponent<TextComponent>();
			textColor[i].fontSize = txtSize;
			textColor[i].text = TextData.instance.data.team[i+1];
			TCcolor[i].Setting(txtOutline);
			textColor[i].font = TextData.instance.currentFont;
		}
	}

	void InitIconControl(){
		// Sized to the controller count even in PS mode, where no icons or arrows are created.
		isSliding = new bool[GameData.instance.controllers.Count];

		if(!Constant.PSMODE){
			// Instantiate control icons and show them
			for(int i = 0; i < GameData.instance.controllers.Count; i++){
				// Every controller starts in the centre, unassigned.
				GameData.instance.controllers[i].teamId = 0;
				GameObject _iconControl = Instantiate(iconControlPre,Vector2.zero,Quaternion.identity);

				// Display appropriate control icon
				if(Constant.SWITCHMODE){
					// The npad style picks a base sprite index, and the controller's slot i is
					// added to it.
					if(GameData.instance.controllers[i].npadStyle == nn.hid.NpadStyle.JoyLeft)
						_iconControl.GetComponent<SpriteRenderer>().sprite = iconControlSprites[14+i];
					else if(GameData.instance.controllers[i].npadStyle == nn.hid.NpadStyle.JoyRight)
						_iconControl.GetComponent<SpriteRenderer>().sprite = iconControlSprites[18+i];
					else if(GameData.instance.controllers[i].npadStyle == nn.hid.NpadStyle.FullKey)
						_iconControl.GetComponent<SpriteRenderer>().sprite = iconControlSprites[2+i];
					else
						_iconControl.GetComponent<SpriteRenderer>().sprite = iconControlSprites[10+i];
				}else{
					if(GameData.instance.controllers[i].id < 2)	_iconControl.GetComponent<SpriteRenderer>().sprite = iconControlSprites[i];
					else	_iconControl.GetComponent<SpriteRenderer>().sprite = iconControlSprites[2+i];
				}

				// Add to list
				iconControl.Add(_iconControl);

				// Set position
				_iconControl.transform.position = new Vector2(0,2+(GameData.instance.controllers.Count-1)*iconDist/2-i*iconDist);
				// The column is centred on y = 2, so three controllers with iconDist 4 land at y =
				// 6, 2 and -2.
				iconPos.Add(_iconControl.transform.position);
			
				// Fades are staggered by 0.15 s per icon.
				iTween.FadeFrom(_iconControl,iTween.Hash("alpha",0,"time",0.4f,"delay",1+i*0.15f));

				isSliding[i] = false;
			}
		}
	}

	void InitArrows(){
		for(int i = 0; i < iconControl.Count; i++){
			// The arrows sit at x = ±5 on their icon's row.
			UiArrow arrowLeft = Instantiate(arrowPre,new Vector2(-5,iconControl[i].transform.position.y),Quaternion.identity).GetComponent<UiArrow>();
			arrowLeft.Animate();
			arrows.Add(arrowLeft);
			iTween.FadeFrom(arrowLeft.gameObject,iTween.Hash("alpha",0,"time",0.4f,"delay",1+i*0.2f));
			UiArrow arrowRight = Instantiate(arrowPre,new Vector2(5,iconControl[i].transform.position.y),Quaternion.identity).GetComponent<UiArrow>();
			arrowRight.transform.localScale = new Vector2(-1,1);
			arrowRight.Animate();
			arrows.Add(arrowRight);
			iTween.FadeFrom(arrowRight.gameObject,iTween.Hash("alpha",0,"time",0.4f,"delay",1+i*0.2f));
		}
	}

	void InitTeam(){
		// Sets each side's slot limit. A one-slot team keeps its first label at y = 2 and pushes
		// its second label aside to x = -40, while a two-slot team puts its first label at y = 4.
		switch(GameData.instance.versusType){
		case GameData.ONEVONE:
			maxPlayers[0] = 1;
			maxPlayers[1] = 1;
			textCom[0].rectTransform.anchoredPosition = new Vector2(textCom[0].rectTransform.anchoredPosition.x,2);
			textCom[1].rectTransform.anchoredPosition = new Vector2(textCom[1].rectTransform.anchoredPosition.x,2);
			textCom[2].rectTransform.anchoredPosition = new Vector2(-40,0);
			textCom[3].rectTransform.anchoredPosition = new Vector2(-40,0);
			break;
		case GameData.TWOVTWO:
			maxPlayers[0] = 2;
			maxPlayers[1] = 2;
			textCom[0].rectTransform.anchoredPosition = new Vector2(textCom[0].rectTransform.anchoredPosition.x,4);
			textCom[1].rectTransform.anchoredPosition = new Vector2(textCom[1].rectTransform.anchoredPosition.x,4);
			textCom[2].rectTransform.anchoredPosition = new Vector2(textCom[2].rectTransform.anchoredPosition.x,0);
			textCom[3].rectTransform.anchoredPosition = new Vector2(textCom[3].rectTransform.anchoredPosition.x,0);
			break;
		case GameData.ONEVTWO:
			maxPlayers[0] = 1;
			maxPlayers[1] = 2;
			textCom[0].rectTransform.anchoredPosition = new Vector2(textCom[0].rectTransform.anchoredPosition.x,2);
			textCom[1].rectTransform.anchoredPosition = new Vector2(textCom[1].rectTransform.anchoredPosition.x,4);
			textCom[2].rectTransform.anchoredPosition = new Vector2(-40,0);
			textCom[3].rectTransform.anchoredPosition = new Vector2(textCom[3].rectTransform.anchoredPosition.x,0);
			break;
		case GameData.TWOVONE:
			maxPlayers[0] = 2;
			maxPlayers[1] = 1;
			textCom[0].rectTransform.anchoredPosition = new Vector2(textCom[0].rectTransform.anchoredPosition.x,4);
			textCom[1].rectTransform.anchoredPosition = new Vector2(textCom[1].rectTransform.anchoredPosition.x,2);
			textCom[2].rectTransform.anchoredPosition = new Vector2(textCom[2].rectTransform.anchoredPosition.x,0);
			textCom[3].rectTransform.anchoredPosition = new Vector2(-40,0);
			break;
		}

		// Fresh lists, together with the teamId reset in InitIconControl, discard any earlier
		// assignment when ResetIcons runs.
		GameData.instance.players[0] = new List<Controller>();
		GameData.instance.players[1] = new List<Controller>();
		// Labels are made invisible at once and then faded in after the intro delay.
		textCom[0].DOFade(0,0);
		textCom[1].DOFade(0,0);
		textCom[2].DOFade(0,0);
		textCom[3].DOFade(0,0);
		textCom[0].DOFade(1,0.4f).SetDelay(1.15f);
		textCom[1].DOFade(1,0.4f).SetDelay(1.15f);
		textCom[2].DOFade(1,0.4f).SetDelay(1.3f);
		textCom[3].DOFade(1,0.4f).SetDelay(1.3f);
	}

	void Activate(){
		isActive = true;
	}

	void Update(){
		if(!isActive)  return;

		// Reset controller if a new one is acquired
		if(GameData.instance.controllerUpdate){
			GameData.instance.controllerUpdate = false;
			// Rebuilds icons, arrows and teams, and blocks input for another 1.8 s.
			ResetIcons();
		}
		// Left/right sliding
		for(int i = 0; i < GameData.instance.controllers.Count; i++){
			// Left raises teamId toward 1 (list 0) and right lowers it toward -1 (list 1); from
			// either side the opposite direction returns the icon to the centre first.
			if(!isSliding[i] && GameData.instance.controllers[i].IsAxisDown("hor",-1)){
				ChangeTeam(i,GameData.instance.controllers[i].teamId+1);
			}else if(!isSliding[i] && GameData.instance.controllers[i].IsAxisDown("hor",1)){
				ChangeTeam(i,GameData.instance.controllers[i].teamId-1);
			}
		}
		// Handle LR buttons
		if(Constant.SWITCHMODE  &&  Controller.AnyControlLRDown()){
			GameData.instance.ShowControllerSupport();
		}
		// Confirm
		else if(Controller.AnyControlButtonDown(Controller.CONFIRM)){
			Confirm();
		}
		// Back to play mode selection
		else if((Controller.AnyControlButtonDown(Controller.BACK) || Input.GetKeyDown(KeyCode.Escape))){
			Back();
		}
	}

	/// <summary>
	/// Moves one controller one step. Targets outside -1..1 and moves into a full team return
	/// before any sound or state change.
	/// </summary>
	void ChangeTeam(int controllerIdx, int _teamId){
		if(_teamId > 1  ||  _teamId < -1)	return;
		// For a target of 0 this yields 1, but the full-team check is skipped then.
		int team2ListIdx = _teamId==1 ? 0 : 1;
		if(_teamId != 0 && GameData.instance.players[team2ListIdx].Count == maxPlayers[team2ListIdx])	return;
		
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
		// Cleared by StopSliding, which the icon's move tween calls on completion with
		// controllerIdx.
		isSliding[controllerIdx] = true;
		Vector2 pos;
		int textComIdx;
		// Move to */empty team
		if(_teamId == 0){
			// Remove from current team's list
			int removeTeam = (GameData.instance.controllers[controllerIdx].teamId==1 ? 0 : 1);
			// This is the highest occupied slot of the team being left. For example, if red holds
			// two players, 0 + 1*2 = 2, so textCom[2] reappears.
			textComIdx = removeTeam + (GameData.instance.players[removeTeam].Count-1)*2;
			GameData.instance.players[removeTeam].Remove(GameData.instance.controllers[controllerIdx]);
			// position
			pos = iconPos[controllerIdx];
			textCom[textComIdx].DOFade(1,0);
			// arrow icon
			iTween.FadeTo(arrows[controllerIdx*2].gameObject,iTween.Hash("alpha",1,"time",0,"delay",0.18f));
			iTween.FadeTo(arrows[controllerIdx*2+1].gameObject,iTween.Hash("alpha",1,"time",0,"delay",0.18f));
			
			// Text label
			if(GameData.instance.players[removeTeam].Count == 1){
				// If one player remains, their icon is moved onto the first slot's label. For
				// example, 2 - 2 = 0 gives textCom[0].
				textComIdx -= 2;
				Vector2 textPos = textCom[textComIdx].rectTransform.anchoredPosition;
				GameObject icon = iconControl[GameData.instance.controllers.IndexOf(GameData.instance.players[removeTeam][0])];
				iTween.MoveTo(icon,iTween.Hash("x",textPos.x, "y",textPos.y, "time",0.1f, "easetype",iTween.EaseType.easeOutQuad));
			}
		// Move to red/blue team
		}else{
			// Add to team's list
			GameData.instance.players[team2ListIdx].Add(GameData.instance.controllers[controllerIdx]);
			// The new member takes the next free slot. For example, the first blue player gets 1 +
			// 0*2 = 1.
			textComIdx = team2ListIdx + (GameData.instance.players[team2ListIdx].Count-1)*2;
			// position
			pos = textCom[textComIdx].rectTransform.anchoredPosition;
			// The label is hidden and the arrows are hidden instantly while the icon occupies the
			// slot.
			textCom[textComIdx].DOFade(0,0);
			iTween.FadeTo(arrows[controllerIdx*2].gameObject,0f,0f);
			iTween.FadeTo(arrows[controllerIdx*2+1].gameObject,0f,0f);
		}
		// Update controller's teamId
		GameData.instance.controllers[controllerIdx].teamId = _teamId;
		// Animate the motion of the icon
		iTween.MoveTo(iconControl[controllerIdx],iTween.Hash("x",pos.x, "y",pos.y, "time",0.2f, "easetype",iTween.EaseType.easeOutQuad,
		                                                     "oncompletetarget",gameObject, "oncomplete","StopSliding", "oncompleteparams",controllerIdx));
	}

	void Confirm(){
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);
		// Further presses are ignored while the scene transition runs.
		isActive = false;

		// Fill any empty spot with bots
		for(int i = GameData.instance.players[0].Count; i < maxPlayers[0]; i++){
			// Bots receive the same teamId mapping ChangeTeam uses: 1 for list 0 and -1 for list
			// 1.
			Controller botController = GameData.instance.CreateBotController();
			botController.teamId = 1;
			GameData.instance.players[0].Add(botController);
		}
		for(int i = GameData.instance.players[1].Count; i < maxPlayers[1]; i++){
			Controller botController = GameData.instance.CreateBotController();
			botController.teamId = -1;
			GameData.instance.players[1].Add(botController);
		}

		// Give each controller a player number for uiMaster text assignment
		int pNumber = 1;
		// Humans are numbered from 1 in the order red slot 0, blue slot 0, red slot 1, blue slot
		// 1, and bots are skipped. For example, in a 2v2 with humans only in red slot 0 and blue
		// slot 1, they get 1 and 2.
		if(GameData.instance.players[0][0].id != Controller.BOT)	GameData.instance.players[0][0].playerNumber = pNumber++;
		if(GameData.instance.players[1][0].id != Controller.BOT)	GameData.instance.players[1][0].playerNumber = pNumber++;
		if(maxPlayers[0]==2 && GameData.instance.players[0][1].id!=Controller.BOT)	GameData.instance.players[0][1].playerNumber = pNumber++;
		// As the last slot, it needs no increment.
		if(maxPlayers[1]==2 && GameData.instance.players[1][1].id!=Controller.BOT)	GameData.instance.players[1][1].playerNumber = pNumber;

		Close ("StageSelect" ,0.2f);
	}

	void Back(){
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
		isActive = false;
		// Expo and demo builds go back to the title; otherwise the screen returns to battle
		// settings.
		if(Constant.EXPOMODE || Constant.DEMOMODE)	Close("Title",0.2f);
		else  Close("BattleSettings",0.2f);
	}

	void Close(string scene, float delay = 0){
		// Loads the given scene through the shared screen transition after the delay.
		ScreenTransititon.instance.Close(scene,delay,0);
	}

	void StopSliding(int idx){
		isSliding[idx] = false;
	}

	void ResetIcons(){
		// Input stays off while everything is destroyed and rebuilt in the same order Awake uses.
		isActive = false;
		for(int i = 0; i < iconControl.Count; i++){
			Destroy(iconControl[i]);
		}
		iconControl.Clear();
		iconPos.Clear();
		for(int i = 0; i < arrows.Count; i++){
			Destroy(arrows[i].gameObject);
		}
		arrows.Clear();

		InitIconControl();
		InitArrows();
		InitTeam();
		// Input reopens 1.8 s later to match the replayed intro tweens.
		Invoke("Activate",1.8f);
	}
}
