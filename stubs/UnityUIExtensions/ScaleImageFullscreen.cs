// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions.ScaleImageFullscreen): only what the game calls.
using System;

namespace UnityEngine.UI.Extensions
{
    // Sizes the Image on this object to cover the whole canvas, keeping the sprite's aspect ratio.
    public class ScaleImageFullscreen : MonoBehaviour
    {
        public bool AutoUpdate;
        public bool EnabledCanvasShift;

        void Update()
        {
            if (AutoUpdate) Refresh();
        }

        public void Refresh()
        {
            var rt = transform as RectTransform;
            var image = GetComponent<Image>();
            if (rt == null || image == null || image.sprite == null) return;
            Rect sprite = image.sprite.rect;
            if (sprite.width <= 0f || sprite.height <= 0f) return;
            var canvas = GetComponentInParent<Canvas>();
            var canvasRect = canvas != null ? canvas.transform as RectTransform : null;
            float width = canvasRect != null ? canvasRect.rect.width : Screen.width;
            float height = canvasRect != null ? canvasRect.rect.height : Screen.height;
            float scale = Math.Max(width / sprite.width, height / sprite.height);
            rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(sprite.width * scale, sprite.height * scale);
            if (!EnabledCanvasShift) rt.anchoredPosition = Vector2.zero;
        }
    }
}
