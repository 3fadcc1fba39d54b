/*
 * Singleton MonoBehaviour that runs callbacks from its own Update. Per-frame actions live in a
 * multicast delegate, interval updates live in one TimeoutEngine and delayed callbacks in another.
 * m_UniqueActions stops an update from being registered twice and records how it was added.
 * Instance is only set in Awake.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.time.timeoutManager;
using UnityEngine;

namespace Assets.External_Assets.Utils.time {
	public class CallBackManager : MonoBehaviour {
		public static CallBackManager Instance;

		private TimeoutEngine m_TimeoutEngineUpdate;
		private TimeoutEngine m_TimeoutEngineTimeOut;

		private Action m_Update;
		private Dictionary<Action, TimeoutElement> m_UniqueActions;
		
		private void Awake() {
			Instance = this;
			m_UniqueActions = new Dictionary<Action, TimeoutElement>();
			m_TimeoutEngineUpdate = new TimeoutEngine();
			m_TimeoutEngineTimeOut = new TimeoutEngine();
		}

		public void AddUpdate(Action function) {
			if (!m_UniqueActions.ContainsKey(function)) {
				m_Update += function;
				// RemoveUpdate tests _CallBack == null on this stored default value to recognise a
				// per-frame entry.
				m_UniqueActions[function] = default(TimeoutElement);
			}
		}

		public void AddUpdate(Action function, float time) {
			if (!m_UniqueActions.ContainsKey(function)) {
				// A repeat count of int.MaxValue keeps the action running at the given interval
				// until RemoveUpdate is called.
				m_UniqueActions[function] = m_TimeoutEngineUpdate.Add(time, function, int.MaxValue);
			}
		}

		public void RemoveUpdate(Action function) {
			if (m_UniqueActions.ContainsKey(function)) {
				var element = m_UniqueActions[function];
				if (element._CallBack == null) {
					m_Update -= function;
				}
				else {
					m_TimeoutEngineUpdate.Remove(element);
				}
				m_UniqueActions.Remove(function);
			}
		}

		public TimeoutElement AddCallBack(float delay, Action callBack, int repeatTimes = 0) {
			return m_TimeoutEngineTimeOut.Add(delay, callBack, repeatTimes);
		}

		public void RemoveCallBack(TimeoutElement timeoutElement) {
			m_TimeoutEngineTimeOut.Remove(timeoutElement);
		}

		public void RemoveCallBack(Action action) {
			m_TimeoutEngineTimeOut.Remove(action);
		}

		/// <summary>
		/// Each frame runs the per-frame actions first, then the interval updates, then the delayed
		/// callbacks.
		/// </summary>
		private void Update() {
			m_Update?.Invoke();
			m_TimeoutEngineUpdate.Update();
			m_TimeoutEngineTimeOut.Update();
		}
	}
}
