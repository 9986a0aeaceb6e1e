// Stand-in for the Unity engine (UnityEngine): textures, sprites, materials, renderers, cameras, colliders
// and gizmos. They keep the state the scripts read; nothing is drawn. Images decode through StbImageSharp.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		// RGBA bytes, row 0 at the bottom as the engine keeps them.
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>Decodes PNG or JPEG bytes into the texture (which takes the image's size); false when they do not decode.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			width = img.Width;
			height = img.Height;
			pixels = new byte[width * height * 4];
			int row = width * 4;
			for (int y = 0; y < height; y++) Buffer.BlockCopy(img.Data, (height - 1 - y) * row, pixels, y * row, row);
			return true;
		}

		// Coordinates outside the texture are clamped to its edge.
		public void SetPixel(int x, int y, Color color)
		{
			int i = (Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)) * 4;
			pixels[i] = (byte)Math.Round(Mathf.Clamp01(color.r) * 255f);
			pixels[i + 1] = (byte)Math.Round(Mathf.Clamp01(color.g) * 255f);
			pixels[i + 2] = (byte)Math.Round(Mathf.Clamp01(color.b) * 255f);
			pixels[i + 3] = (byte)Math.Round(Mathf.Clamp01(color.a) * 255f);
		}

		// The engine uploads the pixels to the graphics card here; the stand-in has no card, the pixels stay as set.
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;

		internal Material(string name) { this.name = name; }

		// A copy with its own state, as the engine makes for a renderer's material.
		internal Material(Material source) : this(source.name + " (Instance)")
		{
			mainTexture = source.mainTexture;
			color = source.color;
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material("Default-Material") };
		int ownerId;

		public bool enabled { get; set; } = true;

		/// <summary>This renderer's own materials: the first read copies shared ones, as the engine does.</summary>
		public Material[] materials
		{
			get
			{
				if (ownerId != GetInstanceID())
				{
					mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
					ownerId = GetInstanceID();
				}
				return mats;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	// Positions and widths of the line are not read by the scripts.
	public sealed class LineRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The enabled camera tagged "MainCamera", else the first enabled camera; null when none.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		static Gizmos() { EngineHost.OnReset += () => color = Color.white; }

		// Gizmos are drawn in the editor's scene view only; the stand-in has none.
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Resources
	{
		/// <summary>Frees what nothing references any more; the operation is done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			return new AsyncOperation { done = true };
		}
	}
}
