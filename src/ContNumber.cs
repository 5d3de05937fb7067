using UnityEngine;

/// <summary>
/// One number of the Continue countdown.
/// </summary>
public class ContNumber : MonoBehaviour
{
	public Sprite[] sprites;	// 10: digits 0..9

	public void SetSprite(int number)
	{
		GetComponent<SpriteRenderer>().sprite = sprites[number];
	}
}
