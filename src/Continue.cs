/*
 * Runs the continue countdown after an arcade loss: after a 1.4 s intro it drops numbered sprites
 * from 9 down to 0, about one per second, and each CountDown call schedules the next through an
 * iTween oncomplete. Confirm or Pause during the countdown loads ArcadeEnemy, and Back skips ahead
 * once the current number has settled. Reaching 0 shows the over label and goes to MainMenu.
 */
using UnityEngine;

public class Continue : MonoBehaviour {
    public GameObject labelContinue;
    public GameObject labelOver;
    public GameObject coverWhite;
    public GameObject numberPre;

    bool isActive;
    /// <summary>
    /// Next number to show. It is decremented after each non-zero display, so ten numbers (9 to 0)
    /// appear.
    /// </summary>
    int timeLeft = 9;
    ContNumber number;

    public static int charId = -1;

    void Start() {
        coverWhite.SetActive(true);
        // Both overlays start fully transparent; coverWhite is flashed on confirm and labelOver
        // fades in when the count reaches 0.
        iTween.FadeTo(coverWhite, 0, 0);
        iTween.FadeTo(labelOver, 0, 0);

        ScreenTransititon.instance.Open();

        SoundManager.instance.PlayDelayedSfx(SoundManager.instance.sfxVoice[4], 1);
        Invoke("Activate", 1.4f);
    }

    void Activate() {
        isActive = true;
        iTween.MoveTo(labelContinue, iTween.Hash("x", 0, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
        CountDown();
    }

    void Update() {
        if (!isActive) {
            return;
        }

        if (Controller.AnyControlButtonDown(Controller.CONFIRM) || Controller.AnyControlButtonDown(Controller.PAUSE)) {
            isActive = false;
            SoundManager.instance.PlaySfx(SoundManager.instance.sfxReady);
            iTween.FadeTo(coverWhite, iTween.Hash("alpha", 1, "time", 0.1f));
            iTween.FadeTo(coverWhite, iTween.Hash("alpha", 0, "time", 0.1f, "delay", 0.1f));
            ScreenTransititon.instance.Close("ArcadeEnemy", 1);
            AchievementManager.instance.ContinueIncrement();
        }

        else if (number.transform.position.y < 4 && Controller.AnyControlButtonDown(Controller.BACK)) {
            iTween.Stop(number.gameObject);
            iTween.MoveTo(number.gameObject, iTween.Hash("y", -20, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));
            CountDown();
        }
    }

    void CountDown() {
        // This check also ends the chain when a pending oncomplete fires after Confirm has cleared
        // isActive.
        if (!isActive) {
            return;
        }

        number = Instantiate(numberPre).GetComponent<ContNumber>();
        number.SetSprite(timeLeft);
        number.transform.position = new Vector2(15, 20);
        SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
        iTween.MoveTo(number.gameObject, iTween.Hash("y", 0, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));

        if (timeLeft == 0) {
            isActive = false;

            charId = -1;
            iTween.MoveTo(labelContinue, iTween.Hash("y", 24, "time", 0.4f, "delay", 0.6f, "easetype", iTween.EaseType.easeOutQuad));
            iTween.MoveTo(number.gameObject, iTween.Hash("y", -20, "time", 0.4f, "delay", 0.6f, "easeType", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(labelOver, iTween.Hash("alpha", 1, "time", 1, "delay", 0.8f, "easetype", iTween.EaseType.easeOutQuad));

            SoundManager.instance.PlayDelayedSfx(SoundManager.instance.sfxVoice[5], 0.8f);

            ScreenTransititon.instance.Close("MainMenu", 3.4f);
        }

        else {
            // The drop-out waits 0.6 s and then takes 0.4 s, so the next CountDown runs about 1 s
            // after this one.
            iTween.MoveTo(number.gameObject, iTween.Hash("y", -20, "time", 0.4f, "delay", 0.6f, "easeType", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "CountDown"));
            timeLeft--;
        }
    }
}
