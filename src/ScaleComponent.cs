/*
 * Pulses a Transform's scale along a sine wave and can spin it about z, each update tick. In mode
 * 0 the full sine is remapped onto the scaleSize range. In mode 1 the counter wraps every 3.14, so
 * the sine runs as a hump from 0 up to 1 and back. _EnableInAngle snaps the rotation back to a
 * start angle once it passes a limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleComponent : UpdateInEditor
{
    const float PI2 = 3.14f;
    [Header("Rotation")]
    public bool animateRotation = false;
    [Range(-36, 36)]
    public float _rotationSpeed = 0;

    [Header("Scaling")]
    public bool animateScale = false;

    /// <summary>
    /// 0-sin, 1-half sin
    /// </summary>
    [Header("0-sin, 1-half sin")]
    [Range(0, 1)]
    public int _MoveType = 1;

    float m_interator = 0;

    public bool scaleX = true;
    public bool scaleY = true;
    [Range(0.01f, 2f)]
    [Space(2)]
    public float _scaleSpeed = 0.5f;
    public Vector2 scaleSize = new Vector2(1.0f, 1.25f);

    public bool _EnableInAngle = false;
    [Assets.Scripts.Core.EditorUtils.EditorAtributes.ConditionalHide("_EnableInAngle", true, false, true)]
    public Vector2 _DotationInAngle = new Vector2(0, 0);

    public Transform target;

    void OnValidate()
    {

    }


    void Start()
    {
        if (target == null)
        {
            target = GetComponent<Transform>();
        }
    }

    protected override void Update2()
    {
        if (animateScale)
        {
            // _scaleSpeed divides the time, so larger values slow the pulse; 0.5 advances the
            // counter by 2 radians per second.
            m_interator += GetDeltaTime() / _scaleSpeed;

            float sinus = 0;
            if (_MoveType == 0)
            {
                sinus = Mathf.Sin(m_interator);
            }
            else
            {
                sinus = Mathf.Sin(m_interator % PI2);
            }

            float result = 0;
            if (_MoveType == 0)
            {
                // InverseLerp maps the sine's -1..1 onto 0..1, so a sine of 0 gives the midpoint,
                // e.g. 1.125 for the default scaleSize.
                result = Mathf.Lerp(scaleSize.x, scaleSize.y, Mathf.InverseLerp(-1, 1, sinus));
            }
            else
            {
                // Mathf.Lerp clamps the sine to [0,1], so the scale rises from scaleSize.x toward
                // scaleSize.y and falls back each wrap.
                result = Mathf.Lerp(scaleSize.x, scaleSize.y, sinus);
            }

            if (scaleX && scaleY)
            {
                target.localScale = new Vector3(result, result, 1);
            }
            else if (scaleX)
            {
                target.localScale = new Vector3(result, target.localScale.y, 1);
            }
            else if (scaleY)
            {
                target.localScale = new Vector3(target.localScale.x, result, 1);
            }            
        }

        if (animateRotation && _rotationSpeed != 0)
        {
            // _rotationSpeed acts as seconds per turn: 2 gives 180 degrees per second, and a
            // negative value reverses the direction.
            target.Rotate(0, 0, GetDeltaTime() * 360 / _rotationSpeed);
        }

        if (_EnableInAngle)
        {
            // DeltaAngle maps the 0..360 Euler z into -180..180. When spinning negative, passing
            // below _DotationInAngle.y snaps back to _DotationInAngle.x; when spinning positive,
            // passing above it does.
            if (_rotationSpeed < 0)
            {
                if (Mathf.DeltaAngle(0f, target.localEulerAngles.z) < _DotationInAngle.y)
                {
                    target.localRotation = Quaternion.Euler(0, 0, _DotationInAngle.x);
                }
            }
            else
            {
                if (Mathf.DeltaAngle(0f, target.localEulerAngles.z) > _DotationInAngle.y)
                {
                    target.localRotation = Quaternion.Euler(0, 0, _DotationInAngle.x);
                }
            }
        }
    }
}
