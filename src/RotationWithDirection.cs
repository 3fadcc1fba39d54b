using UnityEngine;

public class RotationWithDirection : MonoBehaviour
{
    /// <summary>
    /// Lagging copy of localPosition.x; the gap to the real x drives the tilt.
    /// </summary>
    private float m_LocalTarget;

    // Update is called once per frame
    void Update()
    {
        float minHordizontalSpeed;
        float maxHordizontalSpeed;

        minHordizontalSpeed = -10;
        maxHordizontalSpeed = 10;

        //dobre rotovanie ak ma rychlost v opaku ako je rotacia
        var shift = transform.localPosition.x - m_LocalTarget;
        // Closes 15*deltaTime of the gap per frame, about a quarter at 60 fps.
        m_LocalTarget += ((transform.localPosition.x - m_LocalTarget) * Time.deltaTime * 15f);

        // Tilt in degrees equals the gap, clamped to -10..10.
        float rotation = shift;
        if (rotation < minHordizontalSpeed)
        { 
            rotation = minHordizontalSpeed;
        }   

        if (rotation > maxHordizontalSpeed)
        {
            rotation = maxHordizontalSpeed;
        }

        var q = transform.rotation;
        q.eulerAngles = new Vector3(0, 0, rotation);
        // Only Z rotation is kept.
        q.x = 0;
        q.y = 0;
        transform.rotation = q;
    }
}
