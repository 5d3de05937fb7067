// Stand-in for UnityEngine.UI (Graphic, Text, RawImage, Canvas, Shadow, Outline), written for this project.
// Nothing is drawn: each component keeps its values, and the start program's `show` prints active texts.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;
		public bool supportRichText = true;
	}

	public class RawImage : MaskableGraphic { }

	public class Canvas : Behaviour { }

	public abstract class BaseMeshEffect : Behaviour { }

	public class Shadow : BaseMeshEffect
	{
		public Vector2 effectDistance = new Vector2(1, -1);
	}

	public class Outline : Shadow { }
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
