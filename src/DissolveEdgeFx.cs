using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dissolves the graphic of its object with a glowing edge: the material's _Progress is 1 for
/// whole and 0 for gone.
/// </summary>
public class DissolveEdgeFx : MonoBehaviour
{
	private Material m_Material;
	private float m_Progress = 1f;

	private Material GetMaterial()
	{
		if (m_Material == null)
		{
			m_Material = new Material(Shader.Find("DORDELIX/DissolveEdge"));
			var graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				graphic.material = m_Material;
			}
			else if (GetComponent<Renderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = m_Material;
			}
		}
		return m_Material;
	}

	/// <summary>
	/// The edge glow adds to what is behind instead of covering it.
	/// </summary>
	public void SetAddBlendMode(bool add)
	{
		GetMaterial().SetFloat("_AddBlend", add ? 1f : 0f);
	}

	/// <summary>
	/// Dissolves from whole to gone in duration seconds.
	/// </summary>
	public void Animate(float duration)
	{
		AnimateProgress(1f, 0f, duration);
	}

	public void AnimateProgress(float from, float to, float duration)
	{
		DOTween.Kill(this);
		SetProgress(from);
		DOTween.To(() => m_Progress, SetProgress, to, duration).SetTarget(this);
	}

	private void SetProgress(float progress)
	{
		m_Progress = progress;
		GetMaterial().SetFloat("_Progress", progress);
	}

	private void OnDestroy()
	{
		DOTween.Kill(this);
	}
}
