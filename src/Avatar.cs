using UnityEngine;

/// <summary>
/// A character slot on the character select screen. id is the character (99 the random slot);
/// state 0 free, 1 taken by team 1, 2 by team -1, 3 by both (on the random slot 1 means it is
/// shuffling).
/// </summary>
public class Avatar : MonoBehaviour
{
	// 12: character ids 0..10, then [11] the random slot.
	public Sprite[] sprites;
	public Sprite lockedSprite;
	public SpriteRenderer sr;

	public int id;
	public int state;

	bool locked;
	bool[] hovered = new bool[2];
	float shuffleCounter;
	int shuffleIdx;

	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (id != 99 || state != 1)
			return;

		// The random slot flips through the characters while a pointer rests on it.
		shuffleCounter -= Time.deltaTime;
		if (shuffleCounter <= 0)
		{
			shuffleCounter = 0.04f;
			shuffleIdx = (shuffleIdx + 1) % 10;
			sr.sprite = sprites[shuffleIdx];
		}
	}

	// The random slot is always passed as locked, but shows its own sprite.
	public void SetId(int _id, bool _locked)
	{
		id = _id;
		locked = _locked && id != 99;
		SetSprite();
	}

	void SetSprite()
	{
		if (locked)
			sr.sprite = lockedSprite;
		else
			sr.sprite = sprites[id == 99 ? 11 : id];
	}

	// 1 or 2: hovered by team 1 or team -1; -1 or -2: that team leaves; 0: selected, hover cleared.
	public void SetHover(int hover)
	{
		if (hover > 0)
			hovered[hover - 1] = true;
		else if (hover < 0)
			hovered[-hover - 1] = false;
		else
			hovered[0] = hovered[1] = false;

		// Hovered slots are drawn bright, the others dimmed; alpha is left to the fades.
		float v = (hovered[0] || hovered[1]) ? 1f : 0.7f;
		sr.color = new Color(v, v, v, sr.color.a);
	}

	public void SetState(int _state)
	{
		state = _state;
		if (id == 99 && state == 0)
			SetSprite();
	}
}
