using UnityEngine;
using UnityEngine.UI;

namespace Assets.External_Assets.DORDELIX.core
{
	/// <summary>
	/// Where a sprite lies in its texture, for shaders that work on one part of an atlas.
	/// </summary>
	public static class TextureHelper
	{
		/// <summary>
		/// True when the sprite covers only a part of its texture, as a sprite packed in an atlas.
		/// </summary>
		public static bool IsSubTexture(Sprite sprite)
		{
			if (sprite == null || sprite.texture == null)
			{
				return false;
			}

			Rect rect = sprite.textureRect;
			return rect.width < sprite.texture.width || rect.height < sprite.texture.height;
		}

		public static bool IsSubTexture(SpriteRenderer renderer)
		{
			return renderer != null && IsSubTexture(renderer.sprite);
		}

		public static bool IsSubTexture(Image image)
		{
			return image != null && IsSubTexture(image.sprite);
		}

		/// <summary>
		/// The sprite's rectangle in its texture in pixels: x, y, then width in z and height in w.
		/// </summary>
		public static Vector4 GetUvInAtlasVector4(Sprite sprite)
		{
			Rect rect = sprite.textureRect;
			return new Vector4(rect.x, rect.y, rect.width, rect.height);
		}

		public static Vector4 GetUvInAtlasVector4(SpriteRenderer renderer)
		{
			return GetUvInAtlasVector4(renderer.sprite);
		}

		public static Vector4 GetUvInAtlasVector4(Image image)
		{
			return GetUvInAtlasVector4(image.sprite);
		}
	}
}
