using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The outline and drop shadows of a Text. The outline is two Outline effects, one stretched
/// vertically and one horizontally, so its size can be set as one number.
/// </summary>
public class TextComponent : MonoBehaviour
{
	// Set in the scene: the text's Outline and plain Shadow effects, in order.
	public Outline[] outline;	// at least 2
	public Shadow[] shadow;		// at least 3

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
