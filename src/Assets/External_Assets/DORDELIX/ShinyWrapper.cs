using UnityEngine;

namespace Assets.External_Assets.DORDELIX
{
	/// <summary>
	/// Sets the shine properties of a dynamic-shader material.
	/// </summary>
	public class ShinyWrapper
	{
		private Material m_Material;

		/// <summary>
		/// overrideShinyType, when set, replaces the shine texture chosen by shinyType.
		/// </summary>
		public void SetSettings(Material material, float lightSize, float intensity, float onlyLight, float lightBump, int shinyType, Color colorShiny, Texture2D overrideShinyType)
		{
			m_Material = material;
			m_Material.SetFloat("_ShinyLightSize", lightSize);
			m_Material.SetFloat("_ShinyIntensity", intensity);
			m_Material.SetFloat("_ShinyOnlyLight", onlyLight);
			m_Material.SetFloat("_ShinyLightBump", lightBump);
			m_Material.SetFloat("_ShinyType", shinyType);
			m_Material.SetColor("_ShinyColor", colorShiny);
			if (overrideShinyType != null)
			{
				m_Material.SetTexture("_ShinyTex", overrideShinyType);
			}
		}

		/// <summary>
		/// Position of the shine across the sprite; the animation moves it from one side to the other.
		/// </summary>
		public void Distortion(float distortion)
		{
			if (m_Material != null)
			{
				m_Material.SetFloat("_ShinyDistortion", distortion);
			}
		}

		public void SetColorShiny(Color color)
		{
			if (m_Material != null)
			{
				m_Material.SetColor("_ShinyColor", color);
			}
		}
	}
}
