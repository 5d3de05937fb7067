/*
 * Plays a timed intro that follows an audio clip. A JSON list of sections, each holding a time in
 * seconds and a method name, is loaded from Resources. Once the clip plays, each method is invoked
 * by name when the clip's sample position reaches that section's time. The invoked methods use
 * DOTween tweens, Spine animations and object toggles to move through splash logos, three waves of
 * characters over scrolling bands, a logo reveal, a space voyage, a milky way scene and a group
 * shot. Most sections share the white and black cover sprites, so each one inherits the cover
 * alpha left by the one before. Any key press after activation stops every tween, fades the music
 * and loads the title or language-selection scene, depending on the save data.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Opening:MonoBehaviour
{
    #region —-- SERIALIZABLE FIELDS ---
    /// <summary>
    /// Turned on for the voyage and milky way scenes, where ZoomCam scales it together with the
    /// camera, and turned off again for the group shot.
    /// </summary>
    [SerializeField] private GameObject blackFrame;
    [Header("splash section")]
    [SerializeField] private GameObject[] logos;
    [SerializeField] private SpriteRenderer bgBlack;
    [SerializeField] private GameObject bgBlueBlack;   
    /// <summary>
    /// Full-screen black cover; logoFadeout, FadeToBlack and ToTitle fade it in, and several
    /// sections clear it instantly.
    /// </summary>
    [SerializeField] private SpriteRenderer coverBlack;
    /// <summary>
    /// Full-screen white cover used for flashes and scene changes; most sections set or animate its
    /// alpha rather than toggling it.
    /// </summary>
    [SerializeField] private SpriteRenderer coverWhite;
    [SerializeField] private GameObject blkDjarwani;

    [Space]
    [Header("Trio Character Wave")]
    [SerializeField] private GameObject waveParent;
    [SerializeField] private SpriteRenderer ultraBG;
    /// <summary>
    /// ultraSprite index 0 is used by UltraPurple and index 1 by UltraYellow; charSprite is indexed
    /// by the per-character tween methods.
    /// </summary>
    [SerializeField] private Sprite[]
        ultraSprite,
        charSprite;
    [SerializeField] private SpriteRenderer[] charObject;
    [SerializeField] private SpriteRenderer quickUltraLine;
    [SerializeField] private SpriteRenderer UltraLine;
    /// <summary>
    /// Indices 0 and 1 are used by UltraPurple, indices 2 and 3 by UltraYellow.
    /// </summary>
    [SerializeField] private Sprite[] ultraLineSprite;
    [SerializeField] private SpriteRenderer[] 
        characterOutline;
    /// <summary>
    /// Indexed by the charRef that the three tween methods pick from trioParty; the same index is
    /// passed to OutlineVfx.SetSprites.
    /// </summary>
    [SerializeField] private Sprite[] charOutlineSprites;

    [Space]
    [Header("Djarwani swing + Logo USBB")]
    [SerializeField] private GameObject normDjarwani;
    [SerializeField] private GameObject anticipateDjarwani;
    [SerializeField] private GameObject swingDjarwani;
    [SerializeField] private Animator USBBlogo;
    [SerializeField] private SkeletonAnimation djarwani;
    [SerializeField] private Gradient gradient;
    [SerializeField] private OutlineFxManager outlineManager;
    /// <summary>
    /// ShowTrail spreads this array evenly across a trail, so successive copies step through the
    /// colors in order.
    /// </summary>
    [SerializeField] private Color[] color;

    [Header("Voyage")]
    [SerializeField] private GameObject voyageParent;
    [SerializeField] private SpriteRenderer[] spaceShips;
    [SerializeField] private Transform earth, stars;

    [Header("MilkyWay")]
    [SerializeField] private GameObject milkywayParent;
    [SerializeField] private GameObject thunder;
    [SerializeField] private Transform[] planets;
    /// <summary>
    /// Absolute target X for each planet, matched by index, so it needs at least as many entries as
    /// planets.
    /// </summary>
    [SerializeField] private float[] xPlanetPosModifier;
    [SerializeField] private SpriteRenderer bus;
    [SerializeField] private SpriteRenderer sign;

    [Header("RADEN")]
    [SerializeField] private SpriteRenderer raden;

    [Header("GROUP SHOT")]
    [SerializeField] private GameObject groupshotParent;
    [SerializeField] private Transform[] charGroup;
    /// <summary>
    /// Target position for each charGroup entry, matched by index.
    /// </summary>
    [SerializeField] private Vector2[] finalPos;

    #endregion
    #region ---OTHER VARIABLE---
    private AudioSource opSound;
    /// <summary>
    /// One flag per JSON section, sized in loadOpening and set once that section's function has
    /// been invoked.
    /// </summary>
    private bool[] check;
    private string fileName = "opening_identifier";
    SectionJSON data;
    bool isActive;
    /// <summary>
    /// Set to 1, 2 or 3 by SetupWave1 to SetupWave3; any other value falls to the default branches,
    /// which leave charRef at 0.
    /// </summary>
    private int trioParty;
    /// <summary>
    /// Assigned only by the three-argument ZoomCam; ToTitle kills it.
    /// </summary>
    private Sequence sequence;
    /// <summary>
    /// A character dashes for 0.25 s, then drifts for 3 s; ultraspeed is the loop period of the
    /// scrolling background band.
    /// </summary>
    private float characterTweenTime = 0.25f,
        characterFollowTweenTime = 3.0f,
        ultraspeed = 1.2f;
    #endregion
    #region --MONOBEHAVIOUR METHODS ---
    private void Awake()
    {
        // The transition opens only when this is not the first intro; ToTitle clears isFirstintro,
        // so later loads of this scene open it.
        if (!GameData.instance.isFirstintro)
            ScreenTransititon.instance.Open();
        setupOpening();
        loadOpening();
        GameData.instance.isAttractMode = false;

        // Setting firstApplet stops controller support from being shown again while GameData keeps
        // that value.
        if (!GameData.instance.firstApplet && Constant.EXPOMODE
            && Constant.SWITCHMODE)
        {
            GameData.instance.ShowControllerSupport();
            GameData.instance.firstApplet = true;
        }
    }
    private void Start()
    {
        if(Constant.PSMODE)        
            SaveData.instance.InitPS4();       
        
        // Runs two seconds before Activate enables input, so the save data is loaded or reset
        // before ToTitle reads firstBoot.
        LoadData();
    }
    void LoadData()
    {
        // The dataLoaded guard keeps loading, and the Switch init, to a single pass even when this
        // scene is loaded again.
        if (!SaveData.instance.dataLoaded)
        {
            if (Constant.SWITCHMODE)
                SaveData.instance.InitSwitch();

            SaveData.instance.Load();
            // Falls back to ResetData when Load leaves no data.
            if (SaveData.instance.data == null)
                SaveData.instance.ResetData();

            SaveData.instance.dataLoaded = true;
        }
    }
    void setupOpening()
    {
        opSound = GetComponent<AudioSource>();
        // DOFade with duration 0 sets the alpha at once; the white cover starts transparent but
        // active, so later flashes only animate alpha.
        coverWhite.DOFade(0, 0);
        coverWhite.gameObject.SetActive(true);
        coverBlack.gameObject.SetActive(true);
        voyageParent.SetActive(false);
        milkywayParent.SetActive(false);
        raden.gameObject.SetActive(false);
        blackFrame.SetActive(false);
        groupshotParent.SetActive(false);

        coverWhite.DOFade(0, 0);
        // Bus and sign start invisible until ShowBus fades them in.
        bus.DOFade(0,0);
        sign.DOFade(0,0);
    }
    void loadOpening()
    {
        var filePath = "GameData/" + fileName;
        string fileText;
        // The path is relative to a Resources folder and has no extension; if the asset is
        // missing, Load returns null and the next line throws.
        TextAsset asset = Resources.Load<TextAsset>(filePath);
        fileText = asset.text;
        data = JsonUtility.FromJson<SectionJSON>(fileText);
        check = new bool[data.section.Length];
        // Waits two seconds before the audio starts and sections can fire; Invoke finds Activate
        // by name.
        Invoke("Activate", 2.0f);
    }
    private void Activate()
    {
        isActive = true;
        opSound.Play();
    }
    private void Update()
    {
        if(isActive)
        {
            // A new checker coroutine starts every frame while active; the check flags keep each
            // section's function from being called more than once across all of them.
            StartCoroutine(checker());

            if (Input.anyKeyDown)            
                ToTitle();
            
        }        
    }

    private IEnumerator checker()
    {
        int i = 0;
        while (i < data.section.Length)
        {
            // Converts the section time to a sample index, e.g. 2.5 s at 44100 Hz gives 110250, so
            // timing follows audio playback rather than frame time.
            float nSample = data.section[i].time * opSound.clip.frequency;

            // Waits until playback reaches that sample; if another coroutine has already fired
            // this section, check[i] keeps this one yielding on that index.
            while(opSound.timeSamples < nSample || check[i] )            
                yield return null;
            
            // Invoke resolves the method name on this component, so each JSON function string must
            // match a method name here exactly, and renaming a method breaks the section that
            // names it.
            Invoke(data.section[i].function, 0);
            // The flag is set in the same step as the invoke, so other coroutines reaching this
            // index later in the frame see it.
            check[i] = true;
            i++;
        }
    }
    #endregion

    #region --SPLASH SECTION
    void LogoRensarex()
    {
        bgBlack.gameObject.SetActive(true);
        // Clears the black cover instantly to reveal the first logo.
        coverBlack.DOFade(0, 0);
        blkDjarwani.SetActive(false);
        logos[0].SetActive(true);
    }
    
    void LogoAlvaren()
    {
        bgBlack.gameObject.SetActive(true);        
        logos[1].SetActive(true);
    }
    void logoFadeout()
    {
        // Hides the logos behind black over 0.2 s; DjarwaniBlack and DjarwaniDarkThunder clear it
        // instantly.
        coverBlack.DOFade(1, 0.2f);
    }

    void DjarwaniBlack()
    {
        coverBlack.DOFade(0, 0);
        bgBlueBlack.SetActive(true);
        bgBlack.gameObject.SetActive(false);
        logos[0].SetActive(false);
        logos[1].SetActive(false);
        // Sets the AnimationState speed to three times normal; later methods set
        // SkeletonAnimation.timeScale, a separate property, and leave this value as it is.
        djarwani.AnimationState.TimeScale = 3.0f;
        djarwani.AnimationState.SetAnimation(0, "Idle_Dark", true);
    }
    void DjarwaniDarkThunder()
    {
        coverBlack.DOFade(0, 0);
        bgBlueBlack.SetActive(true);
        bgBlack.gameObject.SetActive(false);
        logos[0].SetActive(false);
        logos[1].SetActive(false);
        // Lightning_1 plays once and Lightning_2 is queued to follow it on the same track without
        // looping.
        djarwani.AnimationState.SetAnimation(0, "Idle_Lightning_1", false);
        djarwani.AnimationState.AddAnimation(0, "Idle_Lightning_2", false, 0.0f);
    }
    public void QuickFlash()
    {
        // Jumps to opaque white, then fades out over 0.2 s to make a brief flash.
        coverWhite.DOFade(1, 0);
        coverWhite.DOFade(0, 0.2f);
    }
    #endregion

    #region --TRIO CHARACTER WAVE --
    /// <summary>
    /// charObject[0] is the one TweenRightToLeft brings in to the left side; this restores its
    /// color and scales it toward 1.4 over 1.5 s.
    /// </summary>
    private void showLeft()
    {
        showChar(charObject[0]);
        charObject[0].transform.DOScale(1.4f, 1.5f);
        QuickFlash();
        burstOutline(characterOutline[0]);
    }
    private void showRight()
    {
        showChar(charObject[1]);
        charObject[1].transform.DOScale(1.4f, 1.25f);
        QuickFlash();
        burstOutline(characterOutline[1]);
    }
    /// <summary>
    /// Unlike the side characters, the middle one keeps its scale.
    /// </summary>
    private void showMid()
    {
        showChar(charObject[2]);
        QuickFlash();
        burstOutline(characterOutline[2]);
    }

    private void burstOutline(SpriteRenderer outline)
    {
        // DOScale with a float scales uniformly toward the current x scale plus 0.25, e.g. 1.0 to
        // 1.25, while fading out over 0.5 s; SetupWave restores scale 1 and alpha 1.
        outline.transform.DOScale(outline.transform.localScale.x + 0.25f,0.5f);
        outline.DOFade(0, 0.5f);
    }
    /// <summary>
    /// Takes an effect from outlineManager every 0.1 s, places it at pos, sets it to pos's scale at
    /// once, then grows it by 0.35 over 0.3 s.
    /// </summary>
    private IEnumerator showOutlineScale(Transform pos, int amount, int outlineIndex)
    {
        int i = 0;
        while (i < amount)
        {
            OutlineVfx trail = outlineManager.GetVfx() as OutlineVfx;
            trail.transform.position = pos.position;
            trail.transform.DOScale(pos.localScale.x, 0);
            trail.transform.DOScale(pos.localScale.x + 0.35f, 0.3f);
            trail.SetSprites(outlineIndex);              
            trail.Begin();
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }
    private void showChar(SpriteRenderer character)
    {
        character.color = new Color(1, 1, 1);       
    }
    private void setCharBlack(SpriteRenderer charObj, Sprite character)
    {
        charObj.sprite = character;
        // A black tint turns the sprite into a silhouette until showChar restores white.
        charObj.color = new Color(0, 0, 0);
    }

    /// <summary>
    /// charObject[1] starts at a negative x, dashes to finalPos.x in 0.25 s, then drifts 2 units
    /// further over 3 s; the sequence plays these steps in order.
    /// </summary>
    private void TweenLeftToRight(Sprite character, Vector2 finalPos)
    {        
        setCharBlack(charObject[1], character);
        Sequence mysequence = DOTween.Sequence();
        mysequence.Append(charObject[1].transform.DOMoveX(finalPos.x,
        characterTweenTime));
        mysequence.Append(charObject[1].transform.DOMoveX(finalPos.x + 2,
                characterFollowTweenTime));

        // The outline index matches the charSprite index each wave passes in (8 in wave 1, 9 in
        // wave 2, 0 in wave 3), so this table must change together with those callers.
        int charRef = 0;
        switch (trioParty)
        {
            case (1):
                charRef = 8;
                break;
            case (2):
                charRef = 9;
                break;
            case (3):
                charRef = 0;
                break;
            default:
                break;
        }
        // The trail starts in the same frame as the dash, so copies are dropped along the dash
        // path.
        StartCoroutine(ShowTrail(1, 12, charRef));
    }
    private void TweenRightToLeft(Sprite character, Vector2 finalPos)
    {
        setCharBlack(charObject[0], character);

        Sequence mysequence = DOTween.Sequence();
        mysequence.Append(charObject[0].transform.DOMoveX(finalPos.x,
            characterTweenTime));
        mysequence.Append(charObject[0].transform.DOMoveX(finalPos.x - 2,
                characterFollowTweenTime));
        // Matches the sprites used by tweenBudi (6), tweenTumini (1) and tweenBrodin (5).
        int charRef = 0;
        switch (trioParty)
        {
            case (1):
                charRef = 6;
                break;
            case (2):
                charRef = 1;
                break;
            case (3):
                charRef = 5;
                break;
            default:
                break;
        }
        StartCoroutine(ShowTrail(0, 12, charRef));
    }

    private void TweenDownToUp(Sprite character, Vector2 finalPos)
    {
        setCharBlack(charObject[2], character);
        Sequence mysequence = DOTween.Sequence();
        mysequence.Append(charObject[2].transform.DOMoveY(finalPos.y,
        characterTweenTime));
        mysequence.Append(charObject[2].transform.DOMoveY(finalPos.y + 1,
                characterFollowTweenTime));

        // Matches the sprites used by tweenRobin (4), tweenYayuk (7) and tweenNyammo (3).
        int charRef = 0;
        switch (trioParty)
        {
            case (1):
                charRef = 4;
                break;
            case (2):
                charRef = 7;
                break;
            case (3):
                charRef = 3;
                break;
            default:
                break;
        }

        // The vertical entry leaves 8 copies instead of 12.
        StartCoroutine(ShowTrail(2, 8, charRef));
    }
    private IEnumerator ShowTrail(int character, float count, int outlineIndex)
    {
        // Setting the outline sprite here lets burstOutline later show the outline that matches
        // this character.
        characterOutline[character].sprite = charOutlineSprites[outlineIndex];
        int i = 0;
        while (i < count)
        {
            OutlineVfx trail = outlineManager.GetVfx() as OutlineVfx;
            // The position is read on every pass, so the copies follow the moving character.
            trail.transform.position = charObject[character].transform.position;
            trail.transform.DOScale(charObject[character].transform.localScale.x,0);
            trail.SetSprites(outlineIndex);
            // count is a float, so this is float division; with 4 colors and 8 copies, i = 0 to 1
            // gives 0, 2 to 3 gives 1, up to 6 to 7 gives 3, and since i stays below count the
            // index stays below color.Length.
            int colorIndex = (int)(color.Length/ count * i);
            trail.SetColor(color[colorIndex]);
            trail.Begin();
            // WaitForSeconds resumes at most once per frame, so at usual frame rates this yields
            // about one copy per frame.
            yield return new WaitForSeconds(0.0075f);
            i++;
        }
    }

    /// <summary>
    /// Called before waves 2 and 3 to undo the reveal scaling and the outline burst from the
    /// previous wave.
    /// </summary>
    void SetupWave()
    {
       
        foreach (SpriteRenderer character in charObject)
        {
            character.transform.DOScale(1.5f, 0);
        }

        foreach (SpriteRenderer outline in characterOutline)
        {
            outline.transform.DOScale(1.0f, 0);
            outline.DOFade(1.0f, 0);
        }
    }
    void UltraPurple()
    {
        // The band moves this far in each loop; LoopType.Restart jumps it back to startX at the
        // start of every cycle.
        float shiftWidth = 47.4f;
        ultraBG.sprite = ultraSprite[0];
        var startX = ultraBG.transform.position.x;

        
        ultraBG.transform.DOMoveX(startX + shiftWidth, ultraspeed).SetEase(Ease.Linear).
            SetLoops(-1,LoopType.Restart);
        
        UltraLine.flipX = false;
        UltraLine.sprite = ultraLineSprite[0];
        startX = UltraLine.transform.position.x;

        // The lines loop faster than the band: 1.2 × 0.6 = 0.72 s and 1.2 / 2.5 = 0.48 s per
        // cycle.
        UltraLine.transform.DOMoveX(startX + shiftWidth, ultraspeed * (3.0f / 5.0f))
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);

        quickUltraLine.flipX = false;
        quickUltraLine.sprite = ultraLineSprite[1];
        startX = quickUltraLine.transform.position.x;

        quickUltraLine.transform.DOMoveX(startX + shiftWidth, ultraspeed/
            2.5f).SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);
    }
    void UltraYellow()
    {
        // Same pattern mirrored: a negative shift scrolls the other way, with flipped lines and
        // sprites 1, 2 and 3.
        float shiftWidth = -47.4f;
        ultraBG.sprite = ultraSprite[1];
        var startX = ultraBG.transform.position.x;

        ultraBG.transform.DOMoveX(startX + shiftWidth, ultraspeed).
            SetEase(Ease.Linear).
            SetLoops(-1, LoopType.Restart);

        UltraLine.flipX = true;
        UltraLine.sprite = ultraLineSprite[2];
        startX = UltraLine.transform.position.x;

        UltraLine.transform.DOMoveX(startX + shiftWidth, ultraspeed * (3.0f / 5.0f)).
            SetEase(Ease.Linear).
            SetLoops(-1, LoopType.Restart);

        quickUltraLine.flipX = true;
        quickUltraLine.sprite = ultraLineSprite[3];
        startX = quickUltraLine.transform.position.x;

        quickUltraLine.transform.DOMoveX(startX + shiftWidth, ultraspeed/2.5f).
            SetEase(Ease.Linear).
            SetLoops(-1, LoopType.Restart);
    }
    
    void SetupWave1()
    {
        djarwani.gameObject.SetActive(false);
        coverWhite.DOFade(0, 0);
        coverWhite.gameObject.SetActive(true);
        bgBlueBlack.SetActive(false);
        bgBlack.gameObject.SetActive(false);
        logos[1].SetActive(false);
        waveParent.SetActive(true);
        normDjarwani.SetActive(false);
        blkDjarwani.SetActive(false);
        trioParty = 1;
        UltraPurple();
        // All three characters start off screen (right, left and below); only the first dash
        // starts here, and the other two come from later sections.
        charObject[0].transform.position = new Vector2(33.8f, -9.69f);
        charObject[1].transform.position = new Vector2(-36.4f, -9.13f);
        charObject[2].transform.position = new Vector2(-0.93f, -29.7f);

        tweenBudi();

    }
    void tweenBudi()
    {
        Vector2 finalPos = new Vector2(-13.94f, -9.69f);
        TweenRightToLeft(charSprite[6], finalPos);
    }

    

    void tweenDolah()
    {
        Vector2 finalPos = new Vector2(10.84f, -9.13f);
        TweenLeftToRight(charSprite[8], finalPos);
        // The flip is set after the tween has started; waves 2 and 3 clear it before their tween.
        charObject[1].flipX = true;
        characterOutline[1].flipX = true;
    }
    
    void tweenRobin()
    {
        Vector2 finalPos = new Vector2(-0.93f, -10.06f);
        TweenDownToUp(charSprite[4], finalPos);
    }
    void SetupWave2()
    {        
        SetupWave();
        UltraYellow();
        trioParty = 2;
        charObject[0].transform.position = new Vector2(34.0f, -5.12f);
        charObject[1].transform.position = new Vector2(-37.4f, -10.4f);
        charObject[2].transform.position = new Vector2(0.69f, -31.9f);
        tweenTumini();
    }

    void tweenTumini()
    {
        Vector2 finalPos = new Vector2(-13.48f, -5.12f);
        TweenRightToLeft(charSprite[1], finalPos);
    }

    
    void tweenDonna()
    {
        Vector2 finalPos = new Vector2(13.9f, -10.4f);
        charObject[1].flipX = false;
        characterOutline[1].flipX = false;
        TweenLeftToRight(charSprite[9], finalPos);
    }
    
    void tweenYayuk()
    {        
        Vector2 finalPos = new Vector2(0.69f, -10.13f);
        TweenDownToUp(charSprite[7], finalPos);        
    }

    void SetupWave3()
    {

        SetupWave();
        UltraPurple();
        trioParty = 3;

        charObject[0].transform.position = new Vector2(38.5f, -11.84f);
        charObject[1].transform.position = new Vector2(-34.43f, -9.65f);
        charObject[2].transform.position = new Vector2(0.69f, -31.9f);
        tweenBrodin();
    }

    void tweenBrodin()
    {
        Vector2 finalPos = new Vector2(-10.86f, -11.84f);
        TweenRightToLeft(charSprite[5], finalPos);
    }    

    void tweenAkifu()
    {
        Vector2 finalPos = new Vector2(13.31f, -9.65f);
        charObject[1].flipX = false;
        characterOutline[1].flipX = false;
        TweenLeftToRight(charSprite[0], finalPos);
    }
    
    void tweenNyammo()
    {
        Vector2 finalPos = new Vector2(0.69f, -10.1f);
        TweenDownToUp(charSprite[3], finalPos);
    }
    #endregion


    #region ---DJARWANI LOGO SECTION---
    void showDjarwani()
    {
        djarwani.gameObject.SetActive(true);
        djarwani.AnimationState.SetAnimation(0, "Idle_Bright", true);

        logos[0].SetActive(false);
        bgBlueBlack.SetActive(true);
        bgBlack.gameObject.SetActive(false);
        
        waveParent.SetActive(false);
    }
    void djarwaniAnticipation()
    {
        // Resets the skeleton speed, plays the charge once, then queues the looping charging
        // animation.
        djarwani.timeScale = 1;
        djarwani.AnimationState.SetAnimation(0, "Idle_Charge", false);
        djarwani.AnimationState.AddAnimation(0, "charging", true, 0.0f);
    }
    void djarwaniSwing()
    {
        // At triple speed the smash plays while the white cover fades in over 0.8 s and Djarwani
        // grows and drops over 1.5 s, so the screen is white when showUSBB swaps the scene.
        djarwani.timeScale = 3;
        djarwani.AnimationState.SetAnimation(0, "Smash", false);
        coverWhite.DOFade(0, 0);
        coverWhite.gameObject.SetActive(true);
        coverWhite.DOFade(1, 0.8f);
        djarwani.transform.DOScale(1.25f, 1.5f);
        djarwani.transform.DOMoveY(-15.8f, 1.5f);
    }
    void showUSBB()
    {
        djarwani.gameObject.SetActive(false);
        // Destroys the parent of the wave characters; any wave method invoked after this would
        // touch destroyed objects, so all wave entries must come earlier in the section list.
        Destroy(charObject[0].transform.parent.gameObject);

        bgBlueBlack.SetActive(false);
        USBBlogo.gameObject.SetActive(true);
        USBBlogo.Play("idle");
        coverWhite.DOFade(0, 1.2f);
        // The integer Random.Range excludes its upper bound, so ids 0 to 4 are picked; the Raden
        // section uses 5 and the group shot uses 0.
        Background.instance.SetId(Random.Range(0, 5));
        // Grows linearly to scale 1 over 7 s from whatever scale the scene gives it.
        USBBlogo.transform.DOScale(1.0f, 7).SetEase(Ease.Linear);

    }

    void shinyUSBB()
    {        
        USBBlogo.Play("shine");
    }

    void fadetowhite()
    {
        coverWhite.DOFade(1.0f, 0.2f);
    } 

#endregion

    #region ---VOYAGE---
    void Voyage()
    {
        // Resets the frame to 0.87 and the camera to size 11.5, then eases both out to 1.0 and
        // 13.5 over 5 s.
        ZoomCam();
        blackFrame.SetActive(true);
        USBBlogo.gameObject.SetActive(false);
        // An instant white cover fades away over 1.2 s to reveal the voyage.
        coverWhite.DOFade(1.0f, 0);
        coverWhite.DOFade(0, 1.2f);
        foreach(SpriteRenderer sp in spaceShips)
        {
            // The ships start transparent; ShowSpaceShips fades them in.
            sp.DOFade(0,0);
        }
        bgBlueBlack.SetActive(true);
        voyageParent.SetActive(true);        
        
        stars.DOLocalMoveX(stars.transform.position.x - 3, 8);
        earth.DOMoveX(earth.position.x - 2, 8).SetEase(Ease.Linear);
    }

    void ShowSpaceShips()
    {
        // Ship i fades in after i × 0.35 s and moves by (Length − i) on both axes over 9 s; with 3
        // ships the offsets are 3, 2, 1 and the delays 0, 0.35, 0.7.
        for (int i = 0;i< spaceShips.Length;i++)
        {
            StartCoroutine(ShowSpaceShips(spaceShips[i], i * 0.35f));
            spaceShips[i].transform.DOLocalMove(new Vector2(spaceShips[i].transform.position.x+
                (spaceShips.Length-i),
                spaceShips[i].transform.position.y+
                (spaceShips.Length - i)), 9).SetEase(Ease.Linear);
        }
    }

    IEnumerator ShowSpaceShips(SpriteRenderer spaceship,float time)
    {
        yield return new WaitForSeconds(time);
        spaceship.DOFade(1, 0.5f);
    }

    void VoyageToMilkyFade()
    {
        // Covers the change to white; SetupMilkyway fades it away again.
        coverWhite.DOFade(1, 0.5f);
    }
    #endregion

    #region ---MILKYWAY SEA---

    void SetupMilkyway()
    {
        ZoomCam();
        coverWhite.DOFade(0, 0.5f);
        bus.gameObject.SetActive(true);
        sign.gameObject.SetActive(true);
        milkywayParent.SetActive(true);
        voyageParent.SetActive(false);

        // From here on, stars are shown and hidden with milkywayParent, including during the Raden
        // toggles.
        stars.SetParent(milkywayParent.transform);

        bgBlueBlack.SetActive(false);        
        // Snaps the stars to the world origin, then drifts them to x = 5 over 10 s.
        stars.DOMove(new Vector2(0, 0), 0);
        stars.DOMoveX(5, 10);
        Camera.main.DOOrthoSize(13.5f, 5).SetEase(Ease.Linear);
        for (int i = 0; i < planets.Length; i++)
        {
            planets[i].DOMoveX(xPlanetPosModifier[i], 15).SetEase(Ease.Linear);
        }
    }

    void ShowBus()
    {        
        float time = 6.0f;
        bus.DOFade(1, 1.0f);
        sign.DOFade(1, 1.0f);
        // The bus drifts 3.5 right and 1.8 up while shrinking to 0.85, both over the same 6 s.
        bus.transform.DOMove(new Vector2(bus.transform.position.x + 3.5f,
            bus.transform.position.y + 1.8f), time).SetEase(Ease.Linear);

        bus.transform.DOScale(0.85f, time).SetEase(Ease.Linear);

        sign.transform.DOMoveY(-3.3f, time).SetEase(Ease.Linear);
    }
    void LightningRaden()
    {
        QuickFlash();
        thunder.SetActive(true);        
    }
    void SetupRaden()
    {
        Background.instance.SetId(5);

        // The slide starts just before the object is activated; the tween moves the transform
        // either way.
        raden.transform.DOMoveY(-10.5f, 2.3f);
        raden.gameObject.SetActive(true);
        ShowRaden();        
    }

    /// <summary>
    /// ShowRaden and ShowMilkyWay toggle each other: an opaque Raden hides the milky way, and the
    /// reverse; alpha changes at once.
    /// </summary>
    void ShowRaden()
    {
        raden.DOFade(1, 0);
        
        milkywayParent.SetActive(false);
    }
    void ShowMilkyWay()
    {
        raden.DOFade(0, 0);                
        milkywayParent.SetActive(true);
    }
    void ShowMilkyWayFlash()
    {
        QuickFlash();
        raden.DOFade(0, 0);
        milkywayParent.SetActive(true);
    }
    void MilkywayFadeWhite()
    {
        coverWhite.DOFade(1, 0.85f);
    }
    #endregion
    #region ---GROUPSHOT
    void SetupGroupshot()
    {
        // With frameScale 1.0 the frame stays at scale 1, while the camera zooms from 11.5 to 13.5
        // over 8.5 s through the stored sequence.
        ZoomCam(11.5f,1.0f, 8.5f);
        foreach (Transform member in charGroup)
        {
            member.DOScale(0.8f, 0);
        }
        milkywayParent.SetActive(false);
        blackFrame.SetActive(false);

        Background.instance.SetId(0);

        groupshotParent.SetActive(true);
        coverWhite.DOFade(0, 2.2f);

        for (int i = 0; i < charGroup.Length; i++)
        {
            // Each member moves to finalPos[i] and grows from 0.8 to 1 in the same 8.5 s as the
            // zoom.
            charGroup[i].DOMove(finalPos[i], 8.5f);
            charGroup[i].DOScale(1, 8.5f);
        }

        // Clears the black cover so FadeToBlack can fade in from transparent.
        coverBlack.DOFade(0, 0);
    }
    void FadeToBlack()
    {
        coverBlack.gameObject.SetActive(true);
        coverBlack.DOFade(1, 2.0f);
    }
    #endregion

    #region ----CAMERA ZOOM
    void ZoomCam()
    {
        float longtime = 5;
        blackFrame.transform.DOScale(0.87f, 0);
        blackFrame.transform.DOScale(1.0f, longtime).SetEase(Ease.Linear);

        Camera.main.DOOrthoSize(11.5f, 0);        
        Camera.main.DOOrthoSize(13.5f,longtime).SetEase(Ease.Linear);
    }
    void ZoomCam(float camSize, float frameScale,float duration)
    {        
        blackFrame.transform.DOScale(frameScale, 0);
        blackFrame.transform.DOScale(1.0f, duration).SetEase(Ease.Linear);
        sequence = DOTween.Sequence();
        sequence.Append(Camera.main.DOOrthoSize(camSize, 0));        
        sequence.Append(Camera.main.DOOrthoSize(13.5f, duration));
    }
    #endregion
    void ToTitle()
    {
        // KillAll stops every running tween, including the looping bands, before the fades below
        // start.
        sequence.Kill();
        DOTween.KillAll();
        coverBlack.DOFade(1, 0.05f);
        coverWhite.gameObject.SetActive(false);
        Camera.main.DOOrthoSize(13.5f, 0.1f);
        // Fades the AudioSource volume over 1 s; StopMusic, invoked after the same second, then
        // stops playback.
        opSound.DOFade(0, 1.0f);
        // Clearing isActive stops Update from starting checkers and reading keys, so ToTitle is
        // not reached again from there.
        isActive = false;
        GameData.instance.isFirstintro = false;
        Invoke("StopMusic", 1);               
        // Loads the title scene when firstBoot is true, and the language-selection scene
        // otherwise.
        string sceneName = SaveData.instance.data.firstBoot
            ? "Title"
            : "SelectLanguageFirst";
        ScreenTransititon.instance.Close(sceneName, 0.0f, 0);
    }

    void StopMusic()
    {
        opSound.Stop();
    }
}
