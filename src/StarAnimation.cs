/*
 * Reveals the stars in sprites one at a time and makes each one pulse now and then. Every counter
 * here counts Update calls, not seconds, so the pace follows the frame rate. Show resets all state
 * and starts the sequence, and both Start and OnEnable call it; Hide disables every star and stops
 * updates.
 */
using UnityEngine;

public class StarAnimation : MonoBehaviour {
    public SpriteRenderer[] sprites;
    private SpriteRenderer[] spritesToAnimate;
    private DelayTime[] delayTimes;
    public int speed = 5;
    private int m_currentSpeed = 0;
    private int m_currentIndex = 0;
    private bool m_show;
    
    // Use this for initialization
    void Start()
    {
        Show();
    }

    void OnEnable()
    {
        Show();
    }

    public void Show() {
        m_show = true;
        m_currentSpeed = 0;
        m_currentIndex = 0;
        Reset();
    }

    public void Hide() {
        m_show = false;
        Reset();
    }

    private void Reset() {
        spritesToAnimate = new SpriteRenderer[sprites.Length];
        delayTimes = new DelayTime[sprites.Length];
        for (int i = 0; i < sprites.Length; i++) {
            var star = sprites[i];
            star.enabled = false;
            spritesToAnimate[i] = null;
            delayTimes[i] = new DelayTime();
            delayTimes[i].spriteRenderer = star;
            delayTimes[i].time = 20;
            delayTimes[i].currentTime = 0;
            delayTimes[i].currentDelay = 30 + i * 10;
            delayTimes[i].delay = 100;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_show) return;

        // With speed 5 the counter climbs from 0 to 5, so a star is revealed on every sixth
        // update.
        if (m_currentIndex < sprites.Length && m_currentSpeed == speed) {
            sprites[m_currentIndex].enabled = true;

            // Renderer.materials returns this renderer's own material copies, so colour changes
            // touch only this star.
            foreach (var mat in sprites[m_currentIndex].materials) {
                // The alpha starts at 2.5, and the loop below halves its distance to 1 on each
                // update: 2.5, 1.75, 1.375 and so on.
                mat.color = new Color(1, 1, 1, 2.5f);
            }
            spritesToAnimate[m_currentIndex] = sprites[m_currentIndex];
            m_currentIndex++;
            m_currentSpeed = 0;
        }else {
            m_currentSpeed++;
        }

        for (int i = 0; i < spritesToAnimate.Length; i++) {
            var sprite = spritesToAnimate[i];
            if (sprite != null) {
                foreach (var mat in sprite.materials) {
                    var r = mat.color.a;
                    r += (1 - r) / 2;
                    mat.color = new Color(1, 1, 1, r);
                }
            }
        }

        for (int i = 0; i < delayTimes.Length; i++) {
            var actDelayTimes = delayTimes[i];
            if(actDelayTimes != null) { 
                if (actDelayTimes.currentDelay > 0){
                    actDelayTimes.currentDelay--;
                }else {
                    // Star i first waits 30 + 10i updates. Its phase, currentTime/time, then runs
                    // from 0 to 1, and size = sin(phase·3.14) rises to 1 and falls back; e.g. at
                    // currentTime 10 the scale is 1.25 and the alpha 2. When currentTime reaches
                    // time, the count restarts after a 100-update pause.
                    float sin = (float)actDelayTimes.currentTime/actDelayTimes.time;
                    if(actDelayTimes.currentTime == actDelayTimes.time) { 
                        actDelayTimes.currentTime = 0;
                        actDelayTimes.currentDelay = actDelayTimes.delay;
                    }

                    float size = Mathf.Sin(sin*3.14f);

                    actDelayTimes.spriteRenderer.transform.localScale = new Vector3(1 + size * 0.25f, 1 + size * 0.25f);

                    foreach (var mat in actDelayTimes.spriteRenderer.materials) {
                        mat.color = new Color(1, 1, 1, 1+size);
                    }
                    actDelayTimes.currentTime++;
                }
            }
        }

    }

}

/// <summary>
/// Per-star pulse state, in updates: delay and currentDelay are the pause, and time and currentTime
/// are the pulse length and progress.
/// </summary>
class DelayTime {
    public int delay;
    public int currentDelay;
    public int time;
    public int currentTime;
    public SpriteRenderer spriteRenderer;
}
