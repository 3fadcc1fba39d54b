using System;
using System.Globalization;
using UnityEngine;

namespace Assets.External_Assets.Utils {
	public static class ColorHelper {
		/// <summary>
		/// Color from a packed 0xRRGGBBAA value, e.g. 0xFF0000FF is opaque red.
		/// </summary>
		public static Color UIntToColor(this uint color) {
			return new Color(((color >> 24) & 0xFF) / 255f, ((color >> 16) & 0xFF) / 255f, ((color >> 8) & 0xFF) / 255f, (color & 0xFF) / 255f);
		}

		/// <summary>
		/// Color from "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
		/// </summary>
		public static Color HexToColor(string hex) {
			hex = hex.TrimStart('#');
			if (hex.Length == 6) {
				hex += "FF";
			}
			return UIntToColor(uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
		}

		public static bool IsEqualTo(Color a, Color b) {
			return Math.Abs(a.r - b.r) < 0.001f && Math.Abs(a.g - b.g) < 0.001f && Math.Abs(a.b - b.b) < 0.001f && Math.Abs(a.a - b.a) < 0.001f;
		}
	}
}
