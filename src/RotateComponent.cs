using UnityEngine;

/// <summary>
/// Rotates by the rotation vector every frame, so speed depends on frame rate.
/// </summary>
public class RotateComponent : MonoBehaviour
{
    public Vector3 rotation;

    private Transform tran;

    // Start is called before the first frame update
    void Start()
    {
        tran = transform;
    }

    // Update is called once per frame
    void Update()
    {
        tran.Rotate(rotation);
    }
}
