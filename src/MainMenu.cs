/*
 * Builds the main menu scene. Awake resets arcade state, fills the labels from TextData, and
 * staggers the buttons, side curtain and six intro characters into view before Activate enables
 * input at 1.8 s. Update keeps each label's x following its button and checks Escape and a
 * directional cheat combo even while inactive; after that it moves the hover up or down, confirms,
 * or backs out. HoverMenu wraps the index, repositions the parallax characters and restyles the
 * old and new entries, and Confirm leaves through ScreenTransititon to the chosen scene. On Switch
 * or PS builds QUIT is hidden and the menu stops at CREDITS.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class MainMenu : MonoBehaviour
{
    public GameObject labelMainMenu;

    public GameObject[] btnMenu;
    public Text[] textMenu;
    private ArabicText[] menuArab;
    public BlackRibbon blackRibbon;
    public AudioClip bgmMenu;

    public const int ARCADE = 0;
    public const int VERSUS = 1;
    public const int GALLERY = 2;
    public const int OPTIONS = 3;
    public const int CREDITS = 4;
    public const int QUIT = 5;

    private string[] mainMenuString;
    private Animator[] btnMenuAnim = new Animator[6];

    private bool isActive;
    /// <summary>
    /// -1 means nothing is hovered yet, so the first HoverMenu call skips resetting a previous
    /// entry.
    /// </summary>
    private int currentMenu = -1;
    private bool isSliding;
    private float btnMenuX;

    Color idleColor = new Color(1.000f, 1.000f, 1.000f);
    Color hoverColor = new Color(1.000f, 0.99215686f, 0.21960784f);
    Color lockedColor = new Color(0.400f, 0.400f, 0.400f);

    [SerializeField]
    private Transform parallaxCamera;
    [SerializeField]
    private float[] xParallaxPos;

    /// <summary>
    /// Indices listed here are greyed by LockMenu, keep grey text on hover and are ignored by
    /// Confirm.
    /// </summary>
    List<int> lockedMenu = new List<int>();

    [SerializeField]
    private Transform sideCurtain;

    [SerializeField]
    private Transform[] charaParallax;
    private Transform[] introChara;
    private float[] introCharaDefaultPos;
    private float[] defaultCharaPos;
    private TextComponent[] textComponent;
    [SerializeField]
    private RawImage whiteFX;

    KeyCombo cheatCodes = new KeyCombo(new string[] { "right", "left", "right", "left", "up", "down", "up", "down" });

    void Awake()
    {
        GameData.instance.isArcade = false;
        GameData.instance.InitControllers();
        menuArab = new ArabicText[textMenu.Length];
        for (int i = 0; i < menuArab.Length; i++)
        {
            menuArab[i] = textMenu[i].GetComponent<ArabicText>();
        }

        AchievementManager.instance.ContinueReset();

        mainMenuString = TextData.instance.data.mainmenu;
        textComponent = new TextComponent[textMenu.Length];
        for (int i = 0; i < textMenu.Length; i++)
        {
            textMenu[i].text = mainMenuString[i];
            textMenu[i].font = TextData.instance.currentFont;
            textComponent[i] = textMenu[i].GetComponent<TextComponent>();
        }
        LockMenu();

        // Rest x for every button, read from button 0 before the entry tweens run. Hovered buttons
        // slide to 14.5 and return here.
        btnMenuX = btnMenu[0].transform.position.x;

        // These are taken before the intro offset below, so they hold the rest positions that
        // menuParallaxManual offsets from.
        defaultCharaPos = new float[charaParallax.Length];
        for (int i = 0; i < charaParallax.Length; i++)
        {
            defaultCharaPos[i] = charaParallax[i].position.x;
        }

        // Six of the parallax characters (indices 0, 4, 5, 7, 8, 9) also play the intro slide, so
        // charaParallax needs at least ten entries.
        introChara = new Transform[6];
        introChara[0] = charaParallax[0];
        introChara[1] = charaParallax[4];
        introChara[2] = charaParallax[5];
        introChara[3] = charaParallax[7];
        introChara[4] = charaParallax[8];
        introChara[5] = charaParallax[9];
        introCharaDefaultPos = new float[6];
        introCharaDefaultPos[0] = charaParallax[0].position.x;
        introCharaDefaultPos[1] = charaParallax[4].position.x;
        introCharaDefaultPos[2] = charaParallax[5].position.x;
        introCharaDefaultPos[3] = charaParallax[7].position.x;
        introCharaDefaultPos[4] = charaParallax[8].position.x;
        introCharaDefaultPos[5] = charaParallax[9].position.x;

        // Clears any arcade run left over on arrival here, including the continue screen's charId.
        if (GameData.instance.arcadePlayer != null)
        {
            Destroy(GameData.instance.arcadePlayer.gameObject);
        }
        GameData.instance.arcadePlayer = null;
        GameData.instance.isArcade = false;
        GameData.instance.arcadeCurStage = -1;
        Continue.charId = -1;

        for (int i = 0; i < introChara.Length; i++)
        {
            introChara[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            // Shifts each intro character left by 20 plus 5 per index; for example, i = 2 starts
            // 30 units left of its rest x.
            introChara[i].transform.position = new Vector2((introCharaDefaultPos[i] - 20) - (i * 5), introChara[i].transform.position.y);
        }

        ScreenTransititon.instance.Open();
        // MoveFrom starts the label at x 34 and brings it back to its placed position after 0.8 s.
        iTween.MoveFrom(labelMainMenu, iTween.Hash("x", 34, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, "delay", 0.8f));

        int lastMenu;
        // Last reachable entry. HoverMenu repeats the same test, where it bounds the wrap.
        if (Constant.SWITCHMODE || Constant.PSMODE)
        {
            lastMenu = CREDITS;
        }
        else
        {
            lastMenu = QUIT;
        }
        if (Constant.SWITCHMODE || Constant.PSMODE)
        {
            btnMenu[QUIT].SetActive(false);
            textMenu[QUIT].gameObject.SetActive(false);
        }

        for (int i = 0; i <= lastMenu; i++)
        {
            btnMenuAnim[i] = btnMenu[i].GetComponent<Animator>();
            // Entries are staggered by 0.08 s each; for example, entry 3 starts at 1.2 + 0.24 =
            // 1.44 s.
            iTween.MoveFrom(btnMenu[i], iTween.Hash("x", 34, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, "delay", 1.2f + (i * 0.08f)));
        }
        // 1.68 s is 1.2 + 6 × 0.08, the slot after the sixth button's.
        sideCurtain.DOMoveX(14.5f, 0.4f).SetDelay(1.6800001f);

        for (int i = 0; i < introChara.Length; i++)
        {
            introChara[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            // Slides each character back to its recorded rest x with the same stagger as the
            // buttons.
            introChara[i].DOMoveX(introCharaDefaultPos[i], 0.4f).SetEase(Ease.OutBack).SetDelay(1.2f + (i * 0.08f));
        }
        // Applies the big font size and outline from TextData to every label 0.25 s in.
        Invoke("setLang", 0.250f);

        blackRibbon.showLR = true;
        // A zero-distance, zero-time tween used as a 1.4 s timer. Its oncomplete calls Show on the
        // ribbon's own GameObject, which is iTween's default callback target.
        iTween.MoveBy(blackRibbon.gameObject, iTween.Hash("x", 0, "time", 0, "delay", 1.4f, "oncomplete", "Show"));
        Invoke("PlayBgm", 0.2f);

        // Input opens at 1.8 s, while the last entry tween (started at 1.6 s) is still finishing.
        Invoke("Activate", 1.8f);
    }
    private void setLang()
    {
        int bigFontSize = TextData.instance.TextBigFontSize();
        int bigOutlineSize = TextData.instance.GetBigTextOutlineSize();
        for (int i = 0; i < textMenu.Length; i++)
        {
            textComponent[i].Setting(true, bigOutlineSize);
            textMenu[i].fontSize = bigFontSize;
        }
    }

    void LockMenu()
    {
        for (int i = 0; i < lockedMenu.Count; i++)
        {
            int menu = lockedMenu[i];
            btnMenu[menu].GetComponent<SpriteRenderer>().color = lockedColor;
            textMenu[menu].color = lockedColor;
        }
    }

    void Activate()
    {
        isActive = true;
        HoverMenu(0);
    }

    void Update()
    {
        // Runs every frame before the isActive check, so labels follow their buttons during both
        // intro and hover tweens. It touches all six entries, including the hidden QUIT.
        for(int i = 0; i <= 5; i++)
        {
            textMenu[i].rectTransform.anchoredPosition = new Vector2(btnMenu[i].transform.position.x, textMenu[i].rectTransform.anchoredPosition.y);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Checked before the isActive gate, so the combo also works during the intro or after a
        // scene change has begun.
        if (cheatCodes.Check())
        {
            whiteFX.DOFade(1, 0);
            whiteFX.DOFade(0, 1).SetEase(Ease.OutBack);

            SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);
            SaveData.instance.UnlockAll();
            GalleryData.instance.checkUnlock();
            AchievementManager.instance.UnlockAchievement(AchievementManager.AchieveList.CHEATER);
        }

        if (!isActive)
        {
            return;
        }

        if (Constant.SWITCHMODE && Controller.AnyControlLRDown())
        {
            GameData.instance.ShowControllerSupport();
        }
        else if (!isSliding && Controller.AnyControlAxisDown(Controller.VERTICAL, Controller.UP))
        {
            HoverMenu(currentMenu - 1);
        }
        else if (!isSliding && Controller.AnyControlAxisDown(Controller.VERTICAL, Controller.DOWN))
        {
            HoverMenu(currentMenu + 1);
        }
        else if (Controller.AnyControlButtonDown(Controller.CONFIRM))
        {
            Confirm();
        }
        else if (Controller.AnyControlButtonDown(Controller.BACK))
        {
            Back();
        }
    }

    /// <summary>
    /// Wraps -1 up to 5 and 6 down to 0, then pans the parallax camera to that entry's stored x
    /// over 0.25 s. xParallaxPos needs six entries.
    /// </summary>
    private void menuParallax(int menu)
    {
        if (menu <= -1)
        {
            menu = 5;
        }
        if (menu >= 6)
        {
            menu = 0;
        }
        print("going to " + menu);
        parallaxCamera.DOMoveX(xParallaxPos[menu], 0.25f);
    }
    /// <summary>
    /// Wraps -1 to 4 and 6 or more to 0; HoverMenu passes an index it has already wrapped.
    /// </summary>
    private void menuParallaxManual(int menu)
    {
        if (menu <= -1)
        {
            menu = 4;
        }
        if (menu >= 6)
        {
            menu = 0;
        }

        for (int i = 0; i < charaParallax.Length; i++)
        {
            // When menu is 5 the characters keep their current positions.
            if (menu != 5)
            {
                // The offset grows with the menu index and shrinks by 0.6 per character. For
                // example, menu 2 moves character 3 to its rest x + 2 × (7 − 1.8) = +10.4.
                charaParallax[i].DOMoveX(defaultCharaPos[i] + (menu * (7 - (i * 0.6f))), 0.2f);
            }
        }
    }

    /// <summary>
    /// Plays the hover sound, returns the old entry to idle at btnMenuX, wraps the new index into
    /// 0..lastMenu and pushes that button out to x 14.5.
    /// </summary>
    void HoverMenu(int menu)
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);

        isSliding = true;
        Invoke("StopSliding", 0.2f);

        // reset previous menu
        if (currentMenu != -1)
        {
            btnMenuAnim[currentMenu].SetTrigger("Idle");
            if (!lockedMenu.Contains(currentMenu))
            {
                textMenu[currentMenu].color = idleColor;
            }
            iTween.MoveTo(btnMenu[currentMenu], iTween.Hash("x", btnMenuX, "time", 0.14f, "easetype", iTween.EaseType.linear));
        }

        int lastMenu;
        if (Constant.SWITCHMODE || Constant.PSMODE)
        {
            lastMenu = CREDITS;
        }
        else
        {
            lastMenu = QUIT;
        }
        // loop current menu
        currentMenu = menu;
        // Going up from 0 wraps to the last entry, and going down past lastMenu wraps to 0; for
        // example, on PS, CREDITS (4) + 1 = 5 becomes 0.
        if (currentMenu < 0)
        {
            if (Constant.SWITCHMODE || Constant.PSMODE)
            {
                currentMenu = CREDITS;
            }
            else
            {
                currentMenu = QUIT;
            }
        }
        else if (currentMenu > lastMenu)
        {
            currentMenu = 0;
        }

        menuParallaxManual(currentMenu);

        // set current menu
        btnMenuAnim[currentMenu].SetTrigger("Hover");
        iTween.MoveTo(btnMenu[currentMenu], iTween.Hash("x", 14.5f, "time", 0.14f, "easetype", iTween.EaseType.linear));
        if (!lockedMenu.Contains(currentMenu))
        {
            textMenu[currentMenu].color = hoverColor;
        }
    }

    void Confirm()
    {
        if (lockedMenu.Contains(currentMenu))
        {
            return;
        }

        SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);
        if (currentMenu != QUIT)
        {
            // The voice clip index is 8 plus the menu index, for example 9 for VERSUS; QUIT plays
            // no voice clip.
            SoundManager.instance.PlayDelayedSfx(SoundManager.instance.sfxVoice[8 + currentMenu], 0.2f);
        }

        btnMenuAnim[currentMenu].SetTrigger("Click");

        switch (currentMenu)
        {
            case ARCADE:
                // Clearing isActive stops further input while the transition closes over one
                // second.
                isActive = false;
                GameData.instance.isArcade = true;
                Close("ArcadeLevelSetting", 1);
                break;
            case VERSUS:
                isActive = false;
                Close("BattleSettings", 1);
                break;
            case OPTIONS:
                isActive = false;
                Close("Options", 1);
                break;
            case GALLERY:
                isActive = false;
                Close("Gallery", 1);
                break;
            case CREDITS:
                isActive = false;
                Close("Credits", 1);
                break;
            case QUIT:
                // Quit runs after a 1 s Invoke, and isActive stays set, so input is still read
                // until then.
                Invoke("Quit", 1);
                break;
            default:
                break;
        }
    }

    void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Stops the menu music and loads Title after 0.2 s.
    /// </summary>
    void Back()
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);
        isActive = false;
        SoundManager.instance.StopBgm();
        Close("Title", 0.2f);
    }

    void Close(string scene, float delay = 0)
    {
        ScreenTransititon.instance.Close(scene, delay);
    }

    void StopSliding()
    {
        isSliding = false;
    }

    void PlayBgm()
    {
        SoundManager.instance.PlayBgm(SoundManager.instance.bgmMenu);
    }
}
