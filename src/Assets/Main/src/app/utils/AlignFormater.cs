using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.utils {

    /// <summary>
    /// Lays the active items of _Items out in one row, _Spacing apart, centred on this object.
    /// </summary>
    public class AlignFormater : MonoBehaviour {

        public List<RectTransform> _Items = new List<RectTransform>();
        public float _Spacing = 10f;

        /// <summary>
        /// Takes the direct children, in sibling order, as the items.
        /// </summary>
        public void AutoSelect() {
            _Items.Clear();
            foreach (Transform child in transform) {
                var rectTransform = child as RectTransform;
                if (rectTransform != null) {
                    _Items.Add(rectTransform);
                }
            }
        }

        public void RefreshPosition() {
            var active = _Items.FindAll(x => x != null && x.gameObject.activeSelf);
            float total = 0;
            foreach (var item in active) {
                total += Width(item);
            }
            total += _Spacing * Mathf.Max(0, active.Count - 1);

            float x = -total / 2f;
            foreach (var item in active) {
                float width = Width(item);
                item.localPosition = new Vector3(x + width / 2f, item.localPosition.y, item.localPosition.z);
                x += width + _Spacing;
            }
        }

        private static float Width(RectTransform item) {
            return item.sizeDelta.x * Mathf.Abs(item.localScale.x);
        }
    }
}
