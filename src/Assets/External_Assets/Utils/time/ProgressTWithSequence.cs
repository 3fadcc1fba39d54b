/*
 * Plays a ProgressT animation as one sequence and replays that sequence a set number of extra
 * times, or without end when the repeat count is -1, with a pause between replays. Update steps
 * the inner progress only while it is incomplete. Once it completes, Update counts down the
 * sequence pause instead and then resets the inner progress for the next replay.
 */
using UnityEngine;


namespace Assets.External_Assets.Utils.time
{
    public class ProgressTWithSequence
    {
        //settings
        private int m_repeatAnimationSequence;
        private float m_delayOnAnimationSequence;

        //currentValue
        private int m_cRepeatAnimationSequence;
        private float m_cDelayOnAnimationSequence;

        private ProgressT m_animProgress;

        public ProgressTWithSequence()
        {
            m_animProgress=new ProgressT();
        }

        public void SetSettings(int timesAnimate, float delayOnAnimation, float firstTimeDelay, int repeatAnimationSequence, float delayOnAnimationSequence)
        {
            m_animProgress.SetSettings(timesAnimate, firstTimeDelay, delayOnAnimation);
            m_repeatAnimationSequence = repeatAnimationSequence;
            m_delayOnAnimationSequence = delayOnAnimationSequence;
            Reset(true);
        }

        public void Reset(bool resetFirstDelay=false)
        {
            m_animProgress.Reset(resetFirstDelay);
            m_cRepeatAnimationSequence = m_repeatAnimationSequence;
            // The pause is armed only when a replay remains. A repeat count of 0 leaves it at 0,
            // so IsCompleted can turn true right after the single run.
            m_cDelayOnAnimationSequence = (m_cRepeatAnimationSequence > 0 || m_repeatAnimationSequence == -1) ? m_delayOnAnimationSequence : 0;

        }

        public float Update(float speed, float deltaTime)
        {
            if(m_animProgress.IsCompleted())
            {
                if (m_cRepeatAnimationSequence > 0 || m_repeatAnimationSequence == -1)
                {
                    m_cDelayOnAnimationSequence -= deltaTime;
                    if(m_cDelayOnAnimationSequence<=0)
                    {
                        // Example with repeat count 2: the count goes from 2 to 1 after the first
                        // run and from 1 to 0 after the second, and each is followed by a reset.
                        // The sequence plays three times, and the third completion no longer
                        // enters this branch.
                        m_cRepeatAnimationSequence--;
                        if(m_cRepeatAnimationSequence>0 || m_repeatAnimationSequence==-1)
                        {
                            m_cDelayOnAnimationSequence = m_delayOnAnimationSequence;
                        }
                        else
                        {
                            m_cDelayOnAnimationSequence = 0;
                        }
                        // Reset without its flag leaves the first-time delay counter as it is
                        // rather than refilling it, so replays wait only for the sequence pause.
                        m_animProgress.Reset();
                    }
                }
            }
            else
            {
               m_animProgress.Update(speed, deltaTime);
            }
          return m_animProgress.GetT();
        }

        public float GetT()
        {
            return m_animProgress.GetT();
        }

        public bool IsCompleted()
        {
            // A repeat count of -1 never reports completion.
            return m_animProgress.IsCompleted() && m_cRepeatAnimationSequence <= 0 &&
                m_repeatAnimationSequence != -1 && m_cDelayOnAnimationSequence<=0;
        }

        public bool IsProgressing()
        {
            return m_animProgress.IsProgressing();
        }

        public bool WaitingForSequenceDalay()
        {
            return m_cDelayOnAnimationSequence > 0;
        }

        public void SetT(float time)
        {
            m_animProgress.SetT(time);
        }

        public void SetFirstTimeDelay(float progress)
        {
            m_animProgress.SetFirstTimeProgress(progress);
        }
    }


}
