/*
 * Loads a language-specific JSON credits file into nested studio, credit and crew arrays and plays
 * it as a timed fade sequence: two logo passes, then one crew line at a time, with title and
 * studio fading in on the first entry of their group. Three counters walk the arrays like an
 * odometer; incrementCredit advances them and checkCurrentLength refreshes the cached lengths. The
 * coroutines showLogos and showCredits keep going by restarting themselves. Update lets confirm or
 * back skip ahead by stopping them, fading out, and re-running setText and checkWhatToShow through
 * short Invokes. Pause, or confirm on the last studio, returns to the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// JsonUtility maps JSON keys to these field names exactly; the nesting is studio, then credit
/// titles, then crew lines.
/// </summary>
[Serializable]
public class CreditTextJSON
{
    public string developtext;
    public string publishtext;
    public StudioJSON[] studiotext;
}

[Serializable]
public class StudioJSON
{
    public string studio;
    public CreditJSON[] credit;
}

[Serializable]
public class CreditJSON
{
    public string title;
    public string[] text;
}

public class CreditData : MonoBehaviour {

	[HideInInspector]
	public CreditTextJSON data;

	[SerializeField] Text studioText;
	[SerializeField] Text titleText;
	[SerializeField] Text crewText;
	[SerializeField] Text developText;

	[SerializeField] SpriteRenderer logoHolder;

	[SerializeField] Sprite AlvarenLogo;
	[SerializeField] Sprite RensarexLogo;

	[SerializeField] float fadeDur;
	[SerializeField] float showDur;
	[SerializeField] float hideDur;

	string fileName = "credits";
	/// <summary>
	/// Cursors into the nested arrays, with crewNum changing fastest, then creditNum, then
	/// studioNum.
	/// </summary>
	int studioNum;
	int creditNum;
	int crewNum;

	/// <summary>
	/// Lengths cached for the current studio and credit; checkCurrentLength must refresh them
	/// whenever studioNum or creditNum changes.
	/// </summary>
	int studioLength;
	int creditLength;
	int crewLength;

	/// <summary>
	/// skipped and isSliding block a second skip until StopSliding (after 0.22 s) and
	/// checkWhatToShow clear them.
	/// </summary>
	bool skipped;
	bool logoDone;
	bool isActive;
	/// <summary>
	/// Set by the first skip during the logos; the next skip then sets crewNum to -1, so
	/// incrementCredit lands back on 0 and the first crew line is still shown.
	/// </summary>
	bool isRensarexLogo;
	bool isSliding;

	TextComponent[] tc;

	/// <summary>
	/// data must be loaded first, because developText and checkCurrentLength read it here.
	/// </summary>
	void Awake ()
	{
		LoadCreditsData();
		SoundManager.instance.PlayBgm(SoundManager.instance.bgmMenu);

		studioText.text = String.Empty;
		titleText.text = String.Empty;
		crewText.text = String.Empty;
		developText.text = ArabicSupport.ArabicFixer.Fix(data.developtext , true , true);

		// Near-instant fades start every element invisible, so later DOFade(1) calls reveal it.
		studioText.DOFade (0, 0.01f);
		titleText.DOFade (0, 0.01f);
		crewText.DOFade (0, 0.01f);
		logoHolder.DOFade (0, 0.01f);
		developText.DOFade (0, 0.01f);

		crewText.supportRichText = true;

		logoHolder.sprite = AlvarenLogo;

		// Alpha 0 here; showStudio fades it in. incrementCredit sets a different colour at each
		// studio change.
		studioText.color = new Color(0.31764705882f , 0.83137254902f , 1 , 0);

		ScreenTransititon.instance.Open ();
		checkCurrentLength();
		StartCoroutine ("showLogos");

		isActive = true;
		developText.gameObject.SetActive (true);
		titleText.gameObject.SetActive (true);

		Invoke ("InitTextComponent", 0.2f);
	}

	void InitTextComponent()
	{
		tc = new TextComponent[3];
		tc [0] = developText.GetComponent<TextComponent> ();
		tc [1] = titleText.GetComponent<TextComponent> ();

		int bigSize = TextData.instance.TextBigFontSize ();
		int outlineSize = TextData.instance.GetBigTextOutlineSize ();

		developText.font = TextData.instance.currentFont;
		developText.fontSize = bigSize;

		titleText.font = TextData.instance.currentFont;
		titleText.fontSize = bigSize;

		tc [0].Setting (outlineSize);
		tc [1].Setting (outlineSize);
	}

	/// <summary>
	/// The resource path is built from the saved language, for example "GameData/Text/credits_"
	/// followed by the language value. A missing file makes textAsset null.
	/// </summary>
	void LoadCreditsData ()
	{
		string path = "GameData/Text/" + fileName + "_" + SaveData.instance.data.language;
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		string json = textAsset.text;
		data = JsonUtility.FromJson<CreditTextJSON>(json);
	}

	void Update()
	{
		if (isActive)
		{
			if (Controller.AnyControlButtonDown(Controller.PAUSE))
			{
				back();
				return;
			}

			// On the last studio, confirm or back leaves instead of skipping; the pause case has
			// already returned above.
			if (Controller.AnyControlButtonDown (Controller.CONFIRM) || Controller.AnyControlButtonDown (Controller.BACK)) {
				if (!Controller.AnyControlButtonDown(Controller.PAUSE))
					if (studioNum >= studioLength - 1) {
						isActive = false;
						Invoke ("back", 0.5f);
						return;
					}
			}

			// During credits a skip fades out the current entry and advances the cursors through
			// hideChecker. 0.01 s later it sets the new text, and 0.1 s later it restarts
			// showCredits.
			if (Controller.AnyControlButtonDown (Controller.CONFIRM) || Controller.AnyControlButtonDown (Controller.BACK)) //if confirm is pressed
			{
				if (!skipped && !isSliding) {
					if (logoDone) {
						skipped = true;
						isSliding = true;
						Invoke ("StopSliding" , 0.22f);

						if (isRensarexLogo && crewNum == 0 && creditNum == 0) {
							crewNum = -1;
							isRensarexLogo = false;
						}

						StopCoroutine ("showCredits");
						StopCoroutine ("showLogos");

						hideLogo (fadeDur/2);

						Invoke ("changeLogo", 1.1f);

						// The studio label is re-shown only when it has faded out completely.
						if (studioText.color.a == 0)
							showStudio ();
						hideChecker ();
						Invoke ("setText", 0.01f);
						Invoke ("checkWhatToShow", 0.1f);

						developText.gameObject.SetActive (false);

						CheckReplaceFont ();
					} else {
						logoDone = true;
						Invoke ("setText", 0.01f);
						logoHolder.sprite = RensarexLogo;
						isRensarexLogo = true;
					}
				}
			}
		}
	}

	void changeLogo()
	{
		logoHolder.sprite = RensarexLogo;
	}

	void CheckReplaceFont()
	{
		if (studioNum >= studioLength - 1)
			ReplaceFont();
	}

	void ReplaceFont()
	{
		titleText.font = TextData.instance.normal;
		titleText.fontSize = 200;

		titleText.GetComponent<TextComponent> ().Setting (20);
	}

	void back()
	{
		isActive = false;

		ScreenTransititon.instance.Close("MainMenu",  0 , 0);
	}

	/// <summary>
	/// Uses the current cursors. Example: studio 1 has 3 credits and its credit 0 has 2 lines,
	/// which gives creditLength 3 and crewLength 2.
	/// </summary>
	void checkCurrentLength()
	{
		studioLength = data.studiotext.Length;
		creditLength = data.studiotext[studioNum].credit.Length;
		crewLength = data.studiotext[studioNum].credit[creditNum].text.Length;
	}

	/// <summary>
	/// Example with crewLength 2, creditLength 3 and studioLength 1, starting at studio 0, credit
	/// 2, crew 1. crewNum becomes 2, which is not below 2, so it resets to 0 and creditNum becomes
	/// 3. That also resets, so studioNum becomes 1, which reaches studioLength and schedules the
	/// return to the menu.
	/// </summary>
	void incrementCredit()
	{
		crewNum ++;
		if (crewNum >= crewLength)
		{
			crewNum = 0;
			creditNum ++;

			if (creditNum >= creditLength)
			{
				creditNum = 0;
				studioNum ++;
				studioText.color = new Color(0, 1, 0, 0);
			}

			if (studioNum >= studioLength)
			{
				skipped = false;
				print("THE END");

				Invoke("back", 0.5f);
			}
			else
				checkCurrentLength();
		}
	}

	/// <summary>
	/// The guard leaves the text untouched once studioNum has run past the last studio.
	/// </summary>
	void setText()
	{
		if (studioNum < studioLength)
		{
			studioText.text = data.studiotext[studioNum].studio;
			titleText.text = data.studiotext[studioNum].credit[creditNum].title;
			print("studio " + studioNum + " credit " + creditNum + " crewnum " + crewNum);
			print(data.studiotext[studioNum].studio + " " + data.studiotext[studioNum].credit[creditNum].title + " " + creditNum + data.studiotext[studioNum].credit[creditNum].text[crewNum]);
			crewText.text = data.studiotext[studioNum].credit[creditNum].text[crewNum];
			developText.text = data.publishtext;

			if (TextData.instance.IsArabText ()) {
				titleText.text = ArabicSupport.ArabicFixer.Fix(titleText.text , true , true);
				developText.text = ArabicSupport.ArabicFixer.Fix(developText.text , true , true);
				studioText.text = ArabicSupport.ArabicFixer.Fix(studioText.text , true , true);
			}
		}

		CheckReplaceFont();

		// A title equal to the last studio's name also switches to the normal font.
		if (titleText.text == data.studiotext[studioLength - 1].studio)
		{
			print(titleText.text + " : " + data.studiotext[studioLength - 1].studio);
			ReplaceFont();
		}
	}

	/// <summary>
	/// Fades run before incrementCredit, so the checks see the entry just shown. The crew line
	/// always hides, the title only on its last line, and the studio only on the last line of its
	/// last credit.
	/// </summary>
	void hideChecker()
	{
		hideCrew();
		if (crewNum >= crewLength - 1)
		{
			hideTitle();
			if (creditNum >= creditLength - 1)
			{
				hideStudio();
			}
		}
		incrementCredit();
	}

	void showLogo()
	{
		logoHolder.DOFade (1, fadeDur);
		developText.DOFade (1, fadeDur);
	}

	/// <summary>
	/// Only the logo fades out here; developText is faded to full.
	/// </summary>
	void hideLogo(float fadingDur)
	{
		logoHolder.DOFade (0, fadingDur);
		developText.DOFade (1, fadeDur);
	}

	void showStudio()
	{
		studioText.DOFade (1, fadeDur);
	}

	void hideStudio()
	{
		studioText.DOFade(0, fadeDur).OnComplete(CheckReplaceFont);


	}

	void showTitle()
	{
		titleText.DOFade (1, fadeDur);
	}

	void hideTitle()
	{
		titleText.DOFade (0, fadeDur);
	}

	void showCrew()
	{
		crewText.DOFade (1, fadeDur);
	}

	void hideCrew()
	{
		crewText.DOFade (0, fadeDur);
	}

	/// <summary>
	/// Clearing skipped here re-enables skipping once the loop restarts.
	/// </summary>
	void checkWhatToShow()
	{
		StartCoroutine ("showCredits");
		skipped = false;
	}

	void StopSliding()
	{
		isSliding = false;
	}

	/// <summary>
	/// Each run shows one step: fade in and wait showDur+fadeDur, then hide and advance and wait
	/// hideDur+fadeDur. It then sets the next text and restarts through checkWhatToShow, so it ends
	/// only when stopped.
	/// </summary>
	IEnumerator showCredits()
	{
		developText.DOFade (0, fadeDur);

		showCrew ();
		if (crewNum == 0)
		{
			showTitle ();
		}
		if (creditNum == 0)
		{
			showStudio ();
		}
		yield return new WaitForSeconds (showDur + fadeDur);
		hideChecker ();
		yield return new WaitForSeconds (hideDur + fadeDur);

		developText.gameObject.SetActive (false);
		setText ();
		checkWhatToShow ();
	}

	/// <summary>
	/// Left alone it runs twice. The first pass sets logoDone and restarts with the second logo;
	/// the second pass starts showCredits.
	/// </summary>
	IEnumerator showLogos()
	{
		developText.DOFade (1, fadeDur);
		showLogo ();
		yield return new WaitForSeconds (showDur + fadeDur);
		hideLogo (fadeDur);
		developText.DOFade (0, fadeDur);
		yield return new WaitForSeconds (hideDur + fadeDur);
		logoHolder.sprite = RensarexLogo;
		setText ();
		if (logoDone)
		{
			StartCoroutine("showCredits");
			developText.gameObject.SetActive (false);
		}
		else
		{
			logoDone = true;
			StartCoroutine("showLogos");
		}
	}
}
