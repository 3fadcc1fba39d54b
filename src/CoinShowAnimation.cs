/*
 * Reveals the sprites array one by one after Show is called, then eases each revealed sprite's
 * material alpha toward 1 every frame. Show and Hide both run Reset, which disables every sprite
 * and clears the list of sprites being animated. Hide also makes Update do nothing.
 */
using UnityEngine;

public class CoinShowAnimation : MonoBehaviour
{
    public SpriteRenderer[] sprites;
    private SpriteRenderer[] spritesToAnimate;
    private int m_currentSpeed = 0;
    private int m_currentIndex = 0;
    private bool m_show = false;
    public int speed = 5;
	void Start () {
	    
	}
    void OnEnable()
    {
    }
    public void Show()
    {
        m_show = true;
        m_currentSpeed = 0;
        m_currentIndex = 0;
        Reset();
    }
    public void Hide()
    {
        m_show = false;
        Reset();
    }
    private void Reset()
    {
        spritesToAnimate = new SpriteRenderer[sprites.Length];
        for(int i=0;i< sprites.Length;i++)
        {
            SpriteRenderer sprite = sprites[i];
            sprite.enabled = false;
            spritesToAnimate[i] = null;
        }
    }

	void Update () {
	    if(m_show == false)
        {
            return;
        }
        // m_currentSpeed counts frames, so a new sprite appears every speed + 1 frames, for
        // example every sixth frame when speed is 5.
        if (m_currentIndex < sprites.Length && m_currentSpeed == speed)
        {
            sprites[m_currentIndex].enabled = true;
            foreach (Material material in sprites[m_currentIndex].materials)
            {
                material.color = new Color(1, 1, 1, 2.5f);
            }
            spritesToAnimate[m_currentIndex] = sprites[m_currentIndex];
            m_currentIndex++;
            m_currentSpeed = 0;
        }
        else
        {
            m_currentSpeed++;
        }
        //animate all sprites
        for (int i=0;i<spritesToAnimate.Length;i++)
        {
            SpriteRenderer spriteRenderer = spritesToAnimate[i];

            if (spriteRenderer != null)
            {
                foreach(Material material in spriteRenderer.materials)
                {
                    float val = material.color.a;
                    // Halves the gap to 1 each frame: alpha starts at 2.5 and goes 1.75, 1.375,
                    // 1.1875, closing in on 1.
                    val = val + (1 - val) / 2.0f;
                    material.color = new Color(1, 1, 1, val);
                    
                }

            }
        }
    }
}
