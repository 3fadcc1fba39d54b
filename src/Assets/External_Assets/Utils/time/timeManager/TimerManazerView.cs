/*
 * A MonoBehaviour that copies TimeManager's expired and running timers into public lists at Start
 * and on every SignalTimeManagerChanged. It needs TimeManager.Init to have run before Start.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Assets.External_Assets.Utils.time.timeManager
{
    class TimerManazerView:MonoBehaviour
    {

        public List<TimerInfoVO> ExpiredItems;
        public List<TimerInfoVO> RunningItems;

        public TimerManazerView()
        {
           
        }

        void Start()
        {
            TimeManager.Instance.SignalTimeManagerChanged.AddListener(RefreshView);
            RefreshView();
        }

        void RefreshView()
        {
            ExpiredItems = TimeManager.Instance.GetExpiredIds();
            RunningItems = TimeManager.Instance.GetRunningIds();
        }

    }
}
