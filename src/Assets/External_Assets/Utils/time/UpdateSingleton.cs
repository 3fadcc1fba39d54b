/*
 * Marked obsolete as an error, so any code using it fails to compile. A lazily created instance
 * runs registered actions on each CoreUpdate. An action runs either on every call through a
 * combined delegate or on a repeating timer through a TimeoutEngine. A dictionary keyed by action
 * blocks duplicates and records which kind each action is.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.time.timeoutManager;
using UnityEngine;

namespace Assets.External_Assets.Utils.time
{
    [Obsolete("tuto triedu uz nepouzivaj, pouzivaj CallBackManger namiesto toho", true)]
    public class UpdateSingleton
    {
        private Action m_Update;
        private Dictionary<Action, TimeoutElement> m_UniqueActions;
        private static UpdateSingleton m_Instance;
        private TimeoutEngine m_TimeoutEngine;


        public UpdateSingleton()
        {
            m_UniqueActions = new Dictionary<Action, TimeoutElement>();
            m_TimeoutEngine = new TimeoutEngine();

        }

        public static UpdateSingleton Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UpdateSingleton();
                }
                return m_Instance;
            }
        }

        public void Add(Action function, float time)
        {
            if (!m_UniqueActions.ContainsKey(function))
            {
                // The repeat count of Int32.MaxValue lets the timed action fire again and again
                // until it is removed.
                m_UniqueActions[function] = m_TimeoutEngine.Add(time, function, Int32.MaxValue);
            }
        }

        public void Add(Action function)
        {
            if (!m_UniqueActions.ContainsKey(function))
            {
                m_Update += function;
                // An empty element with a null callback marks a per-frame action. Remove relies on
                // this to take the action out of the delegate instead of the timeout engine.
                m_UniqueActions[function] = new TimeoutElement();
            }
        }

        public void Remove(Action function)
        {
            if (m_UniqueActions.ContainsKey(function))
            {
                TimeoutElement timeoutElement = m_UniqueActions[function];
                if (timeoutElement._CallBack == null)
                {
                    m_Update -= function;
                }
                else
                {
                    m_TimeoutEngine.Remove(timeoutElement);
                }
                m_UniqueActions.Remove(function);
            }
        }
        public void CoreUpdate()
        {
            if (m_Update != null)
                m_Update();
            m_TimeoutEngine.Update();
        }


    }
}
