/*
 * Swings the target's z rotation back and forth between _ShiftAngle + _Angle.x and _ShiftAngle +
 * _Angle.y, driven by the sine of an advancing time.
 */
using UnityEngine;

public class ReflectorComponent : UpdateInEditor
{
    [Header("Rotation")]
    public bool animateRotation;

    public Transform target;

    private float m_Time;
    public float _TimeStart;
    public float _ShiftAngle;
    public Vector2 _Angle = new Vector2(0, 50);
    [Range(0f, 5f)]
    public float _Speed = 1;


    void OnValidate()
    {
        // Editing a value in the inspector restarts the swing from _TimeStart and snaps the target
        // to the start angle.
        m_Time = _TimeStart;
        if (target == null)
        {
            return;
        }
        target.eulerAngles = new Vector3(0, 0, _ShiftAngle + _Angle.x);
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
        if (animateRotation)
        {
            m_Time += GetDeltaTime() * _Speed;
            // While m_Time runs from 0 to π, the sine goes 0 → 1 → 0. With _Angle (0, 50), the
            // angle reaches 50° at π/2 and then returns.
            float angle = Mathf.Sin(m_Time);

            target.eulerAngles = new Vector3(0, 0, Mathf.LerpAngle(_ShiftAngle + _Angle.x, _ShiftAngle + _Angle.y, angle));

            // The reset near π restarts the half-wave, so the sine never turns negative.
            if (m_Time >= 3.14f)
            {
                m_Time = 0;
            }
        }
    }
}
