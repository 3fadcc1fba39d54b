using UnityEngine;

namespace Assets.External_Assets.Utils.extensions {
	public static class RectTransformExtensions {
		/// <summary>
		/// Anchors the rect to its parent by the preset; StretchAll makes it fill the parent,
		/// moved by the offsets.
		/// </summary>
		public static void SetAnchor(this RectTransform source, AnchorPresets preset, int offsetX = 0, int offsetY = 0) {
			switch (preset) {
				case AnchorPresets.StretchAll:
					source.anchorMin = new Vector2(0, 0);
					source.anchorMax = new Vector2(1, 1);
					source.sizeDelta = Vector2.zero;
					break;
			}

			source.anchoredPosition = new Vector2(offsetX, offsetY);
		}
	}
}
