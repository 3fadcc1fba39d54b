/*
 * On each update, turns the object about Z so its X axis eases toward target, slerping by
 * Time.deltaTime times speed.
 */
using UnityEngine;

public class RotateToTarget : UpdateInEditor
{
    public Transform target;
    public float speed = 5f;

    void Start()
    {

    }

    protected override void Update2()
    {
        Vector3 vectorToTarget = target.position - transform.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * speed);
    }
}
