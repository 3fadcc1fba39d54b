/*
 * Marked obsolete as an error. It holds one static TimeoutEngine that only the XUpdateFunction
 * getter creates. Add and Remove use that engine directly, so the getter must be read before
 * either of them is called.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.time.timeoutManager;
using UnityEngine;

namespace Assets.External_Assets.Utils.time.timeoutManager
{
    [Obsolete("tuto triedu uz nepouzivaj, pouzivaj CallBackManger namiesto toho", true)]
    public class TimeoutSingleton
    {
        private static TimeoutEngine m_TimeoutEngine;
        public static Action XUpdateFunction
        {
            get
            {
                if (m_TimeoutEngine == null)
                    m_TimeoutEngine = new TimeoutEngine();
                // Hands out the engine's Update as a delegate for the caller to invoke.
                return m_TimeoutEngine.Update;
            }
        }

        public static TimeoutElement Add(float delay, Action callBack, int repeatTimes = 0)
        {
            return m_TimeoutEngine.Add(delay, callBack, repeatTimes);
        }

        public static void Remove(TimeoutElement timeoutElement)
        {
            m_TimeoutEngine.Remove(timeoutElement);
        }
    }
}
