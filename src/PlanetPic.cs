/*
 * Shows one mode's planet picture and its border, picking both sprites from the mode id and a
 * display state (OFF, ON, LOCKED, LOCKEDHOVER). SetState stores the state and then either shows
 * the locked art or rebuilds the sprites from the id through SetSprite.
 */
using UnityEngine;

public class PlanetPic : MonoBehaviour
{
    public const int OFF = 0;
    public const int ON = 1;
    public const int LOCKED = 2;
    public const int LOCKEDHOVER = 3;

    public Sprite[] sprites;
    public Sprite[] borderSprites;
    public Sprite lockedSprite;
    public SpriteRenderer border;

    private SpriteRenderer sr;

    public int id;
    public int state;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    public void SetId(int _id)
    {
        id = _id;
        SetSprite();
    }

    public void SetSprite()
    {
        // Random
        if (id == Gameplay.MODE_RANDOM)
        {
            sr.sprite = sprites[state];
            border.sprite = borderSprites[2 + state];
        }
        else
        {
            // Each id owns two consecutive sprites, offset past the two random-mode slots. For
            // example, id 1 with state ON gives (1+1)*2+1 = 5.
            sr.sprite = sprites[(id + 1) * 2 + state];
            border.sprite = borderSprites[state];
        }
    }

    public void SetState(int _state)
    {
        state = _state;
        if (state == LOCKED)
        {
            sr.sprite = lockedSprite;
            border.sprite = borderSprites[0];
        }
        else if (state == LOCKEDHOVER)
        {
            // Only the border changes here, so the picture keeps whatever sprite was last set.
            border.sprite = borderSprites[1];
        }
        else
        {
            SetSprite();
        }
    }
}
