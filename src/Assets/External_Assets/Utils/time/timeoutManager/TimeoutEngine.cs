/*
 * Runs callbacks after a delay measured in Time.time, optionally repeating. Pending entries are
 * kept sorted latest-first, so the next due entry sits at the end. Update walks from the end and
 * fires due entries until it meets one that is not due. Rescheduled repeats wait in m_Wait and
 * join the sorted list at the start of the next Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.External_Assets.Utils.time.timeoutManager
{
    public class TimeoutEngine
    {
        private List<TimeoutElement> m_sortedList;
        private List<TimeoutElement> m_Wait;

        public TimeoutEngine()
        {
            m_sortedList = new List<TimeoutElement>();
            m_Wait = new List<TimeoutElement>();
        }

        public TimeoutElement Add(float delay, Action callBack, int repeatTimes = 0)
        {
            TimeoutElement timeout;
            timeout = new TimeoutElement();
            // A repeatTimes of 0 fires once and 2 fires three times, each run Delay seconds after
            // the previous one fired.
            timeout._ExecuteTime = delay + Time.time;
            timeout._Delay = delay;
            timeout._RepeatTimes = repeatTimes;

            timeout._CallBack = callBack;

            m_sortedList.Add(timeout);
            m_sortedList = m_sortedList.OrderByDescending<TimeoutElement, float>(
                x => x._ExecuteTime).ToList<TimeoutElement>();

            return timeout;
        }

        /// <summary>
        /// A repeat counts down and moves its time in the stored copy, and waits in m_Wait until the
        /// next Update, so the handle that Add returned is found by its callback and delay.
        /// </summary>
        public void Remove(TimeoutElement timeoutElement)
        {
            Predicate<TimeoutElement> sameTimeout = x => x._CallBack == timeoutElement._CallBack && x._Delay == timeoutElement._Delay;
            if (!m_sortedList.Remove(m_sortedList.Find(sameTimeout))) m_Wait.Remove(m_Wait.Find(sameTimeout));
        }

        public void Remove(Action action)
        {
            TimeoutElement element = m_sortedList.Find(x => x._CallBack == action);
            Remove(element);
        }


        public void Update()
        {
            if (m_Wait.Count > 0)
            {
                m_sortedList.AddRange(m_Wait);
                m_sortedList = m_sortedList.OrderByDescending<TimeoutElement, float>(
                    x => x._ExecuteTime).ToList<TimeoutElement>();
                m_Wait.Clear();
            }
            for (int i = m_sortedList.Count - 1; i >= 0; i--)
            {
                TimeoutElement timeOut = m_sortedList[i];
                if (timeOut._ExecuteTime <= Time.time)
                {
                    if ((timeOut._RepeatTimes) > 0)
                    {
                        timeOut._RepeatTimes--;
                        timeOut._ExecuteTime = timeOut._Delay + Time.time;
                        // Held back so a zero-delay repeat can't fire twice in one Update and the
                        // sorted list isn't reordered mid-walk.
                        m_Wait.Add(timeOut);
                    }
                    // Removed before the call, so a callback that adds or removes timeouts sees
                    // the list without this entry.
                    m_sortedList.RemoveAt(i);
                    timeOut._CallBack();
                    // A callback may have shrunk the list, and clamping keeps the next index in
                    // range.
                    i = Math.Min(i, m_sortedList.Count);

                }
                else
                {
                    break;
                }
            }
        }
    }
}
