using DG.Tweening;
using UnityEngine;

/// <summary>
/// A character outline left behind as a trail in the Opening: Begin shows it and fades it out, then
/// it goes back to its pool.
/// </summary>
public class OutlineVfx : MonoBehaviour
{
	public Sprite[] sprites;	// 10: the outline of each character Opening names (0..9)
	public float lifetime = 0.3f;
	public bool isActive;

	SpriteRenderer sr;

	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetSprites(int idx)
	{
		sr.sprite = sprites[idx];
	}

	public void SetColor(Color color)
	{
		sr.color = color;
	}

	public void Begin()
	{
		isActive = true;
		gameObject.SetActive(true);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
		sr.DOFade(0, lifetime);
		Invoke("End", lifetime);
	}

	void End()
	{
		isActive = false;
		gameObject.SetActive(false);
	}
}
