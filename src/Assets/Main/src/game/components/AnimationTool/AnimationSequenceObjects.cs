/*
 * Shows a list of objects one at a time in a loop, each for its Delay, measured with the base
 * class's GetDeltaTime. Each Update2 tick checks whether the current entry's time is up. If so, it
 * hides every listed object and moves to the next entry, wrapping to the first after the last, and
 * it enables the new entry's object once. OnEnable starts playback from the first entry, and
 * OnDisable stops it and hides everything.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.game.components.AnimationTool
{
    public class AnimationSequenceObjects : UpdateInEditor, IInspectable
    {
        public List<Animation> Animations;
        private float _currentTime;
        private bool _isPlaying;
        private bool _processOnce;
        private int _currentIndex;

        protected override void Update2()
        {
            if (!_isPlaying)
                return;

            if (Animations.Count == 0)
                return;
            // The check uses time gathered on earlier ticks, so an entry switches on the first
            // tick after its Delay is reached. With Delays 1 and 0.5, entry 0 shows for about 1,
            // then entry 1 for about 0.5, then entry 0 again.
            if (_currentTime >= Animations[_currentIndex].Delay)
            {
                RuntimeReset();
                _currentIndex++;
            }
            
            // Wraps the index to 0. ResetSettingsDefaults hides all objects again, which is
            // harmless because they were just hidden.
            if(_currentIndex >= Animations.Count)
                ResetSettingsDefaults();
            
            _currentTime += GetDeltaTime();

            // The flag makes the current object's SetActive run once per entry instead of every
            // frame. RuntimeReset clears it when the entry changes.
            if (_processOnce)
                return;

            _processOnce = true;
            if (Animations[_currentIndex].ObjectToEnable != null)
                Animations[_currentIndex].ObjectToEnable.SetActive(true);
        }

        private void ResetSettingsDefaults()
        {
            _currentIndex = 0;
            RuntimeReset();
        }

        private void RuntimeReset()
        {
            _currentTime = 0;
            _processOnce = false;
            // Every listed object is hidden, not only the current one, so at most one stays
            // visible.
            foreach (var animation in Animations)
            {
                if (animation.ObjectToEnable != null)
                    animation.ObjectToEnable.SetActive(false);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Play();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            StopAndReset();
        }

        [ShowAsButton]
        private void Play()
        {
            _isPlaying = true;
            ResetSettingsDefaults();
        }

        [ShowAsButton]
        private void StopAndReset()
        {
            _isPlaying = false;
            ResetSettingsDefaults();
        }


        [Serializable]
        public class Animation
        {
            public GameObject ObjectToEnable;
            /// <summary>
            /// How long this entry stays shown, in the units returned by GetDeltaTime.
            /// </summary>
            public float Delay = 1;
        }
    }
}
