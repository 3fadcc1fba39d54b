using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives one colour to everything drawn under its object: the DynamicMaterials there, and the
/// other UI graphics.
/// </summary>
public class DynamicMaterialMulti : MonoBehaviour
{
	private Color m_Color = Color.white;

	public Color _Color
	{
		get { return m_Color; }
	}

	public Color color
	{
		get { return m_Color; }
		set { SetColor(value); }
	}

	public void SetColor(Color color)
	{
		m_Color = color;

		foreach (var graphic in GetComponentsInChildren<Graphic>(true))
		{
			var dynamicMaterial = graphic.GetComponent<DynamicMaterial2>();
			if (dynamicMaterial != null)
			{
				dynamicMaterial.SetColor(color);
			}
			else
			{
				graphic.color = color;
			}
		}
	}
}
