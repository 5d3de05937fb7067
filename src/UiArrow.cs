/*
 * Moves the object back and forth by 0.6 units in x from its current position: left when scale x
 * is 1, right otherwise.
 */
using UnityEngine;

public class UiArrow : MonoBehaviour {

	float defX;

	public void Animate()
	{
		defX = transform.position.x;

		iTween.MoveTo(gameObject, iTween.Hash("x", defX + (transform.localScale.x == 1 ? -0.6f : 0.6f), "time", 0.18f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
	}
}
