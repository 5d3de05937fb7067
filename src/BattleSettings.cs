/*
 * Runs the versus battle settings screen, a vertical menu of three rows: player count, round count
 * and proceed. Horizontal input cycles the value of the hovered row and writes it straight into
 * GameData. Awake resets GameData to one-versus-one with maxScore 2, records the arrow rest
 * positions and schedules the same intro timeline as the arcade screen, ending with Activate
 * hovering PROCEED at 1.8 s. HoverSetting and ChangeValue share isSliding to throttle input, and
 * HighlightCurrentSetting colours and animates only the row held in currentSetting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class BattleSettings : MonoBehaviour {
    /// <summary>
    /// These are row indices into settings, and HoverSetting wraps between PLAYER and PROCEED, so
    /// they must stay consecutive from 0.
    /// </summary>
    public const int PLAYER = 0;
	public const int ROUND = 1;
	public const int PROCEED = 2;

	public GameObject labelBattleSettings;
	public GameObject box;
	public Text[] settings;
	ArabicText[] arabSettings;
	public GameObject[] arrows;
	public Text[] playerValues;
	public Text[] roundValues;

	public BlackRibbon blackRibbon;

	bool isActive;
	bool isSliding; //prevent moving over
	int currentSetting = -1;
	float leftArrowX;
	float rightArrowX;

	Color idleColor = new Color(1, 1, 1);
	Color hoverColor = new Color(0.318f, 0.831f, 1);

	[SerializeField] Text[] battleSettingText;
	TextComponent[] textComponent;

	void Awake(){
		arabSettings = new ArabicText[settings.Length];
		for (int i = 0; i < settings.Length; i++)
			arabSettings[i] = settings[i].GetComponent<ArabicText>();
		SoundManager.instance.PlayBgm(SoundManager.instance.bgmMenu, false);
		GameData.instance.mainKey = null;
		GameData.instance.versusType = GameData.ONEVONE;
		GameData.instance.maxScore = 2;
		// Only arrows 0 and 1 are measured; the round arrows 2 and 3 are later moved and reset
		// using these same x values.
		leftArrowX = arrows[0].transform.position.x;
		rightArrowX = arrows[1].transform.position.x;
		HideTexts();
		ScreenTransititon.instance.Open();
		iTween.ScaleFrom(box, iTween.Hash("y", 0, "time", .5f, "easetype", iTween.EaseType.easeOutBack, "delay", 1.2f));
		Invoke("ShowTexts", 1.4f);
		StartCoroutine(InitText());
		blackRibbon.showLR = true;
		iTween.MoveBy(blackRibbon.gameObject, iTween.Hash("x", 0, "time", 0, "delay", 1.4f, "oncomplete", "Show"));
		Invoke("Activate", 1.8f);
	}

	IEnumerator InitText(){
		textComponent = new TextComponent[battleSettingText.Length];
		//outline setup
		int outLine = TextData.instance.GetBigTextOutlineSize();

		for (int i = 0; i < battleSettingText.Length; i++)
		{
			battleSettingText[i].text = string.Empty;
			battleSettingText[i].gameObject.SetActive(true);
			textComponent[i] = battleSettingText[i].GetComponent<TextComponent>();

			// Yielding an object that is not a YieldInstruction makes Unity wait one frame, so
			// each text stays active and empty for a frame before it is hidden and filled.
			yield return textComponent[i];

			battleSettingText[i].gameObject.SetActive(false);
			battleSettingText[i].text = TextData.instance.data.battlesetting[i];
			battleSettingText[i].font = TextData.instance.currentFont;
			battleSettingText[i].fontSize = TextData.instance.TextBigFontSize();
			textComponent[i].Setting(outLine);

			// For Arabic only, the already-assigned string is reshaped in place by ArabicFixer, so
			// this must run after the text is set above.
			if (TextData.instance.IsArabText())
			{
				battleSettingText[i].text = ArabicFixer.Fix(battleSettingText[i].text, true, true);
			}
		}
	}

	void HideTexts(){
		foreach(Text t in settings)
			t.gameObject.SetActive(false);
		foreach(GameObject go in arrows)
			go.SetActive(false);
		foreach(Text t in playerValues)
			t.gameObject.SetActive(false);
		foreach(Text t in roundValues)
			t.gameObject.SetActive(false);
	}

	void ShowTexts(){
		foreach(Text t in settings){
			t.gameObject.SetActive(true);
			t.DOFade(0f, 0.4f).From();
		}
		foreach(GameObject go in arrows){
			go.SetActive(true);
			iTween.FadeFrom(go, 0, 0.4f);
		}
		foreach(Text t in playerValues){
			t.gameObject.SetActive(true);
			t.DOFade(0f, 0.4f).From();
		}
		foreach(Text t in roundValues){
			t.gameObject.SetActive(true);
			t.DOFade(0f, 0.4f).From();
		}
	}

	void Activate(){
		isActive = true;
		HoverSetting(PROCEED);
	}

	void Update(){
		if(!isActive)
			return;
		if (Constant.SWITCHMODE && Controller.AnyControlLRDown ()) {
			GameData.instance.ShowControllerSupport ();
		}
		else if(!isSliding && Controller.AnyControlAxisDown("ver", 1)){
			// Vertical axis up (+1) moves to the previous row, and HoverSetting wraps the result,
			// so moving up from PLAYER lands on PROCEED.
			HoverSetting(currentSetting - 1);
		}
		else if(!isSliding && Controller.AnyControlAxisDown("ver", -1)){
			HoverSetting(currentSetting + 1);
		}
		else if(!isSliding && Controller.AnyControlAxisDown("hor", -1)){
			// The PROCEED row has no value, so horizontal input there only uses up the frame.
			if(currentSetting != PROCEED)
				ChangeValue(true);
		}
		else if(!isSliding && Controller.AnyControlAxisDown("hor", 1)){
			if(currentSetting != PROCEED)
				ChangeValue(false);
		}
		else if(Controller.AnyControlButtonDown(Controller.CONFIRM)){
			Confirm();
		}
		else if(Controller.AnyControlButtonDown(Controller.BACK) || Input.GetKeyDown(KeyCode.Escape)){
			Back();
		}
	}

	void Confirm(){
		// Confirm does nothing unless PROCEED is hovered.
		if (currentSetting == PROCEED) {
			SoundManager.instance.PlaySfx (SoundManager.instance.sfxConfirm);
			isActive = false;
			Close ("TeamSelect", 0.2f);
		}
	}

	void ChangeValue(bool left){
		SoundManager.instance.PlaySfx (SoundManager.instance.sfxHover);
		isSliding = true;
		Invoke("StopSliding", 0.22f);
		// Maps the stored setting to an array index. versusType is used as-is, so its values must
		// match the playerValues positions. maxScore is one-based, so maxScore 2 gives index 1.
		int curIdx = 0;
		if (currentSetting == PLAYER)
			curIdx = GameData.instance.versusType;
		else if (currentSetting == ROUND)
			curIdx = GameData.instance.maxScore - 1;
		Text[] values = currentSetting == PLAYER ? playerValues : roundValues;
		// The outgoing value slides 10 units away from the pressed side over 0.2 s. The incoming
		// one below snaps to the opposite side and eases to 0.
		values[curIdx].rectTransform.DOAnchorPosX (left ? 10 : -10, 0.2f, false);
		if (left) {
			curIdx--;
			if (curIdx < 0)
				curIdx = values.Length - 1;
		} else {
			curIdx++;
			if (curIdx >= values.Length)
				curIdx = 0;
		}
		values [curIdx].rectTransform.DOAnchorPosX (left ? -10 : 10, 0f, false);
		values [curIdx].rectTransform.DOAnchorPosX (0, 0.2f, false);
		if (currentSetting == PLAYER)
			GameData.instance.versusType = curIdx;
		else if (currentSetting == ROUND)
			GameData.instance.maxScore = curIdx + 1;
	}

	void HoverSetting(int _setting){
		SoundManager.instance.PlaySfx (SoundManager.instance.sfxHover);
		isSliding = true;
		Invoke("StopSliding", 0.2f);
		// This is skipped on the first call from Activate, when no row is highlighted yet.
		if(currentSetting != -1)
			HighlightCurrentSetting(false);
		currentSetting = _setting;
		// Out-of-range rows wrap: -1 becomes PROCEED and 3 becomes PLAYER.
		if(currentSetting < PLAYER)
			currentSetting = PROCEED;
		else if(currentSetting > PROCEED)
			currentSetting = PLAYER;
		HighlightCurrentSetting(true);
	}

	void HighlightCurrentSetting(bool yes){
		// PROCEED only gets its label coloured; PLAYER and ROUND also recolour their values and
		// start or stop their own arrow pair.
		settings [currentSetting].color = yes ? hoverColor : idleColor;
		if (currentSetting == PLAYER) {
			foreach (Text t in playerValues)
				t.color = yes ? hoverColor : idleColor;
			if (yes) {
				iTween.MoveTo(arrows[0],iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(arrows[1],iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
			} else {
				// Stopping the loop leaves the arrow mid-swing, so its x is reset to the recorded
				// rest position.
				iTween.Stop(arrows[0]);
				iTween.Stop(arrows[1]);
				arrows[0].transform.position = new Vector2(leftArrowX, arrows[0].transform.position.y);
				arrows[1].transform.position = new Vector2(rightArrowX, arrows[1].transform.position.y);
			}
		} else if (currentSetting == ROUND) {
			foreach (Text t in roundValues) {
				t.color = yes ? hoverColor : idleColor;
			}
			if (yes) {
				iTween.MoveTo(arrows[2],iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(arrows[3],iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
			} else {
				iTween.Stop(arrows[2]);
				iTween.Stop(arrows[3]);
				arrows[2].transform.position = new Vector2(leftArrowX, arrows[2].transform.position.y);
				arrows[3].transform.position = new Vector2(rightArrowX, arrows[3].transform.position.y);
			}
		}
	}

	void Back(){
		SoundManager.instance.PlaySfx (SoundManager.instance.sfxBack);
		isActive = false;
		Close("MainMenu", 0.2f);
	}

	void Close(string scene, float delay = 0){
		ScreenTransititon.instance.Close(scene, delay, 0);
	}

	void StopSliding(){
		isSliding = false;
	}
}
