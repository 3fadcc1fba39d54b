using System;
using UnityEngine;

namespace Assets.External_Assets.Utils.screenshot {
	/// <summary>
	/// Box blur of a texture: each pass averages every pixel with radius pixels on both sides,
	/// first along rows, then along columns.
	/// </summary>
	public class LinearBlur : IDisposable {
		private Color[] m_Line;

		/// <summary>
		/// Blurs the texture in place and returns it.
		/// </summary>
		public Texture2D Blur(Texture2D image, int radius, int iterations) {
			for (int i = 0; i < iterations; i++) {
				BlurPass(image, radius, true);
				BlurPass(image, radius, false);
			}
			image.Apply();
			return image;
		}

		private void BlurPass(Texture2D image, int radius, bool horizontal) {
			int length = horizontal ? image.width : image.height;
			int lines = horizontal ? image.height : image.width;
			if (m_Line == null || m_Line.Length < length) {
				m_Line = new Color[length];
			}

			for (int line = 0; line < lines; line++) {
				for (int i = 0; i < length; i++) {
					m_Line[i] = horizontal ? image.GetPixel(i, line) : image.GetPixel(line, i);
				}

				for (int i = 0; i < length; i++) {
					float r = 0, g = 0, b = 0, a = 0;
					int count = 0;
					for (int j = Math.Max(0, i - radius); j <= Math.Min(length - 1, i + radius); j++) {
						r += m_Line[j].r;
						g += m_Line[j].g;
						b += m_Line[j].b;
						a += m_Line[j].a;
						count++;
					}

					var color = new Color(r / count, g / count, b / count, a / count);
					if (horizontal) {
						image.SetPixel(i, line, color);
					}
					else {
						image.SetPixel(line, i, color);
					}
				}
			}
		}

		public void Dispose() {
			m_Line = null;
		}
	}
}
