using UnityEngine;

/// <summary>
/// The "press ultra" prompt of a team, shown while rage is full. UpdateAnim restarts its blink;
/// an inactive prompt has nothing to animate.
/// </summary>
public class RageBtn : MonoBehaviour {
	public void UpdateAnim() {
		if(!gameObject.activeInHierarchy) {
			return;
		}

		iTween.Stop(gameObject);
		iTween.FadeTo(gameObject, 1, 0);
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.2f, "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}
}
