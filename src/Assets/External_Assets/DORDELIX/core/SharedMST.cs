using UnityEngine;

namespace Assets.External_Assets.DORDELIX.core
{
	/// <summary>
	/// Materials shared by many objects, made once.
	/// </summary>
	public class SharedMST
	{
		private static SharedMST m_Instance;

		public static SharedMST Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new SharedMST();
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// The engine's default sprite material.
		/// </summary>
		public readonly Material MATERIAL_DEFAULT_SPRITE = new Material(Shader.Find("Sprites/Default"));

		/// <summary>
		/// Multiplies the texture by the tint colour, used to darken screenshots behind popups.
		/// </summary>
		public readonly Material MATERIAL_BASIC_TINT = new Material(Shader.Find("DORDELIX/BasicTint"));
	}
}
