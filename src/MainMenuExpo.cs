/*
 * Runs a two-player title screen. With showSplash set, Awake shows two logos in sequence over
 * black and input opens at about 7.4 s; otherwise a transition panel slides away and input opens
 * at 1.2 s. Once active, each player marks ready once, with a keyboard key or their Smash button,
 * which stops their label blinking and sets its ready sprite. Close slides the panel back in and
 * loads Gameplay when it arrives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuExpo : MonoBehaviour {
    public static bool showSplash = true;

    public LabelPress[] labelPress;
    public Text labelVersion;
    public GameObject screenTransition;
    public GameObject bgBlack;
    public GameObject coverBlack;
    public GameObject coverWhite;
    public GameObject logoRensarex;
    public GameObject logoAlvaren;
    public AudioClip sfxTitle;
    public AudioClip sfxReady;

    bool isActive;
    /// <summary>
    /// One flag per player. Each can only turn true once, so the ready sound plays a single time
    /// per player.
    /// </summary>
    bool[] isPlayerReady = new bool[2];
    

    void Awake() {
        if (showSplash) {
            coverBlack.SetActive(true);
            bgBlack.SetActive(true);

            logoRensarex.SetActive(true);
            iTween.FadeTo(logoRensarex, 0, 0);

            logoAlvaren.SetActive(true);
            iTween.FadeTo(logoAlvaren, 0, 0);

            Invoke("ShowSplash", 0.6f);
        }

        else {
            screenTransition.SetActive(true);
            // Slides the transition panel left to x −76.8 after 0.8 s, uncovering the screen.
            iTween.MoveTo(screenTransition, iTween.Hash("x", -76.8f, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuad, "delay", 0.8f));

            Invoke("Activate", 1.2f);
        }

        Init();
    }

    /// <summary>
    /// Timeline from this call: the first logo fades in at 0.4 s and out at 2 s, the second fades
    /// in at 3.4 s and out at 5 s, the background fades from 6.4 s, and input opens at 6.8 s.
    /// </summary>
    void ShowSplash() {
        coverBlack.SetActive(false);

        iTween.FadeTo(logoRensarex, iTween.Hash("alpha", 1, "time", 0.6f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.FadeTo(logoRensarex, iTween.Hash("alpha", 0, "time", 0.8f, "delay", 2, "easetype", iTween.EaseType.easeOutQuad));

        iTween.FadeTo(logoAlvaren, iTween.Hash("alpha", 1, "time", 0.6f, "delay", 3.4f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.FadeTo(logoAlvaren, iTween.Hash("alpha", 0, "time", 0.8f, "delay", 5f, "easetype", iTween.EaseType.easeOutQuad));

        iTween.FadeTo(bgBlack, iTween.Hash("alpha", 0, "time", 0.6f, "delay", 6.4f));

        Invoke("Activate", 6.8f);
    }

    void Init() {
        coverWhite.SetActive(true);
        iTween.FadeTo(coverWhite, 0, 0);

        isPlayerReady[0] = isPlayerReady[1] = false;

        labelVersion.text = GetVersion();
    }

    void Activate() {
        isActive = true;
        SoundManager.instance.PlaySfx(sfxTitle);
    }

    void Update() {
        if (!isActive) {
            return;
        }

        // Player 0 readies with Y or Smash1 and shows sprite 2; player 1 below uses O or Smash2
        // and shows sprite 3.
        if (Input.GetKeyDown(KeyCode.Y) && !isPlayerReady[0]) {
            SoundManager.instance.PlaySfx(sfxReady);
            isPlayerReady[0] = true;
            labelPress[0].StopBlinking();
            labelPress[0].SetSprite(2);
        }
        if (Input.GetButtonDown("Smash1") && !isPlayerReady[0]) {
            SoundManager.instance.PlaySfx(sfxReady);
            isPlayerReady[0] = true;
            labelPress[0].StopBlinking();
            labelPress[0].SetSprite(2);
        }
        if (Input.GetKeyDown(KeyCode.O) && !isPlayerReady[1]) {
            SoundManager.instance.PlaySfx(sfxReady);
            isPlayerReady[1] = true;
            labelPress[1].StopBlinking();
            labelPress[1].SetSprite(3);
        }
        if (Input.GetButtonDown("Smash2") && !isPlayerReady[1]) {
            SoundManager.instance.PlaySfx(sfxReady);
            isPlayerReady[1] = true;
            labelPress[1].StopBlinking();
            labelPress[1].SetSprite(3);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void Close() {
        screenTransition.SetActive(true);
        // Resets the panel to x 76.8 so it slides in to 0 over 1.2 s before OpenGameplay runs.
        screenTransition.transform.position = new Vector2(76.8f, 0);
        iTween.MoveTo(screenTransition, iTween.Hash("x", 0, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "OpenGameplay"));
    }

    void OpenGameplay() {
        // Stops every running iTween before the scene load.
        iTween.Stop();
        SceneManager.LoadScene("Gameplay");
    }

    /// <summary>
    /// For example, a VERSION of 1.0.itchio gives DEMO VER.1.0, and 1.0 gives VER.1.0; debug builds
    /// append .DEBUG.
    /// </summary>
    string GetVersion() {
        string version = string.Empty;

        if (Constant.VERSION.Contains("itchio")) {
            version += "DEMO VER." + Constant.VERSION.Replace(".itchio", string.Empty);
        }
        else {
            version += "VER." + Constant.VERSION;
        }

        if (Constant.DEBUGMODE) {
            version += ".DEBUG";
        }

        return version;
    }
}
