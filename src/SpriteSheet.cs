/*
 * Plays m_Sprites as a frame animation at _Fps, pushing each new frame through a RendererWrapper
 * set up in Start. m_CurrentTime counts frames, not seconds. Looping wraps back to frame 0;
 * otherwise the last frame ends playback and can deactivate the object or clear the sprite. With
 * AutoStart, enabling or disabling restarts playback at _StartFrame, or at a random frame when
 * _StartFrame is negative.
 */
using UnityEngine;
using System;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.DORDELIX.core;

[ExecuteInEditMode]
[AddComponentMenu("SpriteSheet")]
public class SpriteSheet : UpdateInEditor{

    private RendererWrapper m_renderer;

    public int _Fps = 30;
    public bool _Loop = true;

    public Sprite[] m_Sprites;

    public bool _EndFrameDisable;
    public bool _EndFrameSetActiveFalse;

    public int _StartFrame;

    private DynamicMaterial m_DynamicMaterial;

    private int m_lastIndex = -1;
    private float m_CurrentTime;
    private bool m_Completed;

    public bool AutoStart = true;

    void Start() {
        TryInit();
        SetExactFrame(_StartFrame);

    }

    private void TryInit() {
        if (m_renderer.IsNullOrDestroyed()) {
            m_renderer = new RendererWrapper();
            m_renderer.SetGameObject(gameObject);
            m_DynamicMaterial = GetComponent<DynamicMaterial>();
        }
    }

    protected override void OnEnable() {
        base.OnEnable();

        if (AutoStart) {
            SetFrame();
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        if (AutoStart) {
            SetFrame();
        }
    }

    private void SetExactFrame(int frame) {
        // Before Start creates the wrapper this returns early, so a restart from an OnEnable that
        // runs first only resets the counters.
        if (frame == -1 || frame >= m_Sprites.Length || !IsSpriteRendererReady()) return;

        m_renderer.SetSprite(m_Sprites[frame]);

        // An active DynamicMaterial's material is reapplied with every sprite change.
        if (m_DynamicMaterial != null && m_DynamicMaterial.isActiveAndEnabled) {
            m_renderer.SetMaterial(m_DynamicMaterial.GetMaterial());
        }
    }

    private void SetFrame() {
        if (_StartFrame < 0) {
            GotoAndPlayRandom();
        } else {
            GotoAndPlay(_StartFrame);
        }
    }

    public void GotoAndPlay(int frame) {
        m_Completed = false;
        m_CurrentTime = frame;
        SetExactFrame(frame);
    }

    public void GotoAndPlayRandom() {
        GotoAndPlay(UnityEngine.Random.Range(0, m_Sprites.Length));
    }

    private bool IsSpriteRendererReady() {
        return m_renderer != null && m_Sprites != null && m_Sprites.Length > 0 && m_renderer.IsRendererSupport();
    }

    protected override void Update2() {
        if (m_Completed || !IsSpriteRendererReady()) return;

        m_CurrentTime += GetDeltaTime() * _Fps;
        int frame = (int)m_CurrentTime;
        if (_Loop) {

            // E.g. with 10 sprites, a time of 10.2 gives frame 10, past the last index 9, so
            // playback restarts at 0 and the fraction is dropped.
            if (frame > m_Sprites.Length - 1) {
                m_CurrentTime = 0;
                frame = 0;
            }

        } else {
            // Without looping, the last frame is kept, and m_Completed stops later updates until
            // GotoAndPlay clears it.
            if (frame >= m_Sprites.Length) {
                frame = m_Sprites.Length - 1;
                m_Completed = true;

                if (_EndFrameSetActiveFalse) {
                    gameObject.SetActive(false);
                }

                if (_EndFrameDisable) {
                    m_renderer.SetSprite(null); return;
                }
            }
        }

        if (m_lastIndex != frame) {
            SetExactFrame(frame);
            m_lastIndex = frame;
        }
    }
}
