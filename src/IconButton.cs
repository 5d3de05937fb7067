/*
 * Shows one of its sprites, chosen by index, on this object's SpriteRenderer.
 */
using UnityEngine;

public class IconButton : MonoBehaviour
{
	public Sprite[] sprites;	// at least 2 (SelectLanguage shows [1])

	public void SetSprite(int idx)
	{
		GetComponent<SpriteRenderer>().sprite = sprites[idx];
	}
}
