using UnityEngine;

namespace Assets.Main.src.app.utils {

    /// <summary>
    /// Stacks the active children top down from this object's origin, _Spacing apart.
    /// </summary>
    public class AlignFormaterVertical : MonoBehaviour {

        public float _Spacing = 10f;

        /// <summary>
        /// Returns the height of the stack.
        /// </summary>
        public float RefreshPosition() {
            float y = 0;
            int count = 0;
            foreach (Transform child in transform) {
                var item = child as RectTransform;
                if (item == null || !item.gameObject.activeSelf) {
                    continue;
                }

                if (count > 0) {
                    y += _Spacing;
                }
                float height = item.sizeDelta.y * Mathf.Abs(item.localScale.y);
                item.localPosition = new Vector3(item.localPosition.x, -y - height / 2f, item.localPosition.z);
                y += height;
                count++;
            }
            return y;
        }
    }
}
