/*
 * Animates a Transform's scale, local position and rotation on each update tick, with all settings
 * held directly on the component. Each of the three sections in Update2 derives a phase t in [0,1)
 * either from its own time counter or from a TimingWrapper, eases it in GetOverrideT and lerps
 * between inspector limits. The move section either travels between two fixed points or ping-pongs
 * from _StartingPosition by moveSize, with m_positiveMove tracking the leg. Inspector edits and
 * enabling are forwarded to the three custom TimingWrappers.
 */
using Assets.External_Assets.Utils.time;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;
using UnityEngine.UI;


//utils that ANIMATES UI object localscale and rotation

public class TransformAnimator : UpdateInEditor, IInspectable
{
    public Transform target;

    /// <summary>
    /// Selects the easing applied by GetOverrideT when no custom curve is used.
    /// </summary>
    public TimingWrapper.ANIMATION_TYPE _AnimationGlobalType = TimingWrapper.ANIMATION_TYPE.DEFAULT;
    public bool _CustomAnimation = false;

    [ConditionalHide("_CustomAnimation", true, false, true)]
    public AnimationCurve _CustomCurve;

    #region SCALING
    /// <summary>
    /// Running count of scale cycles; its fractional part is the phase.
    /// </summary>
    float m_scaleTimeInterator = 0; //pocitadlo pre cas
    public bool scaleX = true;
    public bool scaleY = true;
    [Space(2)]
    [ConditionalHide("_TimeScaleCustom", true, true, true)]
    public float _scaleDuration = 0.5f;
    public Vector2 scaleSize = new Vector2(1.0f, 1.25f);
    #endregion
    #region MOVING
    float m_moveTimeIterator = 0; //pocitadlo pre cas
    public bool moveX = true;
    public bool moveY = true;

    [Space(2)]
    [ConditionalHide("_TimeMovingCustom", true, true, true)]
    public float _moveDuration = 0.5f;
    public Vector2 moveSize = new Vector2(0, 0);
    /// <summary>
    /// Leg of the ping-pong move: true goes from _StartingPosition toward _StartingPosition +
    /// moveSize, false comes back.
    /// </summary>
    bool m_positiveMove = true;
    /// <summary>
    /// Base of the ping-pong move; SaveDefaultPosition copies the current local x and y here and
    /// ResetToDefault zeroes it.
    /// </summary>
    public Vector2 _StartingPosition = Vector2.zero;
    #region CUSTOM MOVING
    [ConditionalHide("_SetCustomPositions", true, false, true)]
    public Vector3 _StartPosition = new Vector3(0, 0, 0);
    [ConditionalHide("_SetCustomPositions", true, false, true)]
    public Vector3 _EndPosition = new Vector3(100, 100, 0);
    #endregion
    #endregion
    #region ROTATION
    /// <summary>
    /// Advanced only while _LimitRotation is on, whether or not a custom wrapper gives the phase.
    /// </summary>
    float m_rotationIterator = 0;
    [Header("Rotation                            (Ignor Global Type)")]
    public bool animateRotation = false;
    public bool _LimitRotation = false;
    
    [ConditionalHide("_LimitRotation", true, false, true)]
    public float _AngleZShift = 0;
    [ConditionalHide("_LimitRotation", true, false, true)]
    public Vector2 _AngleZLimitation = new Vector2(-90, 90);
    [ConditionalHide("_LimitRotation", true, true, true)]
    public Vector3 roationAxis = new Vector3(0, 0, -1);

    [ConditionalHide("_TimeRotationCustom", true, true, true)]
    public float _rotationDuration = 1.0f;
    #endregion

    #region CUSTOM_TIMINGHIDDEN_ON_VALIDATE
    public bool _TimeRotationCustom = false;
    [ConditionalHide("_TimeRotationCustom", true, false, true)]
    public TimingWrapper _CustomRotationTime;
    public bool _TimeScaleCustom = false;
    [ConditionalHide("_TimeScaleCustom", true, false, true)]
    public TimingWrapper _CustomScaleTime;
    public bool _TimeMovingCustom = false;
    [ConditionalHide("_TimeMovingCustom", true, false, true)]
    public TimingWrapper _CustomMoveTime;
    [Header("Komponenta sa bude hybat iba z bodu A do bodu B")]
    public bool _SetCustomPositions = false;
    #endregion

    #region SCALING
    [Header("Scaling")]
    public bool animateScale = false;
    #endregion
    #region MOVING
    [Header("Move")]
    public bool animateMove = false;
    #endregion
    [ShowAsButton("nastavit scale na 1 rotation na 0 a ulozi novy vychodziu poziciu")]
    public void ResetToDefault()
    {
        // Direct writes to the transform; the zeroed _StartingPosition below then matches the
        // zeroed local position.
        target.transform.localPosition = new Vector3(0, 0, 0);
        target.transform.localRotation = Quaternion.identity;
        target.transform.localScale = new Vector3(1, 1, 1);

        _StartingPosition = Vector2.zero;
    }
    [ShowAsButton("Ulozi novu vychodziu poziciu")]
    public void SaveDefaultPosition()
    {
        SetStartingposition(target.localPosition);
    }
    void SetStartingposition(Vector2 position)
    {
        _StartingPosition = position;
    }

    void Awake()
    {
        if (target == null)
        {
            target = GetComponent<RectTransform>();
        }
    }

    void OnValidate()
    {
        // Only the move wrapper is null-checked, so the scale and rotation wrappers are expected
        // to be assigned along with it; every inspector edit restarts the custom timings.
        if (_CustomMoveTime != null)
        {
            _CustomMoveTime.Reset();
            _CustomScaleTime.Reset();
            _CustomRotationTime.Reset();
        }
    }

    public void ResetScaleTime()
    {
        if (_CustomScaleTime != null)
        {
            // The counter and the wrapper are reset only when a custom scale wrapper exists.
            m_scaleTimeInterator = 0;
            _CustomScaleTime.Reset();
        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Forwards the enable event to each custom wrapper, under the same single null check as
        // OnValidate.
        if (_CustomMoveTime != null)
        {
            _CustomMoveTime.OnEnable();
            _CustomScaleTime.OnEnable();
            _CustomRotationTime.OnEnable();
        }
    }

    protected override void Update2()
    {
        #region SCALE
        if (animateScale)
        {
            // Durations below TimingWrapper.MINIMAL_DURATION are raised and stored back, so the
            // inspector field changes; the following guard keeps the divisor above zero even if
            // that minimum is not.
            if (_scaleDuration < TimingWrapper.MINIMAL_DURATION)
            {
                _scaleDuration = TimingWrapper.MINIMAL_DURATION;
            }

            if (_scaleDuration <= 0)
            {
                _scaleDuration = 0.0001f;
            }


            float t;
            if (_TimeScaleCustom)
            {
                t = _CustomScaleTime.Update(GetDeltaTime());
            }
            else
            {
                // Example: with _scaleDuration 0.5 and a 0.05 s tick, the counter grows by 0.1 per
                // tick, so ten ticks complete one loop and the phase restarts at 0.
                m_scaleTimeInterator += GetDeltaTime() / _scaleDuration;
                t = GetOverrideT((m_scaleTimeInterator % 1));
            }

            // Mathf.Lerp clamps t; the default scaleSize (1, 1.25) at t 0.2 yields 1.05.
            float result = Mathf.Lerp(scaleSize.x, scaleSize.y,t);
            //animacie
            if (scaleX && scaleY)
            {
                // Each branch also sets z to the animated value; if both axis flags are off, the
                // scale is not touched.
                target.localScale = new Vector3(result, result, result);
            }
            else if (scaleX)
            {
                target.localScale = new Vector3(result, target.localScale.y, result);
            }
            else if (scaleY)
            {
                target.localScale = new Vector3(target.localScale.x, result, result);
            }
        }
        #endregion

        #region MOVE
        if (animateMove)
        {
            if (_moveDuration < TimingWrapper.MINIMAL_DURATION)
            {
                _moveDuration = TimingWrapper.MINIMAL_DURATION;
            }

            float t;
            if (_TimeMovingCustom)
            {
                t = _CustomMoveTime.Update(GetDeltaTime());
            }
            else
            {
                m_moveTimeIterator += GetDeltaTime() / _moveDuration;
                t = GetOverrideT((m_moveTimeIterator % 1));
            }

            if (_SetCustomPositions)
            {
                // Fixed A-to-B travel restarts at _StartPosition each cycle and ignores moveSize,
                // the axis flags and m_positiveMove.
                target.localPosition = Vector3.Lerp(_StartPosition, _EndPosition, t);
            }
            else
            {
                // Example: _StartingPosition (10,0), moveSize (40,20) and t 0.5 give (30,10) on
                // either leg; at t 0.25 the result is (20,5) outward and (40,15) on the way back.
                float resultX = m_positiveMove ? Mathf.Lerp(_StartingPosition.x, _StartingPosition.x + moveSize.x, t) : Mathf.Lerp(_StartingPosition.x + moveSize.x, _StartingPosition.x, t);
                float resultY = m_positiveMove ? Mathf.Lerp(_StartingPosition.y, _StartingPosition.y + moveSize.y, t) : Mathf.Lerp(_StartingPosition.y + moveSize.y, _StartingPosition.y, t);

                if (moveX && moveY)
                {
                    target.localPosition = new Vector2(resultX, resultY);
                }
                else if (moveX)
                {
                    target.localPosition = new Vector2(resultX, target.localPosition.y);
                }
                else if (moveY)
                {
                    target.localPosition = new Vector2(target.localPosition.x, resultY);
                }

                // Switches to the return leg once either axis is its move size or more past the
                // start.
                if (target.localPosition.x - _StartingPosition.x >= moveSize.x || target.localPosition.y - _StartingPosition.y >= moveSize.y)
                {
                    m_positiveMove = false;
                }

                // Tested after the outward check, so when both conditions hold in one tick the
                // next tick moves outward.
                if (target.localPosition.x <= _StartingPosition.x || target.localPosition.y <= _StartingPosition.y)
                {
                    m_positiveMove = true;
                }
            }
        }
        #endregion

        #region ROTATION
        if (animateRotation)
        {
            if(_rotationDuration < TimingWrapper.MINIMAL_DURATION)
            {
                _rotationDuration = TimingWrapper.MINIMAL_DURATION;
            }


            if (!_LimitRotation)
            {
                // One full turn per _rotationDuration, multiplied per axis by roationAxis:
                // duration 2 with a 0.1 s tick gives 18 degrees, so the default axis turns -18
                // about z.
                float angle = GetDeltaTime() * 360 / _rotationDuration;
                target.Rotate(roationAxis.x * angle, roationAxis.y * angle, roationAxis.z * angle);
            }
            else
            {
                m_rotationIterator += GetDeltaTime() / _rotationDuration;


                float t = 0;
                if (_TimeRotationCustom)
                {
                    t = _CustomRotationTime.Update(GetDeltaTime());
                } else
                {
                    t = GetOverrideT((m_rotationIterator % 1));
                }
                
                // Swings between the two limits offset by _AngleZShift: limits (-90, 90), shift 30
                // and t 0 give -60. World rotation is set about z alone.
                float result = Mathf.Lerp(_AngleZLimitation.x + _AngleZShift, _AngleZLimitation.y + _AngleZShift, t);
                target.rotation = Quaternion.Euler(0, 0, result);
            }

        }
        #endregion
    }

    /// <summary>
    /// Returns the custom curve's value at t when _CustomAnimation is set, otherwise
    /// TimingWrapper's easing for _AnimationGlobalType.
    /// </summary>
    float GetOverrideT(float t)
    {
        if(_CustomAnimation)
        {
            return _CustomCurve.Evaluate(t);
        }
        return TimingWrapper.GetOverrideTime(t, _AnimationGlobalType);
    }
}
