using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Water surface effect of its graphic; the brightness of the water is animated.
/// </summary>
public class WaterFx : MonoBehaviour
{
	private Material m_Material;
	private float m_Brightness = 1f;

	/// <summary>
	/// Brings the brightness to the value over duration seconds.
	/// </summary>
	public void SetBrightnesAnimation(float brightness, float duration = 1f)
	{
		DOTween.Kill(this);
		DOTween.To(() => m_Brightness, SetBrightness, brightness, duration).SetTarget(this);
	}

	private void SetBrightness(float brightness)
	{
		m_Brightness = brightness;
		if (m_Material == null)
		{
			var graphic = GetComponent<Graphic>();
			m_Material = new Material(Shader.Find("DORDELIX/Water"));
			if (graphic != null)
			{
				graphic.material = m_Material;
			}
		}
		m_Material.SetFloat("_Brightness", brightness);
	}

	private void OnDestroy()
	{
		DOTween.Kill(this);
	}
}
