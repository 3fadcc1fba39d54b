/*
 * Advances a progress value t from 0 toward 1 by a caller-given step on each Update, and runs that
 * cycle a set number of times or without end. It waits out a delay before the first cycle and a
 * pause after each cycle. SetSettings stores the template values, and Reset copies them into the
 * working counters that Update counts down. GetT clamps readings to 1, and a callback fires each
 * time a cycle restarts.
 */
using System;
using UnityEngine;


namespace Assets.External_Assets.Utils.time
{
    public class ProgressT
    {

        private float m_t;
        private bool m_progressCompleted;
        /// <summary>
        /// Cycles per run. Any negative value repeats without end, and 0 makes the first Update
        /// report completion.
        /// </summary>
        private int m_times;
        private float m_delayTime;
        private float m_firstTimeDelay;

        private int m_cTimes;
        private float m_cDelayTime;
        private float m_cFirstTimeDelay;

        public Action _callBackCurrentTimeCompleted;

        public ProgressT()
        {
            m_times = -1;
            m_delayTime = 0;
            m_firstTimeDelay = 0;
            Reset(true);
        }

        public void SetSettings(int times = -1, float firstTimeDelay = 0, float delayTime = 0)
        {
            m_times = times;
            m_delayTime = delayTime;
            m_firstTimeDelay = firstTimeDelay;
            Reset(true);
        }

        public void Reset(bool resetFirstDelay = false)
        {
            m_cTimes = m_times;
            m_cDelayTime = m_delayTime;
            if (resetFirstDelay)
                m_cFirstTimeDelay = m_firstTimeDelay;

            m_progressCompleted = false;
            m_t = 0;
        }

        public float Update(float speed, float deltaTime)
        {
            if (m_progressCompleted || m_times == 0)
            {
                m_progressCompleted = true;
                return GetT();
            }

            m_cFirstTimeDelay -= deltaTime;
            if (m_cFirstTimeDelay <= 0)
            {
                //podminka pre delay na konci kazdeho cyklu
                if (m_t > 1)
                {
                    // Reached only once t has passed 1. With speed 0.25, t reads 0.25, 0.5, 0.75,
                    // 1.0 and 1.25, and the end-of-cycle pause starts counting on the call after
                    // that.
                    m_cDelayTime -= deltaTime;
                    if (m_cDelayTime <= 0)
                    {
                        // Example with m_times 3: cycles one and two each decrement m_cTimes and
                        // restart, and the third ends with m_cTimes at 1 and sets completion. The
                        // callback therefore fires twice.
                        if (m_cTimes > 1 || m_cTimes <= -1)
                        {
                            m_cTimes--;
                            // t restarts at 0, but the step at the end of this call is still
                            // added, so the new cycle already reads one step.
                            m_t = 0;
                            m_cDelayTime = m_delayTime;
                            if (_callBackCurrentTimeCompleted != null)
                                _callBackCurrentTimeCompleted.Invoke();
                        }
                        else if (m_cTimes == 1 && m_t >= 1)
                        {
                            m_t = 1;
                            m_progressCompleted = true;
                        }
                    }
                }
                m_t += speed;
            }
            return GetT();
        }

        public void SetT(float t)
        {
            m_t = t;
            m_progressCompleted = false;
        }

        public void SetFirstTimeProgress(float time)
        {
            // time is the fraction of the first delay already elapsed. A first delay of 2 with
            // time 0.25 leaves 1.5 to wait.
            m_cFirstTimeDelay = m_firstTimeDelay * (1 - time);
            m_progressCompleted = false;
        }

        //kvoli kontinualnemu behu casoveho intervalu v animaci
        //v pripade ze napr loop a logika t ide od 1 do 0 ... tento pripad nastane
        //ked je t>=1 a na konci kazdeho behu delaytime me vrati na hodnotu t=0
        //pri tomto prikaza me to dostane do stavu ze sekvencia prebehla uspesne 
        public float GetT()
        {
            return m_t >= 1 ? 1 : m_t;
        }

        public bool IsProgressing()
        {
            // A t of 0 and a t at or above 1 both report false.
            return m_t < 1 && m_t != 0;
        }

        public bool IsCompleted()
        {
            return m_progressCompleted;
        }

    }
}
