/*
 * Runs stage selection over a row of PlanetPic entries, each tied to a mode id. Left and right
 * move the hover, which updates the planet and mode names, background, gem layout and
 * GameData.gameMode. Unlocked ids come from GameData, plus CHAOS when save data shows any
 * character win outside demo and expo builds. The last picture slot can be reached only when CHAOS
 * is unlocked. Awake stages the intro with timed Invokes, so input starts at 2s. Confirm resolves
 * the random slot to a real unlocked planet and closes to "CharSelect".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageSelect : MonoBehaviour
{
    public Text planetName;
    private ArabicText arabPlanet;
    public Text textMode;
    private ArabicText arabMode;
    public BlackRibbon blackRibbon;
    public SpriteRenderer gemLayout;
    public Sprite[] layoutSprites;
    public GameObject questionMark;
    public GameObject labelStageSelect;
    public GameObject coverWhite;

    private string[] planetNames = new string[]{
        "EARTH",
        "MARS",
        "VENUS",
        "JUPITER",
        "SATURN",
        "NEPTUNE",
        "RANDOM PLANET",
    };

    private string[] modes = new string[]{
        "CLASSIC MODE",
        "CIRCLE MODE",
        "BUMPER MODE",
        "CORNER MODE",
        "RING MODE",
        "CHAOS MODE",
        "RANDOM MODE",
    };

    public PlanetPic[] planetPics;
    private bool isActive;
    private bool isSliding;
    private int planetPicIdx;
    private float randomCounter;
    private bool neptuneUnlocked;
    private List<int> unlockedModeIds = new List<int>();
    private TextComponent planetTC;
    private TextComponent modeTC;

    private void Awake()
    {
        arabMode = textMode.GetComponent<ArabicText>();
        arabPlanet = planetName.GetComponent<ArabicText>();

        SoundManager.instance.PlayBgm(SoundManager.instance.bgmCharSelect, false);

        // Copied into a local list so that adding CHAOS below does not change GameData's list.
        foreach (int id in GameData.instance.unlockedModeIds)
        {
            unlockedModeIds.Add(id);
        }

        if (!Constant.EXPOMODE && !Constant.DEMOMODE)
        {
            for (int i = 0; i < SaveData.instance.data.charWin.Length; i++)
            {
                if (SaveData.instance.data.charWin[i])
                {
                    unlockedModeIds.Add(Gameplay.CHAOS);
                    break;
                }
            }
        }

        // Gates whether ChangePlanet's wrap includes the last picture slot.
        neptuneUnlocked = unlockedModeIds.IndexOf(Gameplay.CHAOS) != -1;

        if (Background.instance.id == 5)
        {
            Background.instance.SetId(0);
        }

        // Background ids below 3 map straight to picture indices, and higher ids shift up by one.
        // For example, id 2 gives picture 2 and id 3 gives picture 4, so picture 3 is never the
        // starting hover.
        planetPicIdx = Background.instance.id < 3 ? Background.instance.id : Background.instance.id + 1;

        coverWhite.SetActive(true);
        // Enabled but made fully transparent at once, ready for Confirm's flash.
        iTween.FadeTo(coverWhite, 0f, 0f);
        ScreenTransititon.instance.Open();
        iTween.MoveFrom(labelStageSelect, iTween.Hash(
            "y", 17,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutBack,
            "delay", 1f
        ));

        SoundManager.instance.PlayDelayedSfx(SoundManager.instance.sfxVoice[1], 1f);
        InitPlanetPics();

        // Both names and picture 3 start invisible; Init and AnimatePlanetPics fade them in later.
        planetName.DOFade(0, 0);
        textMode.DOFade(0, 0);
        iTween.FadeTo(planetPics[3].gameObject, 0f, 0f);
        AnimatePlanetPics(1.2f);

        Invoke("InitTextComponent", 1f);

        Invoke("Init", 2f);
        // A zero-length move used only as a 1.6s timer; its oncomplete calls Show on the ribbon's
        // object.
        iTween.MoveBy(blackRibbon.gameObject, iTween.Hash(
            "x", 0,
            "time", 0,
            "delay", 1.6f,
            "oncomplete", "Show"
        ));

        Invoke("Activate", 2f);
    }

    private void InitTextComponent()
    {
        // Runs at 1s from Awake, one second before Init first fills the texts.
        int fontSize = TextData.instance.CustomTxtSize(200, 130, 130, 170, 170);

        int planetNameOutlineSize = TextData.instance.GetSmallTextOutlineSize();
        int modeNameOutlineSize = TextData.instance.CustomTxtSize(8, 5, 5, 5, 7);

        planetTC = planetName.gameObject.GetComponent<TextComponent>();
        modeTC = textMode.gameObject.GetComponent<TextComponent>();

        planetName.font = TextData.instance.currentFont;
        planetName.fontSize = fontSize;

        textMode.font = TextData.instance.currentStoryFont;

        planetTC.Setting(planetNameOutlineSize);
        modeTC.Setting(modeNameOutlineSize);
    }

    /// <summary>
    /// Each picture starts OFF if its id is unlocked and LOCKED otherwise. Picture 6 is then
    /// hidden, and HoverPlanet shows the last slot only while it is hovered and unlocked.
    /// </summary>
    private void InitPlanetPics()
    {
        for (int i = 0; i < planetPics.Length; i++)
        {
            if (unlockedModeIds.IndexOf(planetPics[i].id) != -1)
            {
                planetPics[i].SetState(PlanetPic.OFF);
            }
            else
            {
                planetPics[i].SetState(PlanetPic.LOCKED);
            }
        }
        planetPics[6].gameObject.SetActive(false);
    }

    private void Init()
    {
        HoverPlanet(planetPicIdx, true);
        planetName.DOFade(1, 0.4f);
        textMode.DOFade(1, 0.4f);
        // mainKey becomes the first controller with id other than -1, searching player 0's list
        // before player 1's, and only if mainKey is still null.
        foreach(Controller c in GameData.instance.players[0])
        {
            if (GameData.instance.mainKey == null && c.id != -1)
            {
                GameData.instance.mainKey = c;
            }
        }
        foreach(Controller c in GameData.instance.players[1])
        {
            if (GameData.instance.mainKey == null && c.id != -1)
            {
                GameData.instance.mainKey = c;
            }
        }
    }

    private void Update()
    {
        // Stars keep spawning before activation and during slides; only input is gated below.
        SpawnStars();

        if (!isActive || isSliding)
        {
            return;
        }

        // At most one of these four actions runs per frame, in this priority. Escape is checked
        // outside the chain as a keyboard route to Back.
        if (Controller.AnyControlAxisDown("hor", -1))
        {
            ChangePlanet(true);
        }
        else if (Controller.AnyControlAxisDown("hor", +1))
        {
            ChangePlanet(false);
        }
        else if (Controller.AnyControlButtonDown(Controller.CONFIRM))
        {
            Confirm();
        }
        else if (Controller.AnyControlButtonDown(Controller.BACK))
        {
            Back();
        }

        if (Input.GetKeyDown (KeyCode.Escape))
        {
            Back();
        }
    }

    /// <summary>
    /// With seven pictures and CHAOS locked, the wrap uses six slots: left from 0 goes to 5, and
    /// right from 5 reaches 6 == Length-1 and wraps to 0. With CHAOS unlocked, left from 0 goes to
    /// 6 and right from 6 goes to 0. Input is locked for 0.22s.
    /// </summary>
    private void ChangePlanet(bool left)
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);

        isSliding = true;
        Invoke("StopSliding", 0.22f);

        // The old picture is first returned to OFF or LOCKED, which hides the last slot again if
        // it was hovered.
        HoverPlanet(planetPicIdx, false);

        if (left)
        {
            planetPicIdx--;
            if (planetPicIdx == -1)
            {
                if (neptuneUnlocked)
                {
                    planetPicIdx = planetPics.Length - 1;
                }
                else
                {
                    planetPicIdx = planetPics.Length - 2;
                }
            }
        }
        else
        {
            planetPicIdx++;
            if ((neptuneUnlocked && planetPicIdx == planetPics.Length) ||
                (!neptuneUnlocked && planetPicIdx == (planetPics.Length - 1)))
            {
                planetPicIdx = 0;
            }
        }

        HoverPlanet(planetPicIdx, true);
    }

    /// <summary>
    /// Sets planetPicIdx itself, so any caller's index becomes current. Locked pictures show
    /// "LOCKED", the layoutSprites[5] layout and the matching background, then return without
    /// touching gameMode. Unlocked pictures set gameMode even when on is false, so gameMode follows
    /// the most recent unlocked call.
    /// </summary>
    private void HoverPlanet(int _idx, bool on)
    {
        planetPicIdx = _idx;

        if (unlockedModeIds.IndexOf(planetPics[planetPicIdx].id) == -1)
        {
            planetName.text = "LOCKED";
            textMode.text = "LOCKED";
            gemLayout.sprite = layoutSprites[5];
            if (planetPics[planetPicIdx].id == Gameplay.MODE_RANDOM)
            {
                // The random slot uses background 6; other ids use their own id for background,
                // text and layout indexes.
                Background.instance.SetId(6);
                questionMark.SetActive(true);
            }
            else 
            {
                Background.instance.SetId(planetPics[planetPicIdx].id);
                questionMark.SetActive(false);
            }

            if(on)
            {
                planetPics[planetPicIdx].SetState(PlanetPic.LOCKEDHOVER);
            }
            else
            {
                planetPics[planetPicIdx].SetState(PlanetPic.LOCKED);
            }
            return;
        }

        // Makes the last picture visible while hovered; the off branch below hides it again.
        if (planetPicIdx == planetPics.Length - 1 && on)
        {
            planetPics[planetPicIdx].gameObject.SetActive(true);
        }

        GameData.instance.gameMode = planetPics[planetPicIdx].id;

        if (planetPics[planetPicIdx].id == Gameplay.MODE_RANDOM)
        {
            Background.instance.SetId(6);
            planetName.text = TextData.instance.data.stage[6];
            textMode.text = TextData.instance.data.mode[6];
            gemLayout.sprite = layoutSprites[6];
            questionMark.SetActive(true);
        }
        else 
        {
            Background.instance.SetId(planetPics[planetPicIdx].id);
            planetName.text = TextData.instance.data.stage[planetPics[planetPicIdx].id];
            textMode.text = TextData.instance.data.mode[planetPics[planetPicIdx].id];
            gemLayout.sprite = layoutSprites[planetPics[planetPicIdx].id];
            questionMark.SetActive(false);
        }

        if(on)
        {
            planetPics[planetPicIdx].SetState(PlanetPic.ON);
        }
        else
        {
            planetPics[planetPicIdx].SetState(PlanetPic.OFF);
            if (planetPicIdx == planetPics.Length - 1)
            {
                planetPics[planetPicIdx].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picture 3 fades in. Loop i = 0..2 slides pictures 2, 1, 0 in from x -30, and i = 0..1 slides
    /// pictures 4, 5 in from +30, with a 0.1s stagger. With delay 1.2, pictures 2 and 4 start at
    /// 1.2s, 1 and 5 at 1.3s, and 0 at 1.4s.
    /// </summary>
    private void AnimatePlanetPics(float delay)
    {
        iTween.FadeTo(planetPics[3].gameObject, iTween.Hash("alpha", 1, "time", 0.4f,
                                        "delay", delay));

        for (int i = 0; i < 3; i++)
        {
            iTween.MoveFrom(planetPics[2 - i].gameObject, iTween.Hash(
                "x", -30,
                "time", 0.4f,
                "delay", i * 0.1f + delay,
                "easetype", iTween.EaseType.easeOutQuad));

            if (i < 2)
            {
                iTween.MoveFrom(planetPics[4 + i].gameObject, iTween.Hash(
                    "x", +30,
                    "time", 0.4f,
                    "delay", i * 0.1f + delay,
                    "easetype", iTween.EaseType.easeOutQuad));
            }
        }
    }

    private void Confirm()
    {
        // Confirm on a locked picture does nothing and leaves input active.
        if ((unlockedModeIds.IndexOf(planetPics[planetPicIdx].id) == -1))
        {
            return;
        }

        if (GameData.instance.gameMode == Gameplay.MODE_RANDOM)
        {
            // Unhovering the random slot first sets its state back to OFF and hides it if it is
            // the last slot.
            HoverPlanet(planetPicIdx, false);
            // Candidates are every picture whose id is unlocked and is not the random mode;
            // Random.Range with int bounds excludes the upper bound, so each candidate index can
            // be drawn.
            List<int> unlockedPicIdxs = new List<int>();
            for (int i = 0; i < planetPics.Length; i++)
            {
                if (unlockedModeIds.IndexOf(planetPics[i].id) != -1 && planetPics[i].id != Gameplay.MODE_RANDOM)
                {
                    unlockedPicIdxs.Add(i);
                }
            }

            // This hover overwrites gameMode with the drawn planet's id in place of the random
            // mode.
            HoverPlanet(unlockedPicIdxs[Random.Range(0, unlockedPicIdxs.Count)], true);
        }

        SoundManager.instance.PlaySfx(SoundManager.instance.sfxConfirm);
        isActive = false;

        // The white cover goes to full alpha in 0.1s, then back to 0 over 0.1s starting at 0.1s.
        iTween.FadeTo(coverWhite, iTween.Hash("alpha", 1,
                            "time", 0.1f));
        iTween.FadeTo(coverWhite, iTween.Hash("alpha", 0,
                            "time", 0.1f,
                            "delay", 0.1f));

        SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);
        Close("CharSelect", 0.6f);
    }

    private void Back()
    {
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
        isActive = false;

        // Leaving from the random slot puts the background back to 0 rather than leaving
        // background 6 up.
        if (planetPics[planetPicIdx].id == Gameplay.MODE_RANDOM)
        {
            Background.instance.SetId(0);
        }

        if (Constant.EXPOMODE && !Constant.SWITCHMODE)
        {
            Close("Title", 0.2f);
        }
        else
        {
            Close("TeamSelect", 0.2f);
        }
    }

    private void Close(string scene, float delay = 0)
    {
        ScreenTransititon.instance.Close(scene, delay);
    }

    private void Activate()
    {
        isActive = true;
    }

    private void StopSliding()
    {
        isSliding = false;
    }

    /// <summary>
    /// Roughly every 0.04s (the counter resets, then drains by deltaTime), a star is placed by
    /// Calc.RotatePoint from the origin, (0, 28) and a random whole angle 0-359. It is given a
    /// scale of 1 to 2, then moved to the origin and shrunk to 0 over the same 0.4-0.8s, with End
    /// called on completion. At most one star spawns per frame.
    /// </summary>
    private void SpawnStars()
    {
        if (randomCounter <= 0)
        {
            randomCounter = 0.04f;
            Vfx star = VfxManager.instance.GetVfx(VfxManager.CHARSTAR);
            star.transform.position = Calc.RotatePoint(Vector2.zero, new Vector2(0, 28), Random.Range(0, 360));
            float size = Random.Range(1f, 2f);
            float movetime = Random.Range(0.4f, 0.8f);

            star.transform.localScale = new Vector2(size, size);
            star.Begin();
            iTween.MoveTo(star.gameObject, iTween.Hash(
                "x", 0,
                "y", 0,
                "time", movetime,
                "easetype", iTween.EaseType.linear
            ));

            iTween.ScaleTo(star.gameObject, iTween.Hash(
                "scale", new Vector3(0, 0, 0),
                "time", movetime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "End"
            ));
        }
        else
        {
            randomCounter -= Time.deltaTime;
        }
    }
}
