/*
 * Moves _Target back and forth along one direction with a sine wave on each update, setting its
 * local position to the direction from _Angle times _Distance times the sine, then adding _ShiftX
 * and _ShiftY. The phase m_CurrentTime advances by delta time times _Speed and is seeded once, on
 * first enable.
 */
using UnityEngine;
using Assets.External_Assets.Utils;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;

namespace Assets.DORDELIX
{

    public class SinMove : UpdateInEditor, IInspectable
    {
        [Header("0-sin, 1-half sin")]
        [Range(0, 1)]
        public int _MoveType;

        public float _StartDistance;
        public float _Angle;

        [Header("-1 = RANDOM")]
        public float _StartTime;

        public Transform _Target;
        public float _ShiftX;
        public float _ShiftY;
        public float _Distance = 5;
        public float _Speed = 1;

        /// <summary>
        /// Stays -1 until first enable; Refresh only seeds the phase while it is -1, so later
        /// re-enables keep the current phase.
        /// </summary>
        private float m_CurrentTime = -1;

        private void Awake()
        {
            if (_Target == null)
            {
                _Target = GetComponent<Transform>();
            }
        }

        void Refresh()
        {
            if (m_CurrentTime == -1)
            {
                if (_StartTime == -1)
                {
                    m_CurrentTime = Random.Range(0, _Speed);
                }
                else
                {
                    m_CurrentTime = _StartTime;
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Refresh();
        }

        [ShowAsButton(methodName: "Reset Time")]
        public void ResetTime()
        {
            m_CurrentTime = 0;
        }

        protected override void Update2()
        {
            if (_Target == null)
            {
                return;
            }
            m_CurrentTime += GetDeltaTime() * _Speed;

            Vector3 newPosition;
            newPosition = MathHelper.VectorFromAngle(_Angle) * _Distance;

            if (_MoveType == 1)
            {   //sinH
                // Wrapping the phase at 3.14 keeps the sine non-negative, so the target goes from
                // the shift point out to _Distance and back on one side only; e.g. phase 4.71
                // wraps to 1.57, giving the full distance.
                newPosition *= Mathf.Sin(m_CurrentTime % 3.14f);
            }else
            {   //sin
                newPosition *= Mathf.Sin(m_CurrentTime);
            }

            newPosition.x += _ShiftX;
            newPosition.y += _ShiftY;
            _Target.transform.localPosition = newPosition;
        }
    }
}
