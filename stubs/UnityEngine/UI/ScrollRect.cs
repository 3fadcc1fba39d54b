// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect, Scrollbar, Slider): only what the game calls; nothing is drawn or dragged.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_PrevContentPosition;
        private bool m_Changed;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            // Unity derives this value from the content and viewport bounds and moves the content
            // when it is set; this stub only stores it (starting at 1) and flags a change.
            set
            {
                if (m_NormalizedPosition.y == value) return;
                m_NormalizedPosition.y = value;
                m_Changed = true;
            }
        }

        public void StopMovement() { velocity = Vector2.zero; }

        // As in Unity, a move of the content (or of the position) is reported once, in LateUpdate.
        private void LateUpdate()
        {
            if (m_Content != null && m_Content.anchoredPosition != m_PrevContentPosition)
            {
                m_PrevContentPosition = m_Content.anchoredPosition;
                m_Changed = true;
            }
            if (!m_Changed) return;
            m_Changed = false;
            onValueChanged.Invoke(m_NormalizedPosition);
        }
    }

    public class Scrollbar : Selectable
    {
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            // Unlike Unity's Slider, this stub raises no onValueChanged event and has no minValue
            // or wholeNumbers rounding.
            set { m_Value = Mathf.Clamp(value, 0f, m_MaxValue); }
        }
    }
}
