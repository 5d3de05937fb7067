// Stand-in for UnityEngine.UI (Graphic, Text, Image, RawImage, Canvas, Shadow, Outline), written for this project.
// Nothing is drawn: each component keeps its values, and the start program's `show` prints active texts.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform => transform as RectTransform;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color.a = alpha;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool supportRichText = true, resizeTextForBestFit;
		public float lineSpacing = 1;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public bool preserveAspect;
	}

	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Canvas : Behaviour { public int sortingOrder; public string sortingLayerName = "Default"; }
	public class CanvasScaler : Behaviour { }

	public abstract class BaseMeshEffect : Behaviour { }

	public class Shadow : BaseMeshEffect
	{
		public Vector2 effectDistance = new Vector2(1, -1);
		public Color effectColor = new Color(0, 0, 0, 0.5f);
		public bool useGraphicAlpha = true;
	}

	public class Outline : Shadow { }

	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
