/*
 * Stretches a SpriteRenderer over the screen, or over the band left between the top and bottom
 * shifts, and moves it vertically by the shift values from CanvasScalerCustom. Refresh runs in
 * Awake and, while AutoUpdate is set, every frame, so it follows changes in resolution.
 */
using UnityEngine;
[RequireComponent(typeof(SpriteRenderer))]
public class ScaleSpriteFullscreen : MonoBehaviour
{
    public bool EnabledCanvasShift = false;

    private SpriteRenderer m_Sprite;
    public bool AutoUpdate = true;

    void Awake()
    {
        m_Sprite = GetComponent<SpriteRenderer>();
        Refresh();
    }
    void Update()
    {
        if(AutoUpdate)
        {
            Refresh();
        }
    }
    public void Refresh()
    {
        if (m_Sprite == null)
        {
            return;
        }

        float canvasScaleX = CanvasScalerCustom.Instance._CanvasScaleX;
        float canvasScaleY = CanvasScalerCustom.Instance._CanvasScaleY;

        if(m_Sprite.sprite != null)
        {
            // Screen size is divided by the sprite's pixel size and then by the canvas scale. A
            // 1080×1920 screen with a 540×960 sprite at canvas scale 2 gives a local scale of 1 on
            // both axes.
            float width = m_Sprite.sprite.rect.width;
            float height = m_Sprite.sprite.rect.height;
            float scaleY = 0f;
            if (EnabledCanvasShift)
            {
                scaleY = (Screen.height - CanvasScalerCustom.Instance._ShiftYBottom - CanvasScalerCustom.Instance._ShiftYTop)/ height / canvasScaleY;
            }
            else
            {
                scaleY = Screen.height / height/ canvasScaleY;
            }
            m_Sprite.transform.localScale = new Vector3(Screen.width / width/ canvasScaleX, scaleY, 1f);
        }
        else
        {
            // With no sprite, the scale is the screen size in canvas units, as though the sprite
            // were one pixel wide and high.
            float scaleY = Screen.height / canvasScaleY;
            m_Sprite.transform.localScale = new Vector3(Screen.width / canvasScaleX, scaleY, 1f);
        }


        if (EnabledCanvasShift)
        {
            // Moves down by _ShiftY, then by half the difference between the bottom and top
            // shifts, which centres the sprite in the remaining band.
            float posY = CanvasScalerCustom.Instance._ShiftY / canvasScaleY;
            posY *= -1;
            posY += CanvasScalerCustom.Instance._ShiftYBottom *0.5f/ canvasScaleY;
            posY -= CanvasScalerCustom.Instance._ShiftYTop * 0.5f / canvasScaleY;
            m_Sprite.transform.localPosition = new Vector3(0, posY);

        }
        else
        {
            float posY = CanvasScalerCustom.Instance._ShiftY / canvasScaleY;
            posY *= -1;
            m_Sprite.transform.localPosition = new Vector3(0, posY, 0);
        }
    }
}
