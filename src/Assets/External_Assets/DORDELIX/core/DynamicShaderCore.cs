/*
 * Wraps one material made from the shader named by SHADER_NAME and writes each visual setting into
 * it as a shader property. Every setter goes through GetMaterial, so setters can be called in any
 * order and the first of them creates the material. On/off settings are sent as the floats 1 and
 * 0.
 */
using UnityEngine;

namespace Assets.External_Assets.DORDELIX.core
{
	/// <summary>
	/// One material of the dynamic shader, with a setter for each of its properties.
	/// </summary>
	public class DynamicShaderCore
	{
		public enum BLEND_MODE
		{
			NORMAL
		}

		public const string SHADER_NAME = "DORDELIX/DynamicShader";

		/// <summary>
		/// Null until GetMaterial runs; after that the same material is returned to every caller,
		/// so all setters write into one instance.
		/// </summary>
		private Material m_Material;

		public Material GetMaterial()
		{
			if (m_Material == null)
			{
				m_Material = new Material(Shader.Find(SHADER_NAME));
			}
			return m_Material;
		}

		public void SetAtlas(bool atlas)
		{
			GetMaterial().SetFloat("_Atlas", atlas ? 1f : 0f);
		}

		/// <summary>
		/// The sprite's rectangle in the atlas, as TextureHelper.GetUvInAtlasVector4 gives it.
		/// </summary>
		public void SetAtlasCoords(Vector4 coords)
		{
			GetMaterial().SetVector("_TexcoordAtlas", coords);
		}

		public void SetBlendMode(BLEND_MODE mode)
		{
			// The enum value is sent as a float, so NORMAL, the only member, sends 0.
			GetMaterial().SetFloat("_BlendMode", (float) mode);
		}

		public void SetGrey(float grey)
		{
			GetMaterial().SetFloat("_Grey", grey);
		}

		public void SetHue(float hue)
		{
			GetMaterial().SetFloat("_Hue", hue);
		}

		public void SetColor(Color color)
		{
			GetMaterial().SetColor("_Color", color);
		}

		public void SetBrightness(float brightness)
		{
			GetMaterial().SetFloat("_Brightness", brightness);
		}

		public void SetBrightnessMultiply(float brightness)
		{
			GetMaterial().SetFloat("_BrightnessMultiply", brightness);
		}

		public void SetContrast(float contrast)
		{
			GetMaterial().SetFloat("_Contrast", contrast);
		}

		public void SetMask(bool mask)
		{
			GetMaterial().SetFloat("_Mask", mask ? 1f : 0f);
		}

		public void SetShiny(bool shiny)
		{
			GetMaterial().SetFloat("_Shiny", shiny ? 1f : 0f);
		}

		public void SetClip(float clip)
		{
			GetMaterial().SetFloat("_Clip", clip);
		}
	}
}
