/*
 * Call SetGameObject first: it stores the drawing components and the starting material, and every
 * other method reads those fields. In each method an Image comes before a Renderer, so an object
 * with both is handled through its Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.External_Assets.DORDELIX.core
{
	/// <summary>
	/// One interface to the sprite, colour and material of whatever draws a GameObject: a UI Image,
	/// a SpriteRenderer or another Renderer. SetMaterialDefault puts back the material found first.
	/// </summary>
	public class RendererWrapper
	{
		private Image m_Image;
		private SpriteRenderer m_SpriteRenderer;
		private Renderer m_Renderer;
		private Material m_DefaultMaterial;

		public void SetGameObject(GameObject gameObject)
		{
			m_Image = gameObject.GetComponent<Image>();
			m_Renderer = gameObject.GetComponent<Renderer>();
			// The cast leaves m_SpriteRenderer null for other kinds of renderer; those can still
			// take a material, but not a sprite or a colour.
			m_SpriteRenderer = m_Renderer as SpriteRenderer;

			if (m_Image != null)
			{
				m_DefaultMaterial = m_Image.material;
			}
			else if (m_Renderer != null)
			{
				m_DefaultMaterial = m_Renderer.sharedMaterial;
			}
		}

		public bool IsRendererSupport()
		{
			// Only an Image or a SpriteRenderer counts; a plain Renderer gives false even though
			// SetMaterial still works on it.
			return m_Image != null || m_SpriteRenderer != null;
		}

		public bool IsSubtexture()
		{
			if (m_Image != null)
			{
				return TextureHelper.IsSubTexture(m_Image);
			}
			// With no Image this falls through to the SpriteRenderer, and TextureHelper gives
			// false when that is null.
			return TextureHelper.IsSubTexture(m_SpriteRenderer);
		}

		public Vector4 GetTextureCoords()
		{
			if (m_Image != null)
			{
				return TextureHelper.GetUvInAtlasVector4(m_Image);
			}
			return TextureHelper.GetUvInAtlasVector4(m_SpriteRenderer);
		}

		public void SetMaterial(Material material)
		{
			if (m_Image != null)
			{
				m_Image.material = material;
			}
			else if (m_Renderer != null)
			{
				m_Renderer.sharedMaterial = material;
			}
		}

		public void SetMaterialDefault()
		{
			SetMaterial(m_DefaultMaterial);
		}

		public void SetColor(Color color)
		{
			if (m_Image != null)
			{
				m_Image.color = color;
			}
			else if (m_SpriteRenderer != null)
			{
				m_SpriteRenderer.color = color;
			}
		}

		public void SetSprite(Sprite sprite)
		{
			if (m_Image != null)
			{
				m_Image.sprite = sprite;
			}
			else if (m_SpriteRenderer != null)
			{
				m_SpriteRenderer.sprite = sprite;
			}
		}
	}
}
