/*
 * Makes a sprite label blink by looping an alpha ping-pong from Awake; StopBlinking freezes it
 * fully opaque, and SetSprite swaps the image by index into sprites.
 */
using UnityEngine;

public class LabelPress : MonoBehaviour {
    public Sprite[] sprites;

    SpriteRenderer sr;

    void Awake() {
        sr = GetComponent<SpriteRenderer>();
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0, "delay", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }

    public void StopBlinking() {
        iTween.Stop(gameObject);
        iTween.FadeTo(gameObject, 1, 0);
    }

    public void SetSprite(int idx) {
        sr.sprite = sprites[idx];
    }
}
