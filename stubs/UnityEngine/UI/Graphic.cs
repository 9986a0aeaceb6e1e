// Stand-in for the Unity engine (UnityEngine.UI): Graphic and the graphics the scripts use (Text, Image,
// RawImage). They keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Texture2D white;

		public Color color { get; set; } = Color.white;
		/// <summary>Whether a ray to the pointer stops at this graphic (EventSystem.RaycastAll honours it).</summary>
		public bool raycastTarget { get; set; } = true;

		// The engine's 4x4 white texture that a graphic without its own texture shows.
		protected static Texture2D WhiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4) { name = "UnityWhite" };
					for (int y = 0; y < 4; y++) for (int x = 0; x < 4; x++) white.SetPixel(x, y, Color.white);
				}
				return white;
			}
		}

		public virtual Texture mainTexture => WhiteTexture;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

		public override Texture mainTexture => sprite == null ? WhiteTexture : sprite.texture;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }

		public override Texture mainTexture => texture == null ? WhiteTexture : texture;
	}
}
