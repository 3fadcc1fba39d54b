/*
 * Makes the _Line object span two points. It sets the object's length from the points' distance,
 * places it at an aligned point between them and rotates it about z to face from start to end.
 * SetPositions stores the current endpoints as the origin and the given points as the target and
 * resets a timer. Update advances the timer and calls Refresh, which eases the endpoints between
 * origin and target and then applies width, position and rotation. Refresh writes its results to
 * the output fields as well as to the line.
 */
using UnityEngine;
using Assets.External_Assets.Utils;
using IInspectable = Assets.Scripts.Core.EditorUtils.EditorAtributes.IInspectable;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.External_Assets.Utils.time;

namespace Assets.Main.src.app.specialOffer
{
    public class CustomLineRenderer : MonoBehaviour, IInspectable
    {
        public enum ScaleMode
        {
            RECTRANSFORM,
            TRANSFORM,
            SPRITE
        }

        public enum POSITIONING
        {
            LOCAL,
            WORLD,
            WOLD_TO_LOCAL
        }
        public ScaleMode _ScaleMode;
        public bool _OverrideWidth;
        [ConditionalHide("_OverrideWidth", true, false, true)]
        public float _NewReferenceWidth = 1;
        public bool _MinWidth;
        [ConditionalHide("_MinWidth", true, false, true)]
        public float _WidthMin;
        public bool _MaxWidth;
        [ConditionalHide("_MaxWidth", true, false, true)]
        public float _WidthMax = 100;
        public enum Align
        {
            CENTER,
            LEFT,
            RIGHT
        }
        public Align _SourceAlign;

        /// <summary>
        /// The From and To pairs are the endpoints that Refresh interpolates between while the
        /// timer runs.
        /// </summary>
        private Vector3 _StartPositionFrom;
        private Vector3 _EndPositionFrom;

        private Vector3 _StartPositionTo;
        private Vector3 _EndPositionTo;

        [HideInInspector]
        public Vector3 _StartPosition;
        [HideInInspector]
        public Vector3 _EndPosition;

        public GameObject _Line;

        public POSITIONING _Positioning;

        //OUTPUTS
        [Header("Output - readonly")]
        public float _Width;
        public Vector3 _LinePosition;
        public Quaternion _Rotation;

        /// <summary>
        /// m_Current is the time elapsed since the last SetPositions, and m_timeTotal is the length
        /// of the move. A total of 0 means Refresh snaps to the target.
        /// </summary>
        private float m_Current;
        private float m_timeTotal;

        public Vector3 Debug1;
        public Vector3 Debug2;

        [ShowAsButton]
        public void Animate()
        {
            SetPositions(Debug1, Debug2, 1.5f);
        }

        public void SetPositions(Vector3 startTo, Vector3 endTo, float time = 0)
        {    
            // The current endpoints become the origin, so a new move starts from wherever an
            // earlier move has reached.
            _StartPositionFrom = _StartPosition;
            _EndPositionFrom = _EndPosition;
            _StartPositionTo = startTo;
            _EndPositionTo = endTo;
            m_Current = 0;
            m_timeTotal = time;
            Refresh();
        }

        public void SetPositions(Vector3 start, Vector3 end, GameObject line, float time = 0)
        {
            _Line = line;
            SetPositions(start, end, time);
        }

        public void SetPositionsAnimation(Vector3 fromStart, Vector3 fromEnd, Vector3 toStart, Vector3 toEnd, float time)
        {
            SetPositions(toStart, toEnd, time);
            // The origin that SetPositions took from the current endpoints is replaced with the
            // given points. Refresh runs again because the first call used the old origin.
            _StartPositionFrom = fromStart;
            _EndPositionFrom = fromEnd;
            Refresh();
        }

        [ShowAsButton("Refresh")]
        public void Refresh()
        {
            // With no duration, or once the time is up, the endpoints jump exactly to the target.
            if (m_timeTotal == 0 || m_Current >= m_timeTotal)
            {
                _StartPosition = _StartPositionTo;
                _EndPosition = _EndPositionTo;
            }
            else
            {
                float a = m_Current / m_timeTotal;
                // The elapsed fraction goes through TimingWrapper's QUATER_SIN easing.
                // LerpUnclamped then applies the result without clamping it to 0–1.
                a = TimingWrapper.GetOverrideTime(a, TimingWrapper.ANIMATION_TYPE.QUATER_SIN);
                _StartPosition = Vector3.LerpUnclamped(_StartPositionFrom, _StartPositionTo, a);
                _EndPosition = Vector3.LerpUnclamped(_EndPositionFrom, _EndPositionTo, a);
            }

            Vector3 start = _StartPosition;
            Vector3 end = _EndPosition;

            float distanceVec = Vector3.Distance(start, end);
            // With _OverrideWidth the distance is divided by _NewReferenceWidth before clamping.
            // For example, a distance of 300 with a reference of 2 gives 150, and an enabled max
            // of 100 cuts that to 100.
            float width = _OverrideWidth ? distanceVec / _NewReferenceWidth : distanceVec;
            if(_MinWidth && _WidthMin > width)
            {
                width = _WidthMin;
            }
            if(_MaxWidth && _WidthMax < width)
            {
                width = _WidthMax;
            }

            bool isLengthSet = false;
            if (_ScaleMode == ScaleMode.RECTRANSFORM)
            {
                RectTransform rt = _Line.GetComponent<RectTransform>();
                if (rt != null)
                {
                    rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
                    _Width = width;
                    isLengthSet = true;
                }
            }else if(_ScaleMode == ScaleMode.SPRITE)
            {
                SpriteRenderer sr = _Line.GetComponent<SpriteRenderer>();
                if(sr != null && sr.sprite != null)
                {
                    // The X scale is the width divided by this value. Without the override, a
                    // width of 200 on a sprite rect 100 wide gives a scale of 2.
                    float usedownWidth = _OverrideWidth ? _NewReferenceWidth / sr.sprite.rect.width : sr.sprite.rect.width;
                    _Line.transform.localScale = new Vector3(width / usedownWidth, _Line.transform.localScale.y, _Line.transform.localScale.z);
                    _Width = _Line.transform.localScale.x;
                    isLengthSet = true;
                }
            }
            // This branch also runs when RECTRANSFORM finds no RectTransform or SPRITE finds no
            // sprite, so the length then goes to the plain transform scale.
            if(_ScaleMode == ScaleMode.TRANSFORM || !isLengthSet)
            {
                _Line.transform.localScale = new Vector3(width, _Line.transform.localScale.y, _Line.transform.localScale.z);
                _Width = _Line.transform.localScale.x;
                isLengthSet = true;
            }

            // LEFT places the line at the start point's fraction 0, CENTER at 0.5 and RIGHT at 1
            // of the way along start to end, passed to MathHelper._pointOnLine.
            float alignOption = GetAlignOption(_SourceAlign);
            Vector3 pos = MathHelper._pointOnLine(start, end, alignOption);
            if(_Positioning == POSITIONING.WORLD)
            {
                _Line.transform.position = _LinePosition = pos;
            }else if(_Positioning == POSITIONING.LOCAL)
            {
                _Line.transform.localPosition = _LinePosition = pos;
            }else
            {
                // WOLD_TO_LOCAL treats the points as world positions and converts them into the
                // parent's local space. Without a parent, the point is used as it is.
                _Line.transform.localPosition = _LinePosition = _Line.transform.parent != null ? _Line.transform.parent.InverseTransformPoint(pos) : pos;
            }
            Vector3 lookingDir = end - start;
            // The angle is measured from the +X axis; for example, a direction of (0, 1) gives
            // 90°, so the line's local X axis points from start to end.
            float angle = Mathf.Atan2(lookingDir.y, lookingDir.x) * Mathf.Rad2Deg;
            _Line.transform.rotation = _Rotation = Quaternion.Euler(0, 0, angle);
        }

        private float GetAlignOption(Align sourceAlign)
        {
            if(sourceAlign == Align.CENTER)
            {
                return 0.5f;
            }else if(sourceAlign == Align.LEFT)
            {
                return 0f;
            }
            else
            {
                return 1f;
            }
        }

        private void Update()
        {
            m_Current += Time.deltaTime;
            // Refresh keeps running for one frame past the end of the move so the target is
            // applied. After that the line stops updating until SetPositions runs again.
            if(m_timeTotal + Time.deltaTime >= m_Current)
            {
                Refresh();
            }
        }
    }

}
