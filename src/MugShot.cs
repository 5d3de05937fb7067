/*
 * Shows one sprite chosen by index from either the normal or the locked array.
 */
using UnityEngine;

public class MugShot : MonoBehaviour {

	public Sprite[] sprites;
	public Sprite[] lockedSprites;
	public SpriteRenderer sr;

	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetSprite(int idx, bool locked = false)
	{
		if(locked)
			sr.sprite = lockedSprites[idx];
		else
			sr.sprite = sprites[idx];
	}
}
