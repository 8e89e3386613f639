/*
 * Stand-in for Unity's UI components (UnityEngine.UI): Text, Image and GraphicRaycaster keep
 * what the game sets; there is no renderer here.
 */
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	/// <summary>While disabled, the canvas takes no touches.</summary>
	public class GraphicRaycaster : Behaviour
	{
	}
}
