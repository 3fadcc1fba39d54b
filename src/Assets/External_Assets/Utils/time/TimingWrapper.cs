/*
 * An inspector-configurable animation clock. Each Update turns elapsed seconds into a 0-to-1 step
 * through a ProgressTWithSequence, shapes the result with an AnimationCurve or a built-in easing,
 * and dispatches COMPLETED_ANIMATION once when the whole sequence finishes. OnEnable chooses how
 * playback restarts according to the start type. Reset pushes the public settings into the
 * progress object, so changed settings only take effect after a Reset.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using strange.extensions.signal.impl;

namespace Assets.External_Assets.Utils.time
{
    [Serializable]
    public class TimingWrapper : IInspectable
    {
        public enum ANIMATION_TYPE
        {
            SIN = 0,
            HALF_SIN,
            QUATER_SIN,
            COS,
            DIGITAL,
            LINEAR,
            OUT_QUINT,
            DEFAULT
        }

        public enum START_TIME
        {
            /// <summary>
            /// sa starta s danym odlozenim
            /// </summary>
            START,
            /// <summary>
            /// sa resetuje iba pri prvom spusteni
            /// </summary>
            START_ONCE,
            /// <summary>
            /// pri kazdom objaveni je na nahodnom mieste ale po rovnakej dobe
            /// </summary>
            RANDOM,
            /// <summary>
            /// na zaciatku ulozi nahodne t  a pri dalsim zobrazeni pouzije isty cas
            /// </summary>
            RANDOM_ONCE
        }

        public float _Duration = 1;
        public int _Repeats = -1;
        public ANIMATION_TYPE _AnimationType = ANIMATION_TYPE.SIN;
        public bool _CustomAnimation = false;
        public AnimationCurve _CustomCurve;

        public START_TIME _StartType;

        private float m_T = 0;

        public Signal COMPLETED_ANIMATION=new Signal();



        //settings
        public float _FirstDelay;
        public float _Delay;
        public int _RepeatSequence;
        public float _TimesSequenceDelay;

        private ProgressTWithSequence m_ProgressTWithSequence;
        /// <summary>
        /// Set on the update where the sequence completes. This makes the signal fire once and pins
        /// the output to 1 afterwards.
        /// </summary>
        private bool m_Completed = false;



        //stavy
        /// <summary>
        /// Ak je true failse nebude sa opakovane spustat Reset na startTypy ktore su default start_once a random_once
        /// </summary>
        private bool m_StartTimeSet = false;

        public static float MINIMAL_DURATION = 0.0001f;

        public TimingWrapper()
        {
            m_ProgressTWithSequence = new ProgressTWithSequence();
        }

        /// <summary>
        /// Updatne prebehnutie animacie o dany cas
        /// </summary>
        /// <param name="delta"></param>
        /// <returns></returns>
        public float Update(float delta)
        {
            // Keeps the division below away from zero or negative durations.
            if (_Duration < MINIMAL_DURATION) _Duration = MINIMAL_DURATION;
            // The step is the share of the duration that passed. A duration of 2 and a delta of
            // 0.1 give 0.05, so t crosses 0 to 1 over two seconds of updates.
            var tdelta = m_ProgressTWithSequence.Update(delta / _Duration, delta);
            var tcompleted = m_ProgressTWithSequence.IsCompleted();

            if (!m_Completed)
            {
                if (_CustomAnimation)
                {
                    m_T = _CustomCurve.Evaluate(tdelta);
                }
                else
                {
                    m_T = GetOverrideTime(tdelta, _AnimationType);
                }

                if (tcompleted)
                {
                    COMPLETED_ANIMATION.Dispatch();
                }
                m_Completed = tcompleted;
            }else // priebezny update hodnot na konci iterracie
            {
                // From the update after completion on, the output is 1 whatever the easing, even
                // for types such as SIN that end near 0.5.
                m_T = 1;
            }

            return m_T;
        }

        public static float GetOverrideTime(float t, ANIMATION_TYPE animationType)
        {
            // Sample values: SIN gives 0.5 at t 0 and 1 at t 0.25. COS gives 1 at 0 and 0 at 0.5.
            // HALF_SIN rises to 1 at 0.5 and falls back. QUATER_SIN rises from 0 to about 1.
            float mathPI = 3.1415f;
            switch (animationType)
            {
                case ANIMATION_TYPE.HALF_SIN:
                    {
                        return Mathf.Sin(t * mathPI);
                    }
                case ANIMATION_TYPE.COS:
                    {
                        return (Mathf.Cos(t * 2 * mathPI) + 1) / 2;
                    }
                case ANIMATION_TYPE.SIN:
                    {
                        return (Mathf.Sin(t * 2 * mathPI) + 1) / 2;
                    }
                case ANIMATION_TYPE.QUATER_SIN:
                    {
                        return Mathf.Sin(t * 1.57079f);
                    }
                case ANIMATION_TYPE.LINEAR:
                case ANIMATION_TYPE.DEFAULT:
                    {
                        return t;
                    }
                case ANIMATION_TYPE.OUT_QUINT:
                    {
                        // Shifts t into the range -1 to 0 so the fifth power eases out. A t of 0.5
                        // becomes -0.5 and returns 1 - 0.03125 = 0.96875.
                        t--;
                        return 1 + t * t * t * t * t;
                    }

                default:
                    {
                        // DIGITAL has no case of its own and lands here. It gives 1 for the first
                        // half of the cycle and 0 after.
                        return t <= 0.5f ? 1 : 0;
                    }
            }
        }

        public void OnEnable()
        {
            if (_StartType == START_TIME.START ||
                 _StartType == START_TIME.START_ONCE)
            {
                // START resets on every enable, while START_ONCE resets only until an enable has
                // set m_StartTimeSet.
                if (!m_StartTimeSet || _StartType == START_TIME.START)
                {
                    Reset();
                    m_StartTimeSet = true;
                }
            }
            // The random types begin mid-animation. With no first delay, t jumps to a random
            // point. Otherwise, a random share of the first delay counts as already waited.
            if ((_StartType == START_TIME.RANDOM || _StartType == START_TIME.RANDOM_ONCE) && (!m_StartTimeSet || _StartType == START_TIME.RANDOM))
            {
                if (_FirstDelay == 0)
                {
                    Reset();
                    m_ProgressTWithSequence.SetT(UnityEngine.Random.value);
                }
                else
                {
                    Reset();
                    m_ProgressTWithSequence.SetFirstTimeDelay(UnityEngine.Random.value);
                }
                m_StartTimeSet = true;
            }
        }


        public void Reset()
        {
            // Clearing m_StartTimeSet makes the next OnEnable apply the once-only start types
            // again.
            m_StartTimeSet = false;
            m_Completed = false;
            // Mapping: _Repeats is cycles per sequence, _Delay is the pause after each cycle,
            // _RepeatSequence is the extra sequence runs, and _TimesSequenceDelay is the pause
            // between them.
            m_ProgressTWithSequence.SetSettings(_Repeats, _Delay, _FirstDelay, _RepeatSequence, _TimesSequenceDelay);
        }


    }


}
