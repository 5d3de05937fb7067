using DG.Tweening;
using UnityEngine;

/// <summary>
/// The picture behind the prologue or epilogue of the arcade character; it fades in when the story
/// starts.
/// </summary>
public class StoryImage : MonoBehaviour
{
	public Sprite[] prologueSprites;	// 10, by character id 0..9
	public Sprite[] epilogueSprites;	// 10, by character id 0..9

	public void Init(int type, int charId)
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = type == Story.EPILOGUE ? epilogueSprites[charId] : prologueSprites[charId];
		sr.DOFade(0, 0);
	}

	public void Animate()
	{
		GetComponent<SpriteRenderer>().DOFade(1, 0.8f);
	}
}
