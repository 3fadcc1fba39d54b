/*
 * Holds settings for one parallax layer and applies two of them to its transform. Refresh sets a
 * uniform X/Y scale from _ScaleDefault unless _IgnoreDefaultScale is set, and sets local Z to
 * _OrderingZ. OnValidate calls Refresh so inspector edits take effect at once.
 */
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
	public class LayerParallax : MonoBehaviour, IInspectable
	{
		public float _OrderingZ;

		public float _MoveSpeed;

		public bool _OverrideByGlobalZoom;

		[ConditionalHide("_OverrideByGlobalZoom", true, true, true)]
		public float _ScaleDefault = 1f;

		public bool _IgnoreRootScale;

		public bool _IgnoreDefaultScale;

		[ConditionalHide("_OverrideByGlobalZoom", true, false, true)]
		public float EndScale = 0.9f;

		[ConditionalHide("_OverrideByGlobalZoom", true, false, true)]
		public float StartScale = 1.1f;

		[ConditionalHide("_OverrideByGlobalZoom", true, false, true)]
		public float EndY = 322f;

		[ConditionalHide("_OverrideByGlobalZoom", true, false, true)]
		public float StartY = 275f;

		private void OnValidate()
		{
			Refresh();
		}

		public void Refresh()
		{
			if (!_IgnoreDefaultScale)
			{
				base.transform.localScale = new Vector3(_ScaleDefault, _ScaleDefault, 1f);
			}
			// Only Z is replaced, so X and Y positions set elsewhere are kept.
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, _OrderingZ);
		}
	}
}
