/*
 * Drives the ribbon of button prompts. It labels the confirm and back texts, picks confirm and
 * back icons for the current platform, and slides and fades itself in when Show is called. On PC
 * outside arcade, the icons alternate between two sprite pairs every 0.75 s through a repeating
 * invoke, which is cancelled whenever console icons or fixed arcade icons take over. Update reacts
 * to an F6 platform cycle and to GameData's controllerChange flag, choosing the icons again each
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class BlackRibbon : MonoBehaviour {
	int pcConfirmNum = 0;
	int pcBackNum = 1;

	public GameObject[] btns;
	public Sprite[] confirmSprites;
	public Sprite[] pcConfirmSprite;

	public Sprite[] backSprites;
	public Text[] texts;
	public bool showLR;

	ArabicText[] arabText;

	TextComponent[] tc;

	void Awake(){
		// Cancel the Invoke of the ChangePCIconButtons method 
		CancelInvoke();
		arabText = new ArabicText[texts.Length];
		for (int i = 0; i < texts.Length; i++)
			arabText[i] = texts[i].GetComponent<ArabicText>();

		texts[0].text = TextData.instance.data.button[0];
		texts[0].font = TextData.instance.currentStoryFont;
		texts[1].text = TextData.instance.data.button[1];
		texts[1].font = TextData.instance.currentStoryFont;
        // Outside Gallery the ribbon starts parked at x -48 and fully transparent, which is the
        // state Show animates from.
        if(Application.loadedLevelName != "Gallery")
        {
            transform.position = new Vector2(-48, transform.position.y);
            iTween.FadeTo(btns[0], 0, 0);
            iTween.FadeTo(btns[1], 0, 0);
            iTween.FadeTo(btns[2], 0, 0);
            iTween.FadeTo(btns[3], 0, 0);
            texts[0].DOFade(0f, 0);
            texts[1].DOFade(0f, 0);
            texts[2].DOFade(0f, 0);
        }				
		// Platforms below PC index confirmSprites and backSprites directly, so those arrays need
		// an entry for each such platform value.
		if(GameData.instance.platform < GameData.PC){				
			btns[0].GetComponent<SpriteRenderer>().sprite = confirmSprites[GameData.instance.platform];
			btns[1].GetComponent<SpriteRenderer>().sprite = backSprites[GameData.instance.platform];
		}
		else{
            // Non-arcade PC starts cycling the icons immediately; arcade PC uses the fixed first
            // pair of pcConfirmSprite instead.
            if (!GameData.instance.isArcade )
                InvokeRepeating("ChangePCIconButtons", 0f, 0.75f);
            else {

				CancelInvoke();                
				btns[0].GetComponent<SpriteRenderer>().sprite = pcConfirmSprite[0];
                btns[1].GetComponent<SpriteRenderer>().sprite = pcConfirmSprite[1];
            }
		}
		StartCoroutine(InitTextComponent());
	}

	IEnumerator InitTextComponent(){
		//outline setup
		int outlineSize = TextData.instance.CustomTxtSize(10,5,5,5,7);

		tc = new TextComponent[texts.Length];
		for (int j = 0; j < texts.Length; j++)
		{		
			tc[j] = texts[j].GetComponent<TextComponent>();
			// Waits one frame per text before applying all the outlines together.
			yield return tc[j];
		}

		foreach (var textComponent in tc)
			textComponent.Setting(outlineSize);
	
	}

	public void RefreshRibbon()
	{
		texts[0].text = TextData.instance.data.button[0];
		texts[0].font = TextData.instance.currentStoryFont;
		texts[1].text = TextData.instance.data.button[1];
		texts[1].font = TextData.instance.currentStoryFont;
				
		print("ribbon refreshed");

		// The third text is only relabelled in Switch mode, on screens that set showLR.
		if (Constant.SWITCHMODE && showLR)
		{
			texts[2].text = TextData.instance.data.button[3];
			texts[2].font = TextData.instance.currentStoryFont;
		}
	}


	public void Show(){
		// Slides to x 0 in 0.6 s, while the prompts fade in over 0.3 s after a 0.5 s delay, near
		// the end of the slide.
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.6f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeTo(btns[0], iTween.Hash("alpha", 1, "time", 0.3f, "delay", 0.5f));
		iTween.FadeTo(btns[1], iTween.Hash("alpha", 1, "time", 0.3f, "delay", 0.5f));
		texts[0].DOFade(1f, 0.3f).SetDelay(0.5f);
		texts[1].DOFade(1f, 0.3f).SetDelay(0.5f);

		if (Constant.SWITCHMODE && showLR)
		{
			texts[2].text = TextData.instance.data.button[3];
			texts[2].font = TextData.instance.currentStoryFont;

			iTween.FadeTo(btns[2], iTween.Hash("alpha", 1, "time", 0.3f, "delay", 0.5f));
			iTween.FadeTo(btns[3], iTween.Hash("alpha", 1, "time", 0.3f, "delay", 0.5f));
			texts[2].DOFade(1f, 0.3f).SetDelay(0.5f);
		}
	}

	bool noController;

	void Update(){
		if (Input.GetKeyDown(KeyCode.F6)){
			GameData.instance.platform += 1;
			// F6 steps the platform by one and wraps past NINTENDO back to XBOX. The cycling PC
			// icons are stopped and replaced with that platform's sprites.
			if(GameData.instance.platform > GameData.NINTENDO)
				GameData.instance.platform = GameData.XBOX;
			ScreenTransititon.instance.SetHowTo();
			CancelInvoke("ChangePCIconButtons");
			btns[0].GetComponent<SpriteRenderer>().sprite = confirmSprites[GameData.instance.platform];
			btns[1].GetComponent<SpriteRenderer>().sprite = backSprites[GameData.instance.platform];
		}
		if (GameData.instance.controllerChange)
        {
			// The flag is cleared first so the reinitialisation runs once per change.
			GameData.instance.controllerChange = false;
			GameData.instance.InitControllers();
			print("controller change");
			if (GameData.instance.platform == GameData.PC)
			{
				print(GameData.instance.controllers.Count);
				noController = true;
				CancelInvoke("ChangePCIconButtons");
				if(!GameData.instance.isArcade)
					InvokeRepeating("ChangePCIconButtons", 0f, 0.75f);
				else
                {
                    // CancelInvoke with no arguments stops every pending invoke on this component.
                    CancelInvoke();
                    btns[0].GetComponent<SpriteRenderer>().sprite = pcConfirmSprite[0];
                    btns[1].GetComponent<SpriteRenderer>().sprite = pcConfirmSprite[1];
                }                    
			}
			else
			{
				print(GameData.instance.controllers.Count);
				noController = false;
				CancelInvoke();
				btns[0].GetComponent<SpriteRenderer>().sprite = confirmSprites[GameData.instance.platform];
				btns[1].GetComponent<SpriteRenderer>().sprite = backSprites[GameData.instance.platform];
			}
		}
	}

	void ChangePCIconButtons(){
		// Confirm alternates between indices 0 and 2, and back between 1 and 3. The first call, at
		// time 0, moves from 0/1 to 2/3, so pcConfirmSprite needs four entries.
		pcConfirmNum += 2;
		pcBackNum += 2;
		pcConfirmNum %= 4;
		pcBackNum %= 4;
		btns[0].GetComponent<SpriteRenderer>().sprite = pcConfirmSprite[pcConfirmNum];
		btns[1].GetComponent<SpriteRenderer>().sprite = pcConfirmSprite[pcBackNum];
	}
}
