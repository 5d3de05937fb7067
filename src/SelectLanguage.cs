/*
 * Runs the first-boot language picker. After a short delay it loads save data, or resets it in
 * demo and expo builds. It then slides the saved language's label into view and applies that
 * language's fonts and sizes. Left and right input cycle the labels and write the chosen code into
 * save data. Confirm saves with firstBoot set and closes to "Title". Input stays ignored until
 * Activate runs one second after Awake, and isSliding blocks a new change for 0.2s while labels
 * move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class SelectLanguage : MonoBehaviour
{
    [SerializeField]
    private Text languageText;
    private ArabicText arabLangText;

    [SerializeField]
    private Text confirmText;
    private ArabicText arabConfirm;

    [SerializeField]
    private GameObject[] arrows;
    [SerializeField]
    private Text[] LanguageValues;

    [SerializeField]
    private SpriteRenderer whiteFlash;

    [SerializeField]
    private IconButton button;
    private bool isActive;
    private bool isSliding;

    private TextComponent tc;
    private TextComponent tcRibbon;

    /// <summary>
    /// Position i here must match case i in getLang and LanguageValues[i]. ChangeLanguage writes
    /// languageID[curLang] and getLang maps it back, so the three must stay in the same order.
    /// </summary>
    private string[] languageID = new string[]{
        "en", // English
        "id", // Indonesian
        "jp", // Japanese
        "jt", // Japanese
        "ko", // Korean
        "ch", // Chinese
        "de", // German
        "es", // Spanish
        "th", // Thai
		"fr", // French
    };

    /// <summary>
    /// Reloads text for the language now in save data and waits 0.1s of real time, so timeScale has
    /// no effect. It then parks every label at x 13.92 with a zero-length tween, slides the current
    /// one to 0 over 0.1s, and reapplies fonts.
    /// </summary>
    private IEnumerator InitLanguage()
    {
        TextData.instance.LoadTextData();

        yield return new WaitForSecondsRealtime(0.1f);

        foreach(Text t in LanguageValues)
        {
            t.rectTransform.DOAnchorPosX(13.92f, 0, false);
        }

        int curIdx = getLang();
        LanguageValues[curIdx].rectTransform.DOAnchorPosX(0, 0.1f, false);
        print(LanguageValues[curIdx].text);
        SetLanguage();
    }

    private void SetLanguage()
    {
        // Loaded again here so the font and size lookups below reflect the current save language.
        TextData.instance.LoadTextData();

        int fontSize = TextData.instance.TextBigFontSize();
        int outlineSize = TextData.instance.CustomTxtSize(20, 15, 15, 15, 17, 10);

        languageText.text = TextData.instance.data.options[Options.LANGUAGE];
        languageText.font = TextData.instance.currentFont;
        languageText.fontSize = fontSize;
        tc.Setting(outlineSize);

        int ribbonSize = TextData.instance.CustomTxtSize(10, 5, 5, 4, 7);

        confirmText.text = TextData.instance.data.button[0];
        confirmText.font = TextData.instance.currentStoryFont;
        tcRibbon.Setting(ribbonSize);
    }

    /// <summary>
    /// Reads storage only once per run, guarded by dataLoaded, so coming back to this scene keeps
    /// in-memory changes. The Switch or PS4 init call runs before Load. Demo and expo builds reset
    /// data instead. InitLanguage starts only afterwards because it reads the loaded language.
    /// </summary>
    private void LoadData()
    {
        if (!(Constant.DEMOMODE || Constant.EXPOMODE))
        {
            if (!SaveData.instance.dataLoaded)
            {
                if (Constant.SWITCHMODE)
                {
                    SaveData.instance.InitSwitch();
                }
                else if (Constant.PSMODE)
                {
                    SaveData.instance.InitPS4();
                }
                print("loading save data");
                SaveData.instance.Load();
                SaveData.instance.dataLoaded = true;
            }
        }
        else 
        {
            SaveData.instance.ResetData();
            SaveData.instance.dataLoaded = true;
        }

        StartCoroutine(InitLanguage());
    }

    private void Awake()
    {
        arabLangText = languageText.GetComponent<ArabicText>();
        arabConfirm = confirmText.GetComponent<ArabicText>();
        // Invoked by name, so renaming LoadData breaks this call without a compile error.
        Invoke("LoadData", 0.1f);
        print("is demo " + Constant.EXPOMODE);
        
        tc = languageText.GetComponent<TextComponent>();
        tcRibbon = confirmText.GetComponent<TextComponent>();

        float leftArrowX = arrows[0].transform.position.x;
        float rightArrowX = arrows[1].transform.position.x;     

        // Each arrow bounces 0.6 units outward from its start and back every 0.18s, looping for
        // the life of the scene.
        iTween.MoveTo(arrows[0], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(arrows[1], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));

        button.SetSprite(1);

        Invoke("Activate", 1f);

        // Shown at most once per run in expo Switch builds; firstApplet stays set afterwards.
        if (!GameData.instance.firstApplet && Constant.EXPOMODE && Constant.SWITCHMODE)
        {
            GameData.instance.ShowControllerSupport();
            GameData.instance.firstApplet = true;
        }

        // Converts each label's text in place once at startup, so later reads of these labels get
        // the converted string.
        foreach (Text t in LanguageValues)
        {
            t.text = ArabicFixer.Fix(t.text, true, true);
        }
    }

    private void Activate()
    {
        isActive = true;
        // The transition opens unless both EXPOMODE and DEMOMODE are set.
        if (!Constant.EXPOMODE || !Constant.DEMOMODE)
        {
            ScreenTransititon.instance.Open();
        }
    }

    private void Update()
    {
        if (isActive)
        {
            // Confirm is not held back by isSliding, so it can fire mid-slide.
            if (Controller.AnyControlButtonDown(Controller.CONFIRM))
            {
                Confirm();
            }

            // Axis +1 moves to the next language and -1 to the previous one; the isSliding check
            // drops repeats until Slide runs 0.2s later.
            if (!isSliding && Controller.AnyControlAxisDown("hor", 1))
            {
                ChangeLanguage(false);
            }
            else if (!isSliding && Controller.AnyControlAxisDown("hor", -1))
            {
                ChangeLanguage(true);
            }
        }
    }

    /// <summary>
    /// The index wraps at both ends. With ten labels and "en" (0) selected, going left gives -1,
    /// which wraps to 9 ("fr"). Going right from 9 gives (9+1)%10 = 0. The old label leaves 25
    /// units the opposite way from the press, and the new one enters from 30 units on the pressed
    /// side.
    /// </summary>
    private void ChangeLanguage(bool left)
    {
        isSliding = true;
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);

        int curLang = getLang();
        LanguageValues[curLang].rectTransform.DOAnchorPosX(left ? 25 : -25, 0.2f, false);

        if (left)
        {
            curLang -= 1;
            if (curLang < 0)
            {
                curLang = LanguageValues.Length - 1;
            }
        }
        else
        {
            curLang = (curLang + 1) % LanguageValues.Length;
        }

        SaveData.instance.data.language = languageID[curLang];
        // The incoming label is snapped to its start side with a zero-length tween before the 0.2s
        // slide to 0 below.
        LanguageValues[curLang].rectTransform.DOAnchorPosX(left ? -30 : 30, 0, false);

        LanguageValues[curLang].rectTransform.DOAnchorPosX(0, 0.2f, false);
        Invoke("Slide", 0.2f);

        // Reapplies fonts and sizes for the newly stored language code.
        StartCoroutine(InitLanguage());
    }

    private void Slide()
    {
        isSliding = false;
    }

    /// <summary>
    /// Unknown or empty codes hit default and return 0, the first slot.
    /// </summary>
    private int getLang()
    {
        int langIndex = 0;

        switch (SaveData.instance.data.language)
        {
            case "en":
                langIndex = 0;
                break;
            case "id":
                langIndex = 1;
                break;
            case "jp":
                langIndex = 2;
                break;
            case "jt":
                langIndex = 3;
                break;
            case "ko":
                langIndex = 4;
                break;
            case "ch":
                langIndex = 5;
                break;
            case "de":
                langIndex = 6;
                break;
            case "es":
                langIndex = 7;
                break;
            case "th":
                langIndex = 8;
                break;
            case "fr":
                langIndex = 9;
                break;
            default:
                break;
        }

        return langIndex;
    }

    /// <summary>
    /// Flashes white, saves with firstBoot set, and clears isActive so no further input is handled
    /// while the "Title" transition runs after 0.5s.
    /// </summary>
    private void Confirm()
    {
        whiteFlash.gameObject.SetActive(true);
        whiteFlash.DOFade(0, 1f);
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);

        SaveData.instance.data.firstBoot = true;
        SaveData.instance.Save();

        ScreenTransititon.instance.SetHowTo();
        isActive = false;
        ScreenTransititon.instance.Close("Title", 0.5f);
    }
}
