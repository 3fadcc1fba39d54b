using System;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Checks the network every CHECK_INTERVAL seconds and signals when it comes or goes. No time
	/// server is named, so the server time is the device's UTC time, refreshed on every check.
	/// </summary>
	public class InternetChecker : MonoBehaviour {
		public static InternetChecker Instance;

		private const float CHECK_INTERVAL = 2f;

		/// <summary>
		/// Dispatched with the new state when it changes.
		/// </summary>
		public Signal<bool> SignalStatusChanged = new Signal<bool>();

		/// <summary>
		/// Dispatched after every check that found the network, once ServerTimeUtc is fresh.
		/// </summary>
		public Signal SignalRefreshServerTime = new Signal();

		/// <summary>
		/// True until a check has run; setting it again makes the next frame check at once.
		/// </summary>
		public bool FirstCheckingInProgress {
			get { return m_CheckingInProgress; }
			set {
				m_CheckingInProgress = value;
				if (value) {
					m_TimeToCheck = 0;
				}
			}
		}

		public bool IsInternetAvailable { get; private set; }

		public DateTime ServerTimeUtc {
			get { return m_ServerTimeUtc.AddSeconds(Time.realtimeSinceStartup - m_ServerTimeTakenAt); }
		}

		private bool m_CheckingInProgress = true;
		private float m_TimeToCheck;
		private DateTime m_ServerTimeUtc = DateTime.UtcNow;
		private float m_ServerTimeTakenAt;

		private void Awake() {
			Instance = this;
			m_ServerTimeTakenAt = Time.realtimeSinceStartup;
		}

		private void Update() {
			m_TimeToCheck -= Time.unscaledDeltaTime;
			if (m_TimeToCheck > 0) {
				return;
			}

			m_TimeToCheck = CHECK_INTERVAL;
			Check();
		}

		private void Check() {
			bool available = Application.internetReachability != NetworkReachability.NotReachable;
			if (available) {
				m_ServerTimeUtc = DateTime.UtcNow;
				m_ServerTimeTakenAt = Time.realtimeSinceStartup;
			}

			m_CheckingInProgress = false;
			if (available != IsInternetAvailable) {
				IsInternetAvailable = available;
				SignalStatusChanged.Dispatch(available);
			}

			if (available) {
				SignalRefreshServerTime.Dispatch();
			}
		}
	}
}
