/*
 * Runs the arcade difficulty screen. It plays an intro on timers, then lets horizontal input cycle
 * a difficulty index stored in GameData, and finally passes a scene name to ScreenTransititon for
 * character select or the main menu. Awake starts the timeline: the box pops in after 1.2 s, the
 * texts and ribbon appear at 1.4 s, and input opens at 1.8 s through Activate. Start then bobs the
 * arrows around the positions Awake recorded, while isSliding and StopSliding throttle repeated
 * value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class ArcadeLevelSetting : MonoBehaviour {

	[SerializeField] GameObject box;
	[SerializeField] GameObject arrowsLeft;
	[SerializeField] GameObject arrowsRight;
	[SerializeField] BlackRibbon blackRibbon;
	[SerializeField] Text levelText;
	[SerializeField] Text difficultyText;

	ArabicText arabLevel;
	ArabicText arabDifficulty;
	TextComponent levelTextComponent;
	TextComponent difficultyTextComponent;

	string[] difficultyValues = new string[] { "ULTRA", "NORMAL" };

	bool isActive;
	bool isSliding; //prevent moving over
	int currentSetting = -1;
	float leftArrowX;
	float rightArrowX;

	Color idleColor = new Color(1, 1, 1);
	Color hoverColor = new Color(0.318f, 0.831f, 1);
	TextComponent[] textComponents;

	void Awake(){
		arabDifficulty = difficultyText.GetComponent<ArabicText>();
		arabLevel = levelText.GetComponent<ArabicText>();
		// The selection starts at L_ULTRA, which ChangeValue reads back as its current index, so
		// the stored difficulty and the index into the level text array must share the same
		// numbering.
		GameData.instance.arcadeDifficulty = GameData.L_ULTRA;
		SoundManager.instance.PlayBgm(SoundManager.instance.bgmMenu, false);
		HideTexts();
		ScreenTransititon.instance.Open();
		iTween.ScaleFrom(box, iTween.Hash("y", 0, "time", .5f, "easetype", iTween.EaseType.easeOutBack, "delay", 1.2f));
		// These are recorded before Start runs, so the bobbing tweens have a fixed rest position
		// to oscillate 0.6 units outward from.
		this.leftArrowX = arrowsLeft.transform.position.x;
		this.rightArrowX = arrowsRight.transform.position.x;

		difficultyText.text = TextData.instance.data.difficulty;
		difficultyText.font = TextData.instance.currentFont;
		difficultyText.fontSize = TextData.instance.TextBigFontSize();

		levelText.text = TextData.instance.data.level[0];
		levelText.font = TextData.instance.currentFont;
		levelText.fontSize = TextData.instance.TextBigFontSize();

		Invoke("ShowTexts", 1.4f);
		blackRibbon.showLR = true;
		// This zero-distance, zero-time move serves only as a 1.4 s timer: its oncomplete calls
		// Show on the ribbon object, in step with ShowTexts.
		iTween.MoveBy(blackRibbon.gameObject, iTween.Hash("x", 0, "time", 0, "delay", 1.4f, "oncomplete", "Show"));
		Invoke("Activate", 1.8f);
	}

	void HideTexts(){
		arrowsLeft.SetActive (false);
		arrowsRight.SetActive (false);
		levelText.gameObject.SetActive(false);
		difficultyText.gameObject.SetActive(false);
	}

	void ShowTexts(){
		difficultyText.gameObject.SetActive(true);
		difficultyText.DOFade (0f, 0.4f).From ();
		arrowsLeft.SetActive (true);
		iTween.FadeFrom (arrowsLeft, 0, 0.4f);
		arrowsRight.SetActive (true);
		iTween.FadeFrom (arrowsRight, 0, 0.4f);
		levelText.gameObject.SetActive (true);
		levelText.DOFade (0f, 0.4f).From ();

		difficultyTextComponent = difficultyText.GetComponent<TextComponent>();
		levelTextComponent = levelText.GetComponent<TextComponent>();

		int outline = TextData.instance.GetBigTextOutlineSize();
		difficultyTextComponent.Setting(outline);
		levelTextComponent.Setting(outline);
	}

	void Activate(){
		isActive = true;
		SoundManager.instance.PlaySfx (SoundManager.instance.sfxHover);
	}

	void Start(){
		GameData.instance.arcadeCurStage = GameData.L_ULTRA;
		// In a pingPong loop each arrow travels 0.6 units away from centre in 0.18 s and back, and
		// keeps repeating until stopped.
		iTween.MoveTo(arrowsLeft,iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(arrowsRight,iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
	}

	void Update(){

		if(!isActive)
			return;
		// The else-if chain handles at most one input per frame, and earlier branches take
		// priority.
		if (Constant.SWITCHMODE && Controller.AnyControlLRDown ()) {
			GameData.instance.ShowControllerSupport ();
		}
		else if(!isSliding && Controller.AnyControlAxisDown("hor", -1)){
			ChangeValue(true);
		}
		else if(!isSliding && Controller.AnyControlAxisDown("hor", 1)){
			ChangeValue(false);
		}
		else if(Controller.AnyControlButtonDown(Controller.CONFIRM)){
			Confirm();
		}
		else if(Controller.AnyControlButtonDown(Controller.BACK) || Input.GetKeyDown(KeyCode.Escape)){
			Back();
		}
	}

	void ChangeValue(bool left){
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
		isSliding = true;
		// Blocks further horizontal input for 0.22 s, just longer than the 0.2 s slide of the
		// label below.
		Invoke("StopSliding", 0.22f);
		int curIdx = GameData.instance.arcadeDifficulty;
		if (left) {
			curIdx--;
			// The index wraps at both ends: with three level entries, left from 0 gives 2 and
			// right from 2 gives 0.
			if (curIdx < 0)
				curIdx = TextData.instance.data.level.Length - 1;
		} else {
			curIdx++;
			if (curIdx >= TextData.instance.data.level.Length)
				curIdx = 0;
		}

		// The label snaps 10 units toward the pressed side at once. The completion callback then
		// swaps in the new text and eases it back to 0 over 0.2 s, using the curIdx captured by
		// the lambda.
		levelText.rectTransform.DOAnchorPosX (left ? -10 : 10, 0f, false).OnComplete (
			()=> { 
		levelText.text = TextData.instance.data.level[curIdx];
		levelText.rectTransform.DOAnchorPosX(0, 0.2f, false); }
		); 

		GameData.instance.arcadeDifficulty = curIdx;
	}

	void Confirm(){
		SoundManager.instance.PlaySfx (SoundManager.instance.sfxConfirm);
		isActive = false;
		GameData.instance.isArcade = true;
		ScreenTransititon.instance.Close("CharSelect", 0.2f, 0);
	}

	void HighlightCurrentSetting(bool yes){
		if (yes) {
		} else {
			iTween.Stop(arrowsLeft);
			iTween.Stop(arrowsRight);
			arrowsLeft.transform.position = new Vector2(leftArrowX, arrowsLeft.transform.position.y);
			arrowsRight.transform.position = new Vector2(rightArrowX, arrowsRight.transform.position.y);
		}
	}

	void Back(){
		SoundManager.instance.PlaySfx (SoundManager.instance.sfxBack);
		isActive = false;
		ScreenTransititon.instance.Close("MainMenu", 0.2f, 0);
	}

	void StopSliding(){
		isSliding = false;
	}
}
