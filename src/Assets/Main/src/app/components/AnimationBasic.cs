using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.components {

    /// <summary>
    /// Plays the clips of _Animations by index on the object's Animation, one at a time, and
    /// dispatches SIGNAL_ANIMATION_COMPLETED when the playing clip has run its length. A missing
    /// clip completes on the next frame.
    /// </summary>
    public class AnimationBasic : MonoBehaviour {

        public Signal SIGNAL_ANIMATION_COMPLETED = new Signal();

        public List<AnimationClip> _Animations = new List<AnimationClip>();

        private int m_CurrentIndex = -1;
        private float m_TimeLeft;

        /// <summary>
        /// Playing the clip that already plays does nothing unless restart is set.
        /// </summary>
        public void PlayOnIndex(int index, bool restart = false) {
            if (index == m_CurrentIndex && !restart) {
                return;
            }

            StopCurrentAnimation();
            m_CurrentIndex = index;

            AnimationClip clip = index >= 0 && index < _Animations.Count ? _Animations[index] : null;
            m_TimeLeft = clip != null ? clip.length : 0f;

            Animation animation = GetComponent<Animation>();
            if (clip != null && animation != null) {
                animation.Play(clip.name);
            }
        }

        public void StopOnIndex(int index) {
            if (index == m_CurrentIndex) {
                StopCurrentAnimation();
            }
        }

        /// <summary>
        /// Stops without dispatching the completed signal.
        /// </summary>
        public void StopCurrentAnimation() {
            if (m_CurrentIndex < 0) {
                return;
            }

            m_CurrentIndex = -1;
            Animation animation = GetComponent<Animation>();
            if (animation != null) {
                animation.Stop();
            }
        }

        /// <summary>
        /// As the object's Animation plays automatically, clip 0 starts whenever the object is
        /// enabled; popups that only wait for the completed signal rely on it.
        /// </summary>
        private void OnEnable() {
            PlayOnIndex(0, true);
        }

        private void Update() {
            if (m_CurrentIndex < 0) {
                return;
            }

            m_TimeLeft -= Time.deltaTime;
            if (m_TimeLeft <= 0) {
                m_CurrentIndex = -1;
                SIGNAL_ANIMATION_COMPLETED.Dispatch();
            }
        }
    }
}
