using UnityEngine;

/// <summary>
/// One hp point of a team; shown while the team has at least that many points.
/// </summary>
public class HpIcon : MonoBehaviour {
	public void Show(bool isShown) {
		gameObject.SetActive(isShown);
	}
}
