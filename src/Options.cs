/*
 * Runs the options screen, where the player moves a cursor over setting rows and changes
 * resolution, fullscreen, sound and music volume, rumble and language, or clears save data. Awake
 * picks the PC or console layout, collects its text rows and components, then starts a chain of
 * timed tweens and Invokes that brings the panel in and enables input. After that, Update sends
 * input either to the main list or to the clear-save confirmation, depending on isClearSaveMode.
 * Volume, language and rumble are written to SaveData as they change. Resolution and fullscreen
 * are written only on Apply, and Apply and Back both save and close to MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class Options : MonoBehaviour
{
    #region SettingId
    /// <summary>
    /// Row ids are indexes into settings, leftArrow, rightArrow and TextData options. They also set
    /// cursor order, and APPLY is the last row, so HoverSetting uses it as the wrap bound.
    /// </summary>
    public const int SCREENRESOLUTION = 0;
    public const int FULLSCREEN = 1;
    public const int SOUND = 2;
    public const int MUSIC = 3;
    public const int RUMBLE = 4;
    public const int LANGUAGE = 5;
    public const int CLEARSAVEDATA = 6;

    public const int APPLY = 7;
    #endregion

    #region Strings
    private const string TEXT_RESOLUTION = "TextResolution";
    private const string TEXT_WINDOW = "TextFullscreen";
    private const string TEXT_SOUND = "TextSound";
    private const string TEXT_MUSIC = "TextMusic";
    private const string TEXT_RUMBLE = "TextRumble";
    private const string TEXT_LANGUAGE = "TextLanguage";
    private const string TEXT_CLEAR = "TextClear";
    private const string TEXT_APPLY = "TextApply";
    private OptionContent selectedOption;
    private ArabicText[] arabMenu;
    #endregion

    #region Components
    [SerializeField] Transform optionPC, optionConsole;
    [SerializeField] GameObject labelOptions;
    [SerializeField] GameObject[] arrows;
    [SerializeField] GameObject box;
    //confirmation screen
    [SerializeField] Transform confirmationScreen;
    [SerializeField] Transform optionFrame;
    [Space]
    [SerializeField] BlackRibbon blackRibbon;
    [SerializeField] Text[] confirmClearText;
    private ArabicText[] arabConfirm;
    //clear
    [SerializeField] Text[] clearOptions;
    private ArabicText[] arabClear;
    [SerializeField] TextComponent[] textComponentSetting;
    TextComponent[] textComponentConfirmation;
    [SerializeField] BlackRibbon ribbon;
    #endregion

    #region Options
    [Space]
    [SerializeField] List<Text> settings = new List<Text>();
    string[] windowMode = { "Full Screen", "Windowed" };
    /// <summary>
    /// Order must match the getLang switch and the LanguageValues labels; changeLanguage writes
    /// languageID[index] back to SaveData.
    /// </summary>
    string[] languageID = { "en", "id", "jp", "jt", "ko", "ch", "de", "es", "th", "fr" };
    /// <summary>
    /// Holds the left and right arrows of the sound row (0, 1) and the music row (2, 3). An arrow
    /// is made transparent when its volume is at 0 or 10.
    /// </summary>
    SpriteRenderer[] SoundMusicArrow = new SpriteRenderer[4];

    /// <summary>
    /// A value of -1 means no row is highlighted yet, so the first HoverSetting call skips removing
    /// an old highlight.
    /// </summary>
    [SerializeField] int currentSetting = -1;
    /// <summary>
    /// Choice 0 confirms the clear and 1 cancels. The value stays -1 until the player first moves,
    /// and clearSaveConfirm treats -1 as cancel.
    /// </summary>
    int currentConfirmation = -1;
    /// <summary>
    /// isSliding blocks cursor and value input for about 0.2 s after each move, until StopSliding
    /// clears it.
    /// </summary>
    bool isActive, isSliding, isClearSaveMode;
    /// <summary>
    /// Volumes are held as steps from 0 to 10, which is ten times the 0–1 value stored in SaveData.
    /// </summary>
    float leftArrowX, rightArrowX, soundValues, musicValues;
    const float confirmWaitTime = 0.4f;
    /// <summary>
    /// Countdown that Update runs in confirmation mode before isConfirmationReady turns true again.
    /// It starts at 0.4 s and is reset to 0.5 s after each expiry.
    /// </summary>
    float waitTime;
    bool isConfirmationReady = true;
    #endregion
    

    #region GameRes
    int currentResolutionidx;
    bool currentFullScreen;
    #endregion

    #region Color
    /// <summary>
    /// hoverColor works out to about (0.32, 0.83, 1) in 0–1 channels.
    /// </summary>
    Color idleColor = new Color(1, 1, 1), hoverColor = new Color(81f / 255, 212f / 255, 1);
    #endregion

    /// <summary>
    /// frameSize is the frame's authored scale. hiddenSize is the same with y at 0, so scaling
    /// between the two opens or closes the frame vertically.
    /// </summary>
    Vector3 frameSize, hiddenSize;
    /// <summary>
    /// Controls how long initializeOptions waits before loading texts: 1.35 s on the first run, 0.1
    /// s afterwards. SetOptionsLanguage sets it to false.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// The order matters. SetupOption must fill settings before TCSetUp sizes its arrays from
    /// settings.Count, and initializeOptions needs selectedOption and the saved values. The intro
    /// then runs on fixed delays: label at 1 s, frame at 1.2 s, texts and ribbon at 1.4 s, and
    /// input at 1.8 s.
    /// </summary>
    void Awake()
    {
        waitTime = confirmWaitTime;
        SetupOption();

        arabClear = new ArabicText[clearOptions.Length];
        arabConfirm = new ArabicText[confirmClearText.Length];

        for (int i = 0; i < clearOptions.Length; i++)
        {
           arabClear[i] = clearOptions[i].GetComponent<ArabicText>();
        }

        for (int i = 0; i < confirmClearText.Length; i++)
        {
            arabConfirm[i] = confirmClearText[i].GetComponent<ArabicText>();
        }

        StartCoroutine(TCSetUp());
        initializeOptions();
        HideTexts();
        ScreenTransititon.instance.Open();
        
        
        // Slides the label in from y 17 over 0.4 s, starting after 1 s.
        iTween.MoveFrom(labelOptions, iTween.Hash("y", 17, "time", confirmWaitTime, "easetype", iTween.EaseType.easeOutBack, "delay", 1f));
        selectedOption.optionFrame.DOScale(frameSize, 0.5f).SetDelay(1.2f).SetEase(Ease.OutBack);

        // The rows were hidden by HideTexts just above. They reappear here with a fade, after the
        // frame has begun to open.
        Invoke("ShowTexts", 1.4f);
        blackRibbon.showLR = true;
        iTween.MoveBy(blackRibbon.gameObject, iTween.Hash("x", 0, "time", 0, "delay", 1.4f, "oncomplete", "Show"));

        // Input stays off until Activate, so nothing can be chosen during the intro.
        Invoke("Activate", 1.8f);
    }

    /// <summary>
    /// On console only the layout is picked. The resolution index and fullscreen flag keep their
    /// defaults of 0 and false, so ResolutionManager still needs at least one entry for
    /// initializeOptions.
    /// </summary>
    void SetupOption(){
        if (Constant.PSMODE || Constant.SWITCHMODE) //console
        {
            selectedOption = optionConsole.GetComponent<OptionContent>();
        }
        else // pc
        {
            selectedOption = optionPC.GetComponent<OptionContent>();
            currentResolutionidx = SaveData.instance.data.currentResolutionIndex;
            currentFullScreen = SaveData.instance.data.isFullScreen;
        }

        selectedOption.gameObject.SetActive(true);
        frameSize = selectedOption.optionFrame.localScale;
        // Only the y scale is zeroed, so the closed frame keeps its width.
        hiddenSize = frameSize;
        hiddenSize.y = 0;
        print(frameSize);
        print(hiddenSize);

        // A zero-duration tween applies the hidden scale at once, so Awake can later grow the
        // frame back to frameSize.
        selectedOption.optionFrame.DOScale(hiddenSize, 0f);
        arabMenu = new ArabicText[selectedOption.menu.Length];
        for (int i = 0; i < selectedOption.menu.Length; i++)
        {
            print("added option menu " + i);
            // Menu texts are added after any entries already in settings. The rest of the class
            // indexes settings by row id, so it needs an entry for every id from 0 to APPLY.
            settings.Add(selectedOption.menu[i]);
            arabMenu[i] = selectedOption.menu[i].GetComponent<ArabicText>();
        }

        // ArabicFixer.Fix reshapes the Arabic label once at setup so it displays correctly.
        selectedOption.arablanguage.text = ArabicFixer.Fix(selectedOption.arablanguage.text);
    }

    /// <summary>
    /// Coroutine that caches the TextComponent of each settings row and each confirmation text. It
    /// yields after each lookup, so the work is spread over frames. It must start after
    /// SetupOption, because the array length comes from settings.Count.
    /// </summary>
    IEnumerator TCSetUp()
    {
        textComponentSetting = new TextComponent[settings.Count];
        for (int i = 0; i < settings.Count; i++)
        {
            textComponentSetting[i] = settings[i].GetComponent<TextComponent>();
            yield return textComponentSetting[i];
            print("get textcomponent " + i);
        }

        textComponentConfirmation = new TextComponent[confirmClearText.Length];
        for (int i = 0; i < confirmClearText.Length; i++)
        {
            textComponentConfirmation[i] = confirmClearText[i].GetComponent<TextComponent>();
            yield return textComponentConfirmation[i];
        }
        print("TC Setup");
    }

    /// <summary>
    /// Resets every displayed value from SaveData and the working fields: arrows, fullscreen and
    /// resolution labels, volume sliders, the language label position and the rumble labels. It
    /// also schedules initLang, so each call reloads the texts. The change handlers call it again
    /// after a change.
    /// </summary>
    private void initializeOptions(){
        SoundMusicArrow[0] = selectedOption.leftArrow[SOUND].GetComponent<SpriteRenderer>();
        SoundMusicArrow[1] = selectedOption.rightArrow[SOUND].GetComponent<SpriteRenderer>();
        SoundMusicArrow[2] = selectedOption.leftArrow[MUSIC].GetComponent<SpriteRenderer>();
        SoundMusicArrow[3] = selectedOption.rightArrow[MUSIC].GetComponent<SpriteRenderer>();
        // Only row 0's arrow x positions are stored. HighlightCurrentSetting snaps every row's
        // arrows back to these values, so all rows must have their arrows at the same x.
        leftArrowX = selectedOption.leftArrow[0].transform.position.x;
        rightArrowX = selectedOption.rightArrow[0].transform.position.x;

        selectedOption.fullscreenText.text = currentFullScreen ? "ON" : "OFF";
        selectedOption.resolutionText.text = ResolutionManager.instance.resolution[currentResolutionidx].width.ToString() + "x" + ResolutionManager.instance.resolution[currentResolutionidx].height.ToString();

        for (int i = 0; i < SoundMusicArrow.Length; i++)
            SoundMusicArrow[i].color = new Color(1, 1, 1, 1);
        // Saved volumes are 0–1. For example, a volSfx of 0.7 gives 7 steps.
        soundValues = SaveData.instance.data.volSfx * 10;
        musicValues = SaveData.instance.data.volBgm * 10;
        // Slider x is -146 × (10 − steps) / 10. For example, 7 steps gives -43.8, 10 gives 0 and 0
        // gives -146.
        selectedOption.soundslider.localPosition =
            new Vector2(146 * ((10 - soundValues) / 10) * -1, selectedOption.soundslider.localPosition.y);
        selectedOption.musicslider.localPosition =
            new Vector2(146 * ((10 - musicValues) / 10) * -1, selectedOption.musicslider.localPosition.y);

        // All four arrows were made opaque just above. These lines hide only the ones pointing
        // past a limit.
        if (soundValues <= 0) SoundMusicArrow[0].color = new Color(1, 1, 1, 0);
        if (soundValues >= 10) SoundMusicArrow[1].color = new Color(1, 1, 1, 0);
        if (musicValues <= 0) SoundMusicArrow[2].color = new Color(1, 1, 1, 0);
        if (musicValues >= 10) SoundMusicArrow[3].color = new Color(1, 1, 1, 0);

        // Each call schedules initLang, and the delay depends on whether the texts have been
        // loaded before.
        float delay = isFirst ? 1.35f : 0.1f;
        print(delay);
        Invoke("initLang", delay);
        Text[] langs = selectedOption.LanguageValues;
        //move language selector
        foreach (Text lang in langs)
        {
            // Every language label is parked at x 13.92 with no tween. Only the saved language is
            // then placed at 0.
            lang.rectTransform.DOAnchorPosX(13.92f,0);
        }
        int languageIndex = getLang();
        langs[languageIndex].rectTransform.DOAnchorPosX(0,0);

        // Rumble label index 0 means off and 1 means on; changeRumble uses the same mapping.
        if(SaveData.instance.data.rumbleOn){
            selectedOption.rumbleValues[0].rectTransform.DOAnchorPosX(10,0);
            selectedOption.rumbleValues[1].rectTransform.DOAnchorPosX(0,0);
        }else{
            selectedOption.rumbleValues[1].rectTransform.DOAnchorPosX(10,0);
            selectedOption.rumbleValues[0].rectTransform.DOAnchorPosX(0,0);
        }
    }

    /// <summary>
    /// Maps the saved language code to its position in LanguageValues. Any code not listed falls
    /// through to index 0.
    /// </summary>
    int getLang(){
        int langIndex = 0;
        switch(SaveData.instance.data.language){
            case "en": langIndex = 0; break;
            case "id": langIndex = 1; break;
            case "jp": langIndex = 2; break;
            case "jt": langIndex = 3; break;
            case "ko": langIndex = 4; break;
            case "ch": langIndex = 5; break;
            case "de": langIndex = 6; break;
            case "es": langIndex = 7; break;
            case "th": langIndex = 8; break;
            case "fr": langIndex = 9; break;
        }

        return langIndex;
    }

    void initLang(){
        StartCoroutine(SetOptionsLanguage());
    }

    /// <summary>
    /// Loads the text data, waits 0.1 s of real time so timeScale does not affect the wait, and
    /// refreshes the ribbon. It then writes the localized label, font and size to each row and
    /// confirmation text. TextData options must have an entry for each settings row, and cleartext
    /// one for each confirmation text.
    /// </summary>
    IEnumerator SetOptionsLanguage()
    {
        isFirst = false;
        TextData.instance.LoadTextData();
        yield return new WaitForSecondsRealtime(0.1f);
        ribbon.RefreshRibbon();
        print("set options language");

        int size = TextData.instance.GetBigTextOutlineSize();
        for (int i = 0; i < settings.Count; i++)
        {
            // Row i takes options[i], so the order of TextData options must follow the row ids.
            settings[i].text = TextData.instance.data.options[i];
            settings[i].font = TextData.instance.IsKanjiText() ? TextData.instance.currentStoryFont : TextData.instance.currentFont;
            settings[i].fontSize = TextData.instance.TextBigFontSize();

            // If a row's TextComponent has not been cached yet, another run of this coroutine is
            // started and this one waits a frame before continuing.
            if (textComponentSetting[i] != null)
                textComponentSetting[i].Setting(false, size);
            else
            {
                StartCoroutine(SetOptionsLanguage());
                yield return 0;
            }
        }

        // Confirmation texts always use currentFont, even when the setting rows switch to the
        // story font for kanji text.
        for (int i = 0; i < confirmClearText.Length; i++)
        {
            confirmClearText[i].text = TextData.instance.data.cleartext[i];
            confirmClearText[i].font = TextData.instance.currentFont;
            confirmClearText[i].fontSize = TextData.instance.TextBigFontSize();
            textComponentConfirmation[i].Setting(false, size);
        }
    }

    /// <summary>
    /// Hides the rows and the rumble and language labels so ShowTexts can fade them in after the
    /// frame opens.
    /// </summary>
    void HideTexts()
    {
        foreach (var item in settings)
        {
            item.gameObject.SetActive(false);
        }

        foreach (var item in selectedOption.rumbleValues)
        {
            item.gameObject.SetActive(false);
        }

        foreach (var item in selectedOption.LanguageValues)
        {
            item.gameObject.SetActive(false);
        }
    }

    void ShowTexts()
    {
        foreach (var item in settings)
        {
            item.gameObject.SetActive(true);
            // Using From() fades each text in from alpha 0 to its current alpha over 0.4 s.
            item.DOFade(0, confirmWaitTime).From();
        }

        foreach (var item in selectedOption.rumbleValues)
        {
            item.gameObject.SetActive(true);
            item.DOFade(0, confirmWaitTime).From();
        }

        foreach (var item in selectedOption.LanguageValues)
        {
            item.gameObject.SetActive(true);
            item.DOFade(0, confirmWaitTime).From();
        }
    }

    /// <summary>
    /// Enables input and places the cursor on APPLY. Since currentSetting is still -1 here, no
    /// earlier highlight is removed.
    /// </summary>
    void Activate()
    {
        isActive = true;
        HoverSetting(APPLY);
    }

    /// <summary>
    /// Does nothing until Activate runs and after Apply or Back. In clear-save mode, input waits
    /// for isConfirmationReady. Until then, the final branch counts waitTime down and sets the flag
    /// when it reaches 0.
    /// </summary>
    void Update()
    {
        if (!isActive)
        {
            return;
        }
        // On Switch, a shoulder press opens the controller support screen and no other input is
        // read that frame.
        if (Constant.SWITCHMODE && Controller.AnyControlLRDown())
        {
            GameData.instance.ShowControllerSupport();
        }
        else if (!isClearSaveMode)
        {
            // Pushing up (positive vertical axis) moves to the previous row. HoverSetting wraps
            // the index at both ends.
            if (!isSliding && Controller.AnyControlAxisDown("ver", 1))
            {
                HoverSetting(currentSetting - 1);
            }
            else if (!isSliding && Controller.AnyControlAxisDown("ver", -1))
            {
                HoverSetting(currentSetting + 1);
            }
            else if (!isSliding && Controller.AnyControlAxisDown("hor", -1))
            {
                if(currentSetting != APPLY || currentSetting != CLEARSAVEDATA) ChangeValue(true);
            }
            else if (!isSliding && Controller.AnyControlAxisDown("hor", 1))
            {
                if(currentSetting != APPLY || currentSetting != CLEARSAVEDATA) ChangeValue(false);
            }
            else if (Controller.AnyControlButtonDown(Controller.CONFIRM))
            {
                Confirm();
            }
            else if (Controller.AnyControlButtonDown(Controller.BACK) || Input.GetKeyDown(KeyCode.Escape))
            {
                Back();
            }
        }
        else if (isConfirmationReady)
        {
            // Vertical input toggles between the two confirmation choices. Confirm and Back are
            // read only once isConfirmationReady is true.
            if (!isSliding && Controller.AnyControlAxisDown("ver", 1))
            {
                HoverSettingClearSave(currentConfirmation - 1);
            }
            else if (!isSliding && Controller.AnyControlAxisDown("ver", -1))
            {
                HoverSettingClearSave(currentConfirmation + 1);
            }
            else if (Controller.AnyControlButtonDown(Controller.CONFIRM))
            {
                clearSaveConfirm();
            }
            else if (Controller.AnyControlButtonDown(Controller.BACK) || Input.GetKeyDown(KeyCode.Escape))
            {
                cancelClear(SoundManager.instance.sfxBack);
            }
        }
        else
        {
            if(waitTime>0){
                waitTime-=Time.deltaTime;
            }else{
                isConfirmationReady = true;
                waitTime = 0.5f;
            }
        }
    }

    /// <summary>
    /// APPLY is the only path that stores resolution and fullscreen. CLEARSAVEDATA opens the
    /// confirmation only when isConfirmationReady is true, and any other row does nothing on
    /// confirm.
    /// </summary>
    void Confirm()
    {
        if (currentSetting == APPLY)
        {
            SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);
            isActive = false;

            // Volumes go back from steps to 0–1. For example, 7 steps is stored as 0.7.
            SaveData.instance.data.currentResolutionIndex = currentResolutionidx;
            SaveData.instance.data.isFullScreen = currentFullScreen;
            SaveData.instance.data.volSfx = soundValues / 10f;
            SaveData.instance.data.volBgm = musicValues / 10f;
            SaveData.instance.Save();
            Close("MainMenu", 0.2f);
        }
        else if(currentSetting == CLEARSAVEDATA && isConfirmationReady)
        {
            // isConfirmationReady turns false, so Update waits out waitTime before the
            // confirmation takes input. This keeps the same press from also answering the prompt.
            isClearSaveMode = true;
            isConfirmationReady = false;

            foreach (var item in settings)
            {
                item.gameObject.SetActive(false);
            }

            foreach (var item in selectedOption.leftArrow)
            {
               item.SetActive(false);
            }

            foreach (var item in selectedOption.rightArrow)
            {
               item.SetActive(false);
            }
            
            // The option frame collapses at once while the confirmation screen grows. Its texts
            // appear only after that tween completes.
            selectedOption.optionFrame.localScale = new Vector3(1f, 0f, 1f);
            confirmationScreen.DOScaleY(0.1f, confirmWaitTime).SetEase(Ease.OutBack).OnComplete(enableConfirmationText);

            SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);
        }
    }

    void enableConfirmationText()
    {
        for (int i = 0; i < confirmClearText.Length; i++)
        {
            confirmClearText[i].gameObject.SetActive(true);
        }
    }

    void disableConfirmationText()
    {
        for (int i = 0; i < confirmClearText.Length; i++)
        {
            confirmClearText[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Choice 0 resets SaveData, marks firstBoot, reloads the displayed values and closes the
    /// prompt with the versus sound. Any other value, including -1, only closes it with the back
    /// sound.
    /// </summary>
    private void clearSaveConfirm()
    {
        if(currentConfirmation == 0)
        {
            print("confirmed clear save");
            //clear save data
            SaveData.instance.ResetData();
            SaveData.instance.data.firstBoot = true;
            initializeOptions();
            cancelClear(SoundManager.instance.sfxVersus);
        }
        else
        {
            cancelClear(SoundManager.instance.sfxBack);
        }
    }

    /// <summary>
    /// Runs only when isConfirmationReady is true. It collapses the confirmation screen at once and
    /// grows the option frame back over 0.4 s. disableClearSaveMode then leaves confirmation mode
    /// only after that tween ends.
    /// </summary>
    private void cancelClear(AudioClip sound)
    {
        if (isConfirmationReady)
        {
            disableConfirmationText();
            confirmationScreen.localScale = new Vector3(0.1f, 0, 0.1f);
            selectedOption.optionFrame.DOScale(frameSize, confirmWaitTime).SetEase(Ease.OutBack).OnComplete(disableClearSaveMode);
            SoundManager.instance.PlaySfx(sound);
        }
    }

    /// <summary>
    /// Leaves confirmation mode and shows the rows and arrows that Confirm hid.
    /// </summary>
    private void disableClearSaveMode()
    {
        isClearSaveMode = false;

        foreach (var item in settings)
        {
            item.gameObject.SetActive(true);
        }

        foreach (var item in selectedOption.leftArrow)
        {
            item.SetActive(true);
        }

        foreach (var item in selectedOption.rightArrow)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the 0.22 s input lock and passes the change to the handler for the current row.
    /// </summary>
    void ChangeValue(bool left)
    {
        isSliding = true;
        Invoke("StopSliding", 0.22f);
        if (currentSetting == SCREENRESOLUTION)
        {
            changeResolution(left);
        }
        else if (currentSetting == FULLSCREEN)
        {
            changeFullScreen(left);
        }

        // A second if chain handles the rows that write straight to SaveData: language, rumble and
        // volume.
        if (currentSetting == LANGUAGE)
        {
            changeLanguage(left);
        }else if(currentSetting == RUMBLE)
        {
            changeRumble(left);
        }
        else if (currentSetting == SOUND || currentSetting == MUSIC)
        {
            changeVolume(left);
        }
    }

    /// <summary>
    /// The index changes only in the tween's completion callback, 0.2 s after the press. The label
    /// then jumps to the opposite side and slides back to 0 with the new size.
    /// </summary>
    private void changeResolution(bool left)
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
        float target = left ? 25 : -25;
        selectedOption.resolutionText.transform.DOLocalMoveX(target, 0.2f).OnComplete(() =>
        {
            if (left)
            {
                currentResolutionidx -= 1;
                // Stepping left from 0 wraps to the last entry. For example, with 5 resolutions, 0
                // becomes 4.
                if (currentResolutionidx < 0)
                    currentResolutionidx = ResolutionManager.instance.resolution.Length - 1;
            }
            else
            {
                currentResolutionidx += 1;
                // Stepping right wraps with modulo. For example, with 5 resolutions, 4 + 1 = 5 and
                // 5 % 5 = 0.
                currentResolutionidx = currentResolutionidx % ResolutionManager.instance.resolution.Length;
            }
            selectedOption.resolutionText.text = ResolutionManager.instance.resolution[currentResolutionidx].width.ToString() + "x" + ResolutionManager.instance.resolution[currentResolutionidx].height.ToString();
            selectedOption.resolutionText.transform.DOLocalMoveX(-target, 0);
            selectedOption.resolutionText.transform.DOLocalMoveX(0, 0.2f);
        });
        initializeOptions();
    }

    /// <summary>
    /// Both directions toggle the flag. The direction only picks which way the label slides out.
    /// The change stays in currentFullScreen until Apply saves it.
    /// </summary>
    private void changeFullScreen(bool left)
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
        float target = left ? -25 : 25;
        selectedOption.fullscreenText.transform.DOLocalMoveX(target, 0.2f).OnComplete(() =>
        {
            currentFullScreen = !currentFullScreen;
            if (currentFullScreen)
            {
                selectedOption.fullscreenText.text = "ON";
            }
            else
            {
                selectedOption.fullscreenText.text = "OFF";
            }

            selectedOption.fullscreenText.transform.DOLocalMoveX(-target, 0);
            selectedOption.fullscreenText.transform.DOLocalMoveX(0, 0.2f);
        });
        initializeOptions();
    }

    /// <summary>
    /// Moves the language choice one step with wraparound and writes the new code to SaveData at
    /// once. It then refreshes the screen, which reloads texts in the new language, and reloads
    /// gallery data. LanguageValues must not be longer than languageID.
    /// </summary>
    private void changeLanguage(bool left){
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
        int langIndex = getLang();
        Text[] langs = selectedOption.LanguageValues;
        // The old label slides out toward the side pressed. The new one starts 30 units on the
        // other side and slides to 0.
        langs[langIndex].rectTransform.DOAnchorPosX(left ? 25 : -25, 0.2f);

        if (left)
        {
            langIndex -= 1;
            if (langIndex < 0)
                langIndex = langs.Length - 1;
        }
        else
        {
            langIndex += 1;
            if (langIndex >= langs.Length)
                langIndex = 0;
        }

        SaveData.instance.data.language = languageID[langIndex];
        langs[langIndex].rectTransform.DOAnchorPosX(left ? -30 : 30, 0);
        langs[langIndex].rectTransform.DOAnchorPosX(0, 0.2f);

        initializeOptions();
        GalleryData.instance.loadGalleryData();
    }

    /// <summary>
    /// Rumble labels use index 0 for off and 1 for on. With two labels, left and right both toggle.
    /// For example, on (1) plus right gives 2, which wraps to 0, meaning off. The result is written
    /// to SaveData at once.
    /// </summary>
    private void changeRumble(bool left){
        print("rumble change");
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
        int currentIndex;

        if(!SaveData.instance.data.rumbleOn) currentIndex = 0; else currentIndex = 1;

        Text[] rumbleOptions = selectedOption.rumbleValues;
        rumbleOptions[currentIndex].rectTransform.DOAnchorPosX(left ? 10 : -10, 0.2f);

        if (left)
        {
            currentIndex -= 1;
            if (currentIndex < 0)
                currentIndex = rumbleOptions.Length - 1;
        }
        else
        {
            currentIndex += 1;
            if (currentIndex >= rumbleOptions.Length)
                currentIndex = 0;
        }

        print("current index " + currentIndex);
        rumbleOptions[currentIndex].rectTransform.DOAnchorPosX(left ? -10 : 10, 0);
        rumbleOptions[currentIndex].rectTransform.DOAnchorPosX(0, 0.2f);


        //test rumble here
        if(currentIndex == 1){
            // Turning rumble on plays a 0.25 vibration on all controllers so the player feels the
            // setting.
            SaveData.instance.data.rumbleOn = true;
            Controller.StartVibrationAll("Minion1", 0.25f);
            Debug.Log("Vibrate");
        }else{
            SaveData.instance.data.rumbleOn = false;
        }
    }

    /// <summary>
    /// Moves the current sound or music volume one step within 0 to 10. It plays the hover sound
    /// only when the value really changes, then applies the volume to SoundManager and SaveData
    /// right away.
    /// </summary>
    private void changeVolume(bool left)
    {
        float maxVal = 10;
        float target = currentSetting == SOUND ? soundValues : musicValues;
        if (left)
        {
            if (target > 0)
            {
                target -= 1;
                SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
            }
        }
        else
        {
            if (target < maxVal)
            {
                target += 1;
                SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
            }
        }

        // The clamp keeps steps within 0 to 10 even if the stored value started outside that
        // range.
        if (target < 0) target = 0;
        if (target > maxVal) target = maxVal;

        if (currentSetting == SOUND)
        {
            // Same slider formula as initializeOptions. For example, 4 steps gives -146 × 6 / 10 =
            // -87.6.
            selectedOption.soundslider.localPosition = new Vector2(146 * ((maxVal - target) / maxVal) * -1, selectedOption.soundslider.localPosition.y);
            soundValues = target;
            SoundManager.instance.SetVolumeSfx(soundValues / 10f);
            SaveData.instance.data.volSfx = soundValues / 10f;
            // At a limit only the arrow on that side is hidden. Any value strictly between 0 and
            // 10 shows both arrows.
            if (soundValues <= 0)
                SoundMusicArrow[0].color = new Color(1, 1, 1, 0);
            else if (soundValues >= 10)
                SoundMusicArrow[1].color = new Color(1, 1, 1, 0);
            else
            {
                SoundMusicArrow[0].color = new Color(1, 1, 1, 1);
                SoundMusicArrow[1].color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            selectedOption.musicslider.localPosition = new Vector2(146 * ((maxVal - target) / maxVal) * -1, selectedOption.musicslider.localPosition.y);
            musicValues = target;
            SoundManager.instance.SetVolumeBgm(musicValues / 10f);
            SaveData.instance.data.volBgm = musicValues / 10f;
            if (musicValues <= 0)
                SoundMusicArrow[2].color = new Color(1, 1, 1, 0);
            else if (musicValues >= 10)
                SoundMusicArrow[3].color = new Color(1, 1, 1, 0);
            else
            {
                SoundMusicArrow[2].color = new Color(1, 1, 1, 1);
                SoundMusicArrow[3].color = new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Moves the cursor to a row, with a 0.2 s input lock. It removes the highlight from the old
    /// row first, then wraps the index and highlights the new row.
    /// </summary>
    void HoverSetting(int setting)
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);

        isSliding = true;
        Invoke("StopSliding", 0.2f);

        if (currentSetting != -1) HighlightCurrentSetting(false);
        currentSetting = setting;
        // Wraps at both ends. For example, -1 becomes APPLY (7) and 8 becomes 0.
        if (currentSetting < 0) currentSetting = APPLY;
        else if (currentSetting > APPLY) currentSetting = 0;
        // Of each row's two slider color objects, element 1 is active only for the hovered sound
        // or music row. Every other row leaves element 0 active on both.
        if (currentSetting == SOUND)
        {
            selectedOption.soundSliderColor[0].SetActive(false);
            selectedOption.soundSliderColor[1].SetActive(true);
            selectedOption.musicSliderColor[0].SetActive(true);
            selectedOption.musicSliderColor[1].SetActive(false);
        }
        else if (currentSetting == MUSIC)
        {
            selectedOption.musicSliderColor[0].SetActive(false);
            selectedOption.musicSliderColor[1].SetActive(true);
            selectedOption.soundSliderColor[0].SetActive(true);
            selectedOption.soundSliderColor[1].SetActive(false);
        }
        else
        {
            selectedOption.soundSliderColor[0].SetActive(true);
            selectedOption.soundSliderColor[1].SetActive(false);
            selectedOption.musicSliderColor[0].SetActive(true);
            selectedOption.musicSliderColor[1].SetActive(false);
        }
        HighlightCurrentSetting(true);
    }

    /// <summary>
    /// Like HoverSetting, but only for the two confirmation choices, wrapping -1 to 1 and 2 to 0.
    /// </summary>
    void HoverSettingClearSave(int choice)
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);

        isSliding = true;
        Invoke("StopSliding", 0.2f);

        if (currentConfirmation != -1) HighlightCurrentClearSave(false);
        currentConfirmation = choice;
        if (currentConfirmation < 0) currentConfirmation = 1;
        else if (currentConfirmation > 1) currentConfirmation = 0;
        
        HighlightCurrentClearSave(true);
    }

    /// <summary>
    /// Recolors the clearOptions entry at currentConfirmation, so it must only be called once that
    /// index is 0 or 1.
    /// </summary>
    private void HighlightCurrentClearSave(bool highlight)
    {
        clearOptions[currentConfirmation].color = highlight ? hoverColor : idleColor;
    }

    /// <summary>
    /// Recolors the row text. For rows with arrows, a highlight starts a 0.18 s ping-pong that
    /// moves the arrows 0.6 units outward. Removing it stops the tween and snaps the arrows back to
    /// the stored x. APPLY and CLEARSAVEDATA only change color.
    /// </summary>
    void HighlightCurrentSetting(bool highlight)
    {
        settings[currentSetting].color = highlight ? hoverColor : idleColor;

        if (currentSetting == SCREENRESOLUTION)
        {
            if (highlight)
            {
                iTween.MoveTo(selectedOption.leftArrow[SCREENRESOLUTION], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(selectedOption.rightArrow[SCREENRESOLUTION], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.Stop(selectedOption.leftArrow[SCREENRESOLUTION]);
                iTween.Stop(selectedOption.rightArrow[SCREENRESOLUTION]);
                selectedOption.leftArrow[SCREENRESOLUTION].transform.position = new Vector2(leftArrowX, selectedOption.leftArrow[SCREENRESOLUTION].transform.position.y);
                selectedOption.rightArrow[SCREENRESOLUTION].transform.position = new Vector2(rightArrowX, selectedOption.rightArrow[SCREENRESOLUTION].transform.position.y);
            }
        }
        else if (currentSetting == FULLSCREEN)
        {
            if (highlight)
            {
                iTween.MoveTo(selectedOption.leftArrow[FULLSCREEN], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(selectedOption.rightArrow[FULLSCREEN], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.Stop(selectedOption.leftArrow[FULLSCREEN]);
                iTween.Stop(selectedOption.rightArrow[FULLSCREEN]);
                selectedOption.leftArrow[FULLSCREEN].transform.position = new Vector2(leftArrowX, selectedOption.leftArrow[FULLSCREEN].transform.position.y);
                selectedOption.rightArrow[FULLSCREEN].transform.position = new Vector2(rightArrowX, selectedOption.rightArrow[FULLSCREEN].transform.position.y);
            }
        }
        else if (currentSetting == SOUND)
        {
            if (highlight)
            {
                iTween.MoveTo(selectedOption.leftArrow[SOUND], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(selectedOption.rightArrow[SOUND], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.Stop(selectedOption.leftArrow[SOUND]);
                iTween.Stop(selectedOption.rightArrow[SOUND]);
                selectedOption.leftArrow[SOUND].transform.position = new Vector2(leftArrowX, selectedOption.leftArrow[SOUND].transform.position.y);
                selectedOption.rightArrow[SOUND].transform.position = new Vector2(rightArrowX, selectedOption.rightArrow[SOUND].transform.position.y);
            }
        }
        else if (currentSetting == MUSIC)
        {
            if (highlight)
            {
                iTween.MoveTo(selectedOption.leftArrow[MUSIC], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(selectedOption.rightArrow[MUSIC], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.Stop(selectedOption.leftArrow[MUSIC]);
                iTween.Stop(selectedOption.rightArrow[MUSIC]);
                selectedOption.leftArrow[MUSIC].transform.position = new Vector2(leftArrowX, selectedOption.leftArrow[MUSIC].transform.position.y);
                selectedOption.rightArrow[MUSIC].transform.position = new Vector2(rightArrowX, selectedOption.rightArrow[MUSIC].transform.position.y);
            }
        }
        else if (currentSetting == RUMBLE)
        {
            if (highlight)
            {
                iTween.MoveTo(selectedOption.leftArrow[RUMBLE], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(selectedOption.rightArrow[RUMBLE], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.Stop(selectedOption.leftArrow[RUMBLE]);
                iTween.Stop(selectedOption.rightArrow[RUMBLE]);
                selectedOption.leftArrow[RUMBLE].transform.position = new Vector2(leftArrowX, selectedOption.leftArrow[RUMBLE].transform.position.y);
                selectedOption.rightArrow[RUMBLE].transform.position = new Vector2(rightArrowX, selectedOption.rightArrow[RUMBLE].transform.position.y);
            }
        }
        else if (currentSetting == LANGUAGE)
        {
            // The language row also recolors every language label, because the chosen label is not
            // a settings entry.
            foreach (var item in selectedOption.LanguageValues)
            {
                item.color = highlight ? hoverColor : idleColor;
            }
            if (highlight)
            {
                iTween.MoveTo(selectedOption.leftArrow[LANGUAGE], iTween.Hash("x", leftArrowX - 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(selectedOption.rightArrow[LANGUAGE], iTween.Hash("x", rightArrowX + 0.6f, "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.Stop(selectedOption.leftArrow[LANGUAGE]);
                iTween.Stop(selectedOption.rightArrow[LANGUAGE]);
                selectedOption.leftArrow[LANGUAGE].transform.position = new Vector2(leftArrowX, selectedOption.leftArrow[LANGUAGE].transform.position.y);
                selectedOption.rightArrow[LANGUAGE].transform.position = new Vector2(rightArrowX, selectedOption.rightArrow[LANGUAGE].transform.position.y);
            }
        }
    }

    /// <summary>
    /// Saves what the change handlers already wrote to SaveData (volume, language, rumble).
    /// Resolution and fullscreen changes are dropped because only Apply stores them.
    /// </summary>
    void Back()
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
        isActive = false;
        SaveData.instance.Save();
        Close("MainMenu", 0.2f);
    }

    /// <summary>
    /// Passes the scene change and delay to the shared screen transition.
    /// </summary>
    void Close(string scene, float delay = 0f)
    {
        ScreenTransititon.instance.Close(scene, delay);
    }

    /// <summary>
    /// Called by Invoke after each move to end the input lock that isSliding holds.
    /// </summary>
    void StopSliding()
    {
        isSliding = false;
    }
}
