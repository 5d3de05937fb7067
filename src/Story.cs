/*
 * Plays a typed-out story page by page for player one's character. The static type chooses
 * prologue, epilogue or rival dialogue, which sets the text list and music and whether the story
 * image or two alternating mugshots show. Activate, 1.4s after Awake, enables input, loads the
 * first page and starts the arrow bounce. FixedUpdate reveals one more character every third step.
 * A press completes the page first, and a press on a finished page advances, with a 0.08s lockout.
 * After the last page the scene closes to "ArcadeEnemy", "Credits" or "Gameplay" by type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Story : MonoBehaviour
{
    /// <summary>
    /// Read in Awake, Activate and LoadNextText, so it must be set before this scene loads.
    /// </summary>
    public static int type = 0;

    public const int PROLOGUE = 0;
    public const int RIVALDIALOGUE = 1;
    public const int EPILOGUE = 2;

    public Text textStory;
    public Text[] textChara;
    public GameObject arrow;
    public StoryImage storyImage;
    public MugShot[] mugShot;

    private bool isActive = false;
    private bool isSliding = false;
    private bool isKeyDown = false;
    private string[] textList;
    private string story;
    private int charId;
    private int rivalId;
    private int curChar;
    private int counter;
    private int speakingChara;
    private int storyIdx = -1;
    private TextComponent[] tc;
    [SerializeField]
    private ArabicText arabText;

    private void Awake()
    {
        ScreenTransititon.instance.Open();

        // One slot per name text plus a last slot for textStory, so InitText styles all of them.
        tc = new TextComponent[textChara.Length + 1];

        for (int i = 0; i < textChara.Length; i++)
        {
            textChara[i].text = string.Empty;
            textChara[i].font = TextData.instance.currentStoryFont;
            tc[i] = textChara[i].GetComponent<TextComponent>();
        }

        arrow.SetActive(false);
        textStory.text = string.Empty;
        textStory.font = TextData.instance.currentStoryFont;
        tc[textChara.Length] = textStory.GetComponent<TextComponent>();

        charId = GameData.instance.players[0][0].charId;

        if (type == PROLOGUE)
        {
            SoundManager.instance.PlayBgm(SoundManager.instance.bgmStoryPrologue, false);
            textList = TextData.instance.data.prologue[charId].texts;
        }
        else if(type == EPILOGUE)
        {
            textList = TextData.instance.data.epilogue[charId].texts;
            SoundManager.instance.PlayBgm(SoundManager.instance.bgmStoryEpilogue, false);
        }
        else if (type == RIVALDIALOGUE)
        {
            rivalId = GameData.instance.charRival[charId];

            // The first entry whose two characters, mapped through charDict, include charId
            // supplies the texts.
            for (int i = 0; i < TextData.instance.data.rivalDialogue.Length; i++ )
            {
                if (GameData.instance.charDict[TextData.instance.data.rivalDialogue[i].characters[0]] == charId ||
                    GameData.instance.charDict[TextData.instance.data.rivalDialogue[i].characters[1]] == charId)
                {
                    textList = TextData.instance.data.rivalDialogue[i].texts;
                    textChara[0].text = TextData.instance.charData.character[charId].name;
                    textChara[1].text = TextData.instance.charData.character[rivalId].name;

                    if (TextData.instance.IsArabText())
                    {
                        foreach(Text t in textChara)
                        {
                            t.text = ArabicSupport.ArabicFixer.Fix(t.text, true, true);
                        }
                    }
                    textChara[0].DOFade(0, 0);
                    textChara[1].DOFade(0, 0);

                    // speakingChara is set to the opposite side because LoadNextText flips it
                    // before the first page. If the player is characters[0], it starts at 1, and
                    // the flip gives 0, so the player speaks first.
                    if (GameData.instance.charDict[TextData.instance.data.rivalDialogue[i].characters[0]] == charId)
                    {
                        speakingChara = 1;
                    }
                    else
                    {
                        speakingChara = 0;
                    }

                    break;
                }
            }

            storyImage.gameObject.SetActive(false);
            // Player sprites use even indexes and rival sprites odd ones; for example, charId 3
            // gives 6 and rivalId 2 gives 5.
            mugShot[0].SetSprite(charId * 2, false);
            mugShot[1].SetSprite(rivalId * 2 + 1, false);
        }

        if (type != RIVALDIALOGUE)
        {
            storyImage.Init(type, charId);
        }
        // Both start hidden; LoadNextText shows only the current speaker.
        mugShot[0].gameObject.SetActive(false);
        mugShot[1].gameObject.SetActive(false);

        Invoke("Activate", 1.4f);
    }

    private void Activate()
    {
        InitText();
        isActive = true;

        LoadNextText();
        arrow.SetActive(true);
        iTween.MoveTo(arrow, iTween.Hash(
            "y", arrow.transform.position.y - 0.5f,
            "time", 0.18f,
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.easeOutQuad
        ));

        if (type != RIVALDIALOGUE)
        {
            storyImage.Animate();
        }
    }

    private void InitText()
    {
        int outlineSize = TextData.instance.CustomTxtSize(14, 9, 10, 7, 14, 7);

        foreach(TextComponent t in tc)
        {
            t.shadow[2].enabled = false;
            t.Setting(false, outlineSize);
        }
    }

    /// <summary>
    /// storyIdx starts at -1, so the first call shows page 0. Past the last page, input stops and
    /// the scene closes after 0.4s according to type.
    /// </summary>
    private void LoadNextText()
    {
        storyIdx++;
        if (storyIdx >= textList.Length)
        {
            isActive = false;
            if (type == PROLOGUE)
            {
                Close("ArcadeEnemy", 0.4f);
            }
            else if (type == EPILOGUE)
            {
                Close("Credits", 0.4f);
            }
            else if (type == RIVALDIALOGUE)
            {
                Close("Gameplay", 0.4f);
            }
            return;
        }

        curChar = 0;
        textStory.text = string.Empty;
        story = textList[storyIdx];

        if (type == RIVALDIALOGUE)
        {
            textChara[speakingChara].DOFade(0, 0.2f);
            mugShot[speakingChara].gameObject.SetActive(false);
            
            speakingChara = (speakingChara == 0) ? 1 : 0;

            textChara[speakingChara].DOFade(1, 0.2f);
            mugShot[speakingChara].gameObject.SetActive(true);
            // Enters from three times its own x, which is farther out on the same side of the
            // origin.
            iTween.MoveFrom(mugShot[speakingChara].gameObject, iTween.Hash(
                "x", mugShot[speakingChara].transform.position.x * 3,
                "time", 0.2f,
                "easetype", iTween.EaseType.easeOutQuad
            ));
        }
    }

    // A press is kept for the next fixed step, since a frame may run none.
    private void Update()
    {
        if (isActive && Input.anyKeyDown)
        {
            isKeyDown = true;
        }
    }

    private void FixedUpdate()
    {
        if (!isActive)
        {
            return;
        }
        
        if (isKeyDown && !isSliding)
        {
            isSliding = true;
            Invoke("StopSliding", 0.08f);
            // curChar above the length means the page is fully shown; otherwise jumping to the
            // length makes the next reveal print the whole page and mark it done.
            if (curChar > story.Length)
            {
                LoadNextText();
            }
            else
            {
                curChar = story.Length;
            }
        }
        // Cleared every step whether used or not, so a press during the 0.08s lockout is dropped.
        isKeyDown = false;

        if (curChar > story.Length)
        {
            return;
        }

        // A 5-character page needs six reveals (lengths 0 through 5), one every third step, so 18
        // steps before curChar reaches 6.
        if (counter == 2)
        {
            counter = 0;
            textStory.text = story.Substring(0, curChar);
            curChar += 1;
            
            if (TextData.instance.IsArabText())
            {
                textStory.alignment = TextAnchor.MiddleRight;
            }
        }
        else
        {
            counter += 1;
        }
    }

    private void StopSliding()
    {
        isSliding = false;
    }

    private void Close(string scene, float delay = 0)
    {
        ScreenTransititon.instance.Close(scene, delay);
    }
}
