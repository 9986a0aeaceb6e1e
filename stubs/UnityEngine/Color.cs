// Stand-in for the Unity engine (UnityEngine): Color, Rect and ColorUtility, with real arithmetic.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Color also has arithmetic operators, more presets and HSV and gamma conversions, but
	/// only these members exist here.
	/// </summary>
	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black => new Color(0f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
		public static Color clear => new Color(0f, 0f, 0f, 0f);
		public static Color red => new Color(1f, 0f, 0f);
		public static Color green => new Color(0f, 1f, 0f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);

		// Clamped linear blend, as the engine does.
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

	}

	/// <summary>
	/// Unity's Rect also offers derived members such as xMin, center and Contains, but only the
	/// four fields exist here.
	/// </summary>
	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class ColorUtility
	{
		static readonly Dictionary<string, string> names = new Dictionary<string, string> {
			{"red", "#FF0000"}, {"cyan", "#00FFFF"}, {"blue", "#0000FF"}, {"darkblue", "#0000A0"},
			{"lightblue", "#ADD8E6"}, {"purple", "#800080"}, {"yellow", "#FFFF00"}, {"lime", "#00FF00"},
			{"fuchsia", "#FF00FF"}, {"white", "#FFFFFF"}, {"silver", "#C0C0C0"}, {"grey", "#808080"},
			{"gray", "#808080"}, {"black", "#000000"}, {"orange", "#FFA500"}, {"brown", "#A52A2A"},
			{"maroon", "#800000"}, {"green", "#008000"}, {"olive", "#808000"}, {"navy", "#000080"},
			{"teal", "#008080"}, {"aqua", "#00FFFF"}, {"magenta", "#FF00FF"},
		};

		/// <summary>#RGB, #RGBA, #RRGGBB, #RRGGBBAA or a colour name; on failure color is (0,0,0,0).</summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default(Color);
			if (string.IsNullOrEmpty(htmlString)) return false;
			string s = htmlString;
			if (s[0] != '#')
			{
				if (!names.TryGetValue(s.ToLowerInvariant(), out s)) return false;
			}
			s = s.Substring(1);
			if (s.Length == 3 || s.Length == 4)
			{
				string wide = "";
				foreach (char ch in s) wide += new string(ch, 2);
				s = wide;
			}
			if (s.Length == 6) s += "FF";
			if (s.Length != 8 || !uint.TryParse(s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v))
				return false;
			color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}
}
