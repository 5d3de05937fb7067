using UnityEngine;

/// <summary>
/// A pooled effect (VfxManager). Begin shows and plays it; End hides it and hands it back to the
/// pool. Effects moved or faded by their caller get End through iTween's oncomplete; one-shot
/// effects end by themselves after lifetime.
/// </summary>
public class Vfx : MonoBehaviour {
	public bool isActive;

	// Seconds until the effect ends by itself; 0 means its caller ends it.
	public float lifetime;

	public virtual void Begin() {
		isActive = true;
		gameObject.SetActive(true);

		CancelInvoke("End");
		if(lifetime > 0) {
			Invoke("End", lifetime);
		}
	}

	public virtual void End() {
		CancelInvoke("End");
		isActive = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Lets the effect's particles settle before it ends (the revive particle after its flight).
	/// </summary>
	public void DelayedEnd() {
		Invoke("End", 0.5f);
	}
}
