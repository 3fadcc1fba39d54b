/*
 * Keeps named countdown timers in a TimeManagerVO and moves each from the running dictionary to
 * the expired dictionary once the current time reaches its expiry. It also stores epoch-second
 * timestamps. Current time is the server time given to Init, advanced by real time since the sync,
 * or DateTime.UtcNow when no sync time is set. Refresh does the moving, at most about once a
 * second unless forced, and runs from a CallBackManager registration and from the query methods.
 * Each move fires SignalExpiredTimer and the id's ExpiredCallback listeners. Changes made by
 * CreateTimer, UpdateTimerIfRunning, RemoveTimer and expiry fire SignalTimeManagerChanged.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.External_Assets.Utils.time.timeManager
{
    public class TimeManager
    {

        public Signal<TimerInfoVO> SignalExpiredTimer = new Signal<TimerInfoVO>();
        public Signal SignalTimeManagerChanged = new Signal();

        /// <summary>
        /// Ids collected during a Refresh scan and moved afterwards, because a dictionary can't
        /// change while it is enumerated. The list is cleared after each move pass.
        /// </summary>
        private readonly List<string> m_MoveToExpired = new List<string>();
        private readonly TimeManagerVO m_TimeManagerVO;
        /// <summary>
        /// Per-id listener lists that run when that id expires, alongside the global
        /// SignalExpiredTimer.
        /// </summary>
        private readonly Dictionary<string, ExpiredCallback> m_SignalExpiredTimerById;

        private static TimeManager m_Instance;

        private DateTime? m_synchTime;

        private float m_lastExpiration;


        public TimeManager(TimeManagerVO timeManagerVO)
        {
            m_TimeManagerVO = timeManagerVO;
            m_SignalExpiredTimerById=new Dictionary<string, ExpiredCallback>();
            // Registers Refresh with CallBackManager.AddUpdate, passing 5. This keeps expiries
            // moving even when no query is made.
            CallBackManager.Instance.AddUpdate(() => Refresh(), 5);
        }

        public static void Init(TimeManagerVO timeManagerVO, DateTime? synchTime = null)
        {

            if (m_Instance != null)
            {
                // After logging, a second Init still builds a new instance around the given VO and
                // replaces the old one.
                AnalyticsWrapper.TrackException("TimeManager/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/error: Instancia uz bola z inicializovana");
			}
			m_Instance = new TimeManager(timeManagerVO);
            m_Instance.SynchServerTime(synchTime);

        }

        /// <summary>
        /// Static, so shared by every instance. It holds Time.realtimeSinceStartup at the last sync
        /// and is subtracted in GetCurrentTime.
        /// </summary>
        private static float m_timeOffset;
        public void SynchServerTime(DateTime? synchTime)
        {
            // Example: if the sync gives server time S while real time reads 100, a later
            // real-time reading of 130 yields S plus 30 seconds.
            m_timeOffset = Time.realtimeSinceStartup;
            m_synchTime = synchTime;

        }


        public static TimeManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Logs the missing instance and then returns null anyway.
                    AnalyticsWrapper.TrackException("TimeManager/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/error: m_Instance == null");
				}
				return m_Instance;
            }
        }


        /// <summary>
        /// Vraci pocet signalov, ktore sa prave ViazU na dane expired id
        /// Metoda je vyuzija v unittestoch pri RemoveSignalExpired
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int SignalExpiredCount(string id)
        {
            if(m_SignalExpiredTimerById.ContainsKey(id))
            {
                return m_SignalExpiredTimerById[id].TotalActions();
            }
            return 0;
        }

        public void AddSignalExpired(string id, Action<TimerInfoVO> action)
        {
            if(!m_SignalExpiredTimerById.ContainsKey(id))
            {
                m_SignalExpiredTimerById[id] = new ExpiredCallback();
            }
           ExpiredCallback res= m_SignalExpiredTimerById[id];
            res.AddAction(action);
        }

        public void RemoveSignalExpired(string id, Action<TimerInfoVO> action)
        {
            if (m_SignalExpiredTimerById.ContainsKey(id))
            {
                ExpiredCallback res = m_SignalExpiredTimerById[id];
                res.RemoveAction(action);
            }
           
        }

        public void RemoveExpireted()
        {
            m_TimeManagerVO._ExpiredTimer.Clear();
        }

        public void Clear()
        {
            RemoveExpireted();
            m_TimeManagerVO._RunningTimer.Clear();
        }

        public void ExpiredAll()
        {
            // Keys are copied to a list because SetExpiredIfRunning removes entries from the
            // running dictionary.
            List<string> res = m_TimeManagerVO._RunningTimer.Keys.ToList();
            for (int i = 0; i < res.Count; i++)
            {
                string item = res[i];
                SetExpiredIfRunning(item);
            }
        }

        /// <summary>
        /// v pripade ze timer s danym ID uz existuje (running alebo expired) tak vrati true
        /// </summary>
        /// <returns></returns>
        public bool CreateTimer(string id, float expiredSecond)
        {
            // A fresh object each call, so re-creating an id replaces the old object rather than
            // updating it. A zero or negative duration gives an expiry at or before now, which the
            // next Refresh moves to expired.
            TimerInfoVO timerInfoVO = new TimerInfoVO();
            timerInfoVO._Id = id;
            timerInfoVO._ExpirateDateTime = GetCurrentTime().Add(TimeSpan.FromSeconds(expiredSecond));
            timerInfoVO._ExpirateDateTimeString = timerInfoVO._ExpirateDateTime.ToString();
            timerInfoVO._IsExpired = false;
            timerInfoVO._Duration = expiredSecond;

            if (m_TimeManagerVO._RunningTimer.ContainsKey(timerInfoVO._Id))
            {
                m_TimeManagerVO._RunningTimer[timerInfoVO._Id] = timerInfoVO;
                TimeManagerChanged();
                return true;
            }
            else if (m_TimeManagerVO._ExpiredTimer.ContainsKey(timerInfoVO._Id))
            {
                // The expired entry is dropped first, so an id never sits in both dictionaries.
                // This path notifies twice, once inside RemoveFromExpired and once below.
                RemoveFromExpired(timerInfoVO._Id);
                m_TimeManagerVO._RunningTimer[timerInfoVO._Id] = timerInfoVO;
                TimeManagerChanged();
                return true;
            }
            m_TimeManagerVO._RunningTimer[timerInfoVO._Id] = timerInfoVO;
            TimeManagerChanged();
            return false;
        }

        public bool CreateTimer(string id, DateTime expiredDateTime)
        {
            // Converts to seconds from the current time and uses the float overload, so a date in
            // the past yields a negative duration.
            float expiredSecond = (float)(expiredDateTime - GetCurrentTime()).TotalSeconds;
            return CreateTimer(id, expiredSecond);
        }


        /// <summary>
        /// update existujuci beziaci timer, v pripade zaporneho cisla posunie cas pred, kladna po vacsi
        /// </summary>
        public bool UpdateTimerIfRunning(string id, float addSecond)
        {
            
            if (m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                if (addSecond<0)
                {
                    // Subtracting the positive span moves the expiry the same way as adding the
                    // negative one would. The else branch handles zero and positive shifts.
                    m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime=m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime.Subtract(TimeSpan.FromSeconds(addSecond*-1));
                }
                else
                {
                    m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime = m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime.Add(TimeSpan.FromSeconds(addSecond));
                }
                m_TimeManagerVO._RunningTimer[id]._ExpirateDateTimeString =
                m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime.ToString();

                // A forced refresh makes a timer pulled into the past expire now. If nothing
                // moved, the change is announced here, because Refresh notifies only when it moves
                // timers.
                if (!Refresh(true))
                {
                    TimeManagerChanged();
                }
            
                return true;
            }
            return false;
        }

        private static bool IsExpirated(DateTime date)
        {
            // A timer is due once the current time reaches its expiry, equal times included. The
            // check reads the clock through Instance.
            return Instance.GetCurrentTime().CompareTo(date) >= 0;
        }

        private void RemoveFromExpired(string id)
        {
            m_TimeManagerVO._ExpiredTimer.Remove(id);
            TimeManagerChanged();
        }

        public void RemoveTimer(string id)
        {
            m_TimeManagerVO._RunningTimer.Remove(id);
            m_TimeManagerVO._ExpiredTimer.Remove(id);
            TimeManagerChanged();
        }

        /// <summary>
        /// Vrati expired alebo running timer podla id, v pripade ze sa nenachadza v ani jednom tak vraci null
        /// </summary>
        public TimerInfoVO GetTimerInfo(string id)
        {
            // Refresh is throttled, so a timer read here can still be in running for a short time
            // past its expiry.
            Refresh();
            if (m_TimeManagerVO._ExpiredTimer.ContainsKey(id))
            {
                return m_TimeManagerVO._ExpiredTimer[id];
            }else if(m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                return m_TimeManagerVO._RunningTimer[id];
            }
            return null;
        }

        /// <summary>
        /// v pripade ze timer je uz expired tak vrati zapornu hodnotu
        /// </summary>
        /// <returns></returns>
        public double GetTimerInfoExpireteTime(TimerInfoVO timer)
        {
            // Seconds left, positive while running. For an expired timer, this is how long ago it
            // expired, as a negative number.
            return timer._ExpirateDateTime.Subtract(GetCurrentTime()).TotalSeconds;
        }

        public string GetTimerInfoExpireteTimeFormat(TimerInfoVO timer, DateTimeHelper.FormatType type= 
            DateTimeHelper.FormatType.DIGITAL)
        {
            float time= (float) GetTimerInfoExpireteTime(timer);
            return DateTimeHelper.GetFormatByType(time, type);
        }


        public string GetTimerInfoExpireteTimeFormat(string timerId, DateTimeHelper.FormatType type =
            DateTimeHelper.FormatType.DIGITAL)
        {
            TimerInfoVO timer = GetTimerInfo(timerId);
            // A missing id gives the text "n/a" instead of a formatted time.
            if (timer == null)
                return "n/a";
            return GetTimerInfoExpireteTimeFormat(timer,type);
        }

        public float GetTimerInfoExpireteTimeFormatFloat(string timerId )
        {
            TimerInfoVO timer = GetTimerInfo(timerId);
            // A missing id gives -1.
            if (timer == null)
                return -1;
            return (float) GetTimerInfoExpireteTime(timer);
        }

        public bool IsRunning(string id)
        {
            Refresh();
            return m_TimeManagerVO._RunningTimer.ContainsKey(id);
        }


        public void SetAllRuningToTime(float time)
        {
            // Keys are copied first because CreateTimer writes into the running dictionary, which
            // would break the enumeration.
            List<string> forTimers = new List<string>();
            foreach (KeyValuePair<string, TimerInfoVO> item in m_TimeManagerVO._RunningTimer)
            {
               forTimers.Add(item.Key);
            }
            for (int i = 0; i < forTimers.Count; i++)
            {
                // Every running timer restarts with time seconds from now. The Refresh after the
                // loop can move them right away if time is 0 or less and the throttle lets it run.
                CreateTimer(forTimers[i], time);
            }
            Refresh();
        }

        public bool IsExpired(string id)
        {
            Refresh();
            return m_TimeManagerVO._ExpiredTimer.ContainsKey(id);
        }

        public bool IsExist(string id)
        {
            // A plain lookup with no Refresh, so it also counts timers that are due but not yet
            // moved.
            return m_TimeManagerVO._ExpiredTimer.ContainsKey(id) || m_TimeManagerVO._RunningTimer.ContainsKey(id);
        }

        public void CreateTimeStamp(string timeStampId)
        {
            m_TimeManagerVO._TimeStamp[timeStampId] = GetTimeStamp();
        }

        public bool IsTimeStampExist(string timeStampId)
        {
            return m_TimeManagerVO._TimeStamp.ContainsKey(timeStampId);
        }

        public void RemoveTimeStamp(string timeStampId)
        {
            m_TimeManagerVO._TimeStamp.Remove(timeStampId);
        }

        public long GetTimeStampTime(string timeStampId, bool absoluteTimeStamp = false)
        {
            if (IsTimeStampExist(timeStampId))
            {
                if (absoluteTimeStamp)
                {
                    return m_TimeManagerVO._TimeStamp[timeStampId];
                }
                // Seconds since the stamp was made, or the stored epoch seconds when
                // absoluteTimeStamp is set. A missing stamp gives 0.
                return GetTimeStamp() - m_TimeManagerVO._TimeStamp[timeStampId];
            }
            return 0;
        }

        /// <summary>
        /// Vracia cas v sekundach od 1,1.1970
        /// </summary>
        public long GetTimeStamp()
        {
            // Built on GetCurrentTime, so stamps follow the synced server clock when one is set.
            return Facebook.Unity.Utilities.TotalSeconds(GetCurrentTime());
        }

        public bool SetExpiredIfRunning(string id)
        {
            if (m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                TimerInfoVO timerInfoVO = m_TimeManagerVO._RunningTimer[id];
                timerInfoVO._IsExpired = true;
                // The expiry is rewritten to now, so GetTimerInfoExpireteTime counts from the
                // forced expiry, not the planned one.
                timerInfoVO._ExpirateDateTime = GetCurrentTime();
                timerInfoVO._ExpirateDateTimeString = timerInfoVO._ExpirateDateTime.ToString();
                m_TimeManagerVO._RunningTimer.Remove(id);
                m_TimeManagerVO._ExpiredTimer[id] = timerInfoVO;


                // Only the per-id listeners run here. SignalExpiredTimer is dispatched only by
                // Refresh.
                if (m_SignalExpiredTimerById.ContainsKey(id))
                {
                    ExpiredCallback res=m_SignalExpiredTimerById[id];
                    res.Execute(timerInfoVO);
                }

                TimeManagerChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Vrati list timerov ktore su uz expired
        /// </summary>
        public List<TimerInfoVO> GetExpiredIds()
        {
            // Each call returns a new list, but the TimerInfoVO objects in it are the stored ones,
            // so editing them edits the timers.
            return m_TimeManagerVO._ExpiredTimer.Values.ToList();
        }

        /// <summary>
        /// Vrati list timerov ktore este bezia
        /// </summary>
        public List<TimerInfoVO> GetRunningIds()
        {
            return m_TimeManagerVO._RunningTimer.Values.ToList();
        }
        /// <summary>
        /// vracia aktualny serverovy cas ak exituje, inak vrati DateTime.UtcNow
        /// </summary>
        public DateTime GetCurrentTime()
        {
            if (m_synchTime == null)
            {
                return DateTime.UtcNow;
            }
            // Adds the real seconds since SynchServerTime, which are measured by
            // Time.realtimeSinceStartup and so are unaffected by time scale.
            return ((DateTime)m_synchTime).AddSeconds(Time.realtimeSinceStartup- m_timeOffset);
        }

        /// <summary>
        /// vycisti list z time managera ktore su definovane v expired
        /// </summary>
        /// <returns> true ak sa nieco zmenilo</returns>
        private bool Refresh(bool immediately = false)
        {
            // Runs when the throttle time has passed or when forced. A run at Time.time 10 blocks
            // unforced runs until Time.time passes 10.95.
            if (m_lastExpiration < Time.time || immediately)
            {
                m_lastExpiration = Time.time+0.95f;
            }else
            {
                return false;
            }
			foreach (KeyValuePair<string, TimerInfoVO> item in m_TimeManagerVO._RunningTimer)
			{
				// Due entries are only marked and collected here, since moving them inside the
				// loop would change the dictionary during enumeration.
				if (IsExpirated(item.Value._ExpirateDateTime))
				{
					item.Value._IsExpired = true;
					m_MoveToExpired.Add(item.Value._Id);
				}
			}
			if (m_MoveToExpired.Count > 0)
			{
				for (int i = 0; i < m_MoveToExpired.Count; i++)
				{
					string itemId = m_MoveToExpired[i];
					TimerInfoVO timerInfoVO;
					// Listeners run during earlier moves may have removed or re-created the id.
					// The id is skipped unless running still holds an entry for it that is marked
					// expired.
					if (!m_TimeManagerVO._RunningTimer.TryGetValue(itemId, out timerInfoVO) || !timerInfoVO._IsExpired)
						continue;
					m_TimeManagerVO._RunningTimer.Remove(itemId);
					m_TimeManagerVO._ExpiredTimer[itemId] = timerInfoVO;

					SignalExpiredTimer.Dispatch(timerInfoVO);

				    if (m_SignalExpiredTimerById.ContainsKey(itemId))
				    {
				        ExpiredCallback res = m_SignalExpiredTimerById[itemId];
				        res.Execute(timerInfoVO);
				    }

                }
                m_MoveToExpired.Clear();
				// One change notification per pass, however many timers moved.
				TimeManagerChanged();
				return true;
			}
            return false;
        }

        private void TimeManagerChanged()
        {
            SignalTimeManagerChanged.Dispatch();
        }
    }


    class ExpiredCallback
    {

        private readonly List<Action<TimerInfoVO>> m_UniqueActions;

        public ExpiredCallback()
        {
            m_UniqueActions=new List<Action<TimerInfoVO>>();
        }
        public int TotalActions()
        {
            return m_UniqueActions.Count;
        }
        public void AddAction(Action<TimerInfoVO> action)
        {
            // Delegate equality means adding the same method on the same target twice keeps only
            // one entry.
            if(m_UniqueActions.IndexOf(action)==-1)
                m_UniqueActions.Add(action);
        }

        public void RemoveAction(Action<TimerInfoVO> action)
        {
            if (m_UniqueActions.IndexOf(action) !=-1)
                m_UniqueActions.Remove(action);
        }


        public void Execute(TimerInfoVO timeiInfoVo)
        {
            Action<TimerInfoVO>[] actions = m_UniqueActions.ToArray();
            for (int i = 0; i < actions.Length; i++)
            {
                Action<TimerInfoVO> action = actions[i];
                // Walked over a copy, so a listener may remove itself during the call without the
                // next one getting skipped.
                action.Invoke(timeiInfoVo);
            }
        }
    }
}
