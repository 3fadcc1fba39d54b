using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{
    /// <summary>
    /// Scrolls the texture of its graphic endlessly, _OffsetXSpeed texture widths a second.
    /// </summary>
    public class InfiniteMove : MonoBehaviour
    {
        public float _OffsetXSpeed;

        private Vector2 m_Offset;
        private Material m_Material;

        private void Update()
        {
            m_Offset.x = Mathf.Repeat(m_Offset.x + _OffsetXSpeed * Time.deltaTime, 1f);
            if (m_Material == null)
            {
                var graphic = GetComponent<Graphic>();
                if (graphic == null || graphic.material == null)
                {
                    return;
                }
                // An own copy, so the shared material of other graphics does not scroll.
                m_Material = new Material(graphic.material);
                graphic.material = m_Material;
            }
            m_Material.SetTextureOffset("_MainTex", m_Offset);
        }
    }
}
