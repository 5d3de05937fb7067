using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The outline and drop shadows of a Text. The outline is two Outline effects, one stretched
/// vertically and one horizontally, so its size can be set as one number.
/// </summary>
public class TextComponent : MonoBehaviour
{
	public Outline[] outline;	// at least 2
	public Shadow[] shadow;		// at least 3

	// When not set, they are the Outline and plain Shadow components on this object, in order.
	void Awake()
	{
		if (outline == null || outline.Length == 0)
			outline = GetComponents<Outline>();
		if (shadow == null || shadow.Length == 0)
			shadow = Array.FindAll(GetComponents<Shadow>(), s => !(s is Outline));
	}

	public void Setting(int size)
	{
		outline[0].effectDistance = new Vector2(2, size);
		outline[1].effectDistance = new Vector2(size, 2);
	}

	// Also shows or hides the drop shadows.
	public void Setting(bool showShadow, int size)
	{
		Setting(size);
		foreach (Shadow s in shadow)
			s.enabled = showShadow;
	}
}
