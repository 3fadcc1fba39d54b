/*
 * Runs a rotating schedule of timed live-ops events, each tied to one slot machine, and keeps the
 * saved event state in GameModel in step with it. Init takes the lobby's ILiveOpsItem tiles and
 * hooks the LiveOpsEnd timer. ChooseEvent walks the schedule to the current event and picks its
 * first eligible slot. It then sets Start and End, restarts that timer and resets saved progress
 * when the slot changes. Each frame, Update copies the tile's progress into the save, reschedules
 * the end-of-event reminders at most every two minutes and requests the start popup once the
 * player's level allows. DebugIndex and DebugDuration override which event runs and for how long.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.config;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete.quest;
using Assets.Main.src.app.screens.roullete.quest.system;
using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Main.src.app.screens;

namespace Assets.Main.src.app.components {

	/// <summary>
	/// An event's length in hours and its candidate slots, built by chaining, e.g.
	/// Create(48).AddSlot("a").AddSlot("b", prereq); slot order matters because GetCurrenetSlotID
	/// takes the first slot that qualifies.
	/// </summary>
	internal class LiveOpsEventDefinition {
		public float Duration { get; private set; }

		public List<LiveOpsSlotDefinition> SlotsDefinition { get; private set; }

		public LiveOpsEventDefinition() { }

		public static LiveOpsEventDefinition Create(float duration) {
			return new LiveOpsEventDefinition() {
				Duration = duration,
				SlotsDefinition = new List<LiveOpsSlotDefinition>(1)
			};
		}

		public LiveOpsEventDefinition AddSlot(string slotID, TimerPrerequesite timerPrerequesite = null) {
			var slot = LiveOpsSlotDefinition.Create(slotID, timerPrerequesite);
			SlotsDefinition.Add(slot);
			return this;
		}
	}

	/// <summary>
	/// A slot ID with an optional timer condition; a null TimerPrerequesite makes the slot eligible
	/// in every case.
	/// </summary>
	internal class LiveOpsSlotDefinition {
		public string ID { get; private set; }

		public TimerPrerequesite TimerPrerequesite { get; private set; }

		public LiveOpsSlotDefinition() { }

		public static LiveOpsSlotDefinition Create(string ID, TimerPrerequesite timerPrerequesite) {
			return new LiveOpsSlotDefinition() {
				ID = ID,
				TimerPrerequesite = timerPrerequesite
			};
		}
	}

	public class LiveOpsController : MonoBehaviour {

		/// <summary>
		/// Id of the TimeManager timer that runs out at End; Init checks it for expiry and
		/// subscribes TimerExpired to it.
		/// </summary>
		public const string TIMER_TO_END = "LiveOpsEnd";

		/// <summary>
		/// Fixed notification IDs, so each UpdateNotifcations pass can cancel the previous set
		/// before scheduling again.
		/// </summary>
		public const int NOTIFICATION_24H_ID = 1000000;
		public const int NOTIFICATION_14H_ID = 1000001;
		public const int NOTIFICATION_2H_ID = 1000002;
		public const int NOTIFICATION_START = 1000003;
		/// <summary>
		/// Seconds, not minutes: 120 is the least lead time a reminder needs in order to be
		/// scheduled.
		/// </summary>
		public const float MINUTES_2 = 2f * 60f;
		public const float MINUTES_5 = 5f * 60f;

		/// <summary>
		/// Dispatched at the end of every ChooseEvent, after Start, End and the saved slot are
		/// updated.
		/// </summary>
		public static strange.extensions.signal.impl.Signal NewEventSignal = new strange.extensions.signal.impl.Signal();

		/// <summary>
		/// Set by the first Awake; later copies destroy their own GameObject.
		/// </summary>
		public static LiveOpsController Instance;

		public Quest Quest { get; private set; }

		/// <summary>
		/// Prerequisite of the slot last chosen by GetCurrenetSlotID; it is only overwritten when
		/// the chosen slot has one.
		/// </summary>
		public TimerPrerequesite TimerPrerequesite { get; private set; }

		public DateTime Start { get; private set; }

		public DateTime End { get; private set; }

		/// <summary>
		/// The schedule: StartTime plus the Events array that GetCurrentEventInfo cycles through.
		/// </summary>
		private LiveOpsConfig m_LiveOpsDefinition = new LiveOpsConfig();
		/// <summary>
		/// Lobby tiles given to Init; while this is null, Update does nothing.
		/// </summary>
		private ILiveOpsItem[] m_LiveOpsItems;
		public Type EventStartPopupID { get; set; }

		/// <summary>
		/// Raised by Init and ChooseEvent, and cleared once ShowPoupStart has requested the popup.
		/// </summary>
		private bool m_ShowPopupStart;
		/// <summary>
		/// Earliest time UpdateNotifcations may reschedule again; the default DateTime lets the
		/// first pass run at once.
		/// </summary>
		private DateTime m_NextNotificationUpdateTime;

		public int DefinitionsCount {
			get { return m_LiveOpsDefinition.Events.Length; }
		}

		/// <summary>
		/// -1 (set in Awake) means follow the schedule; 0 or more forces that event index in
		/// GetCurrentEventInfo.
		/// </summary>
		public int DebugIndex { get; set; }

		/// <summary>
		/// When above zero, replaces every event's duration in hours, both in the schedule walk and
		/// when computing Start.
		/// </summary>
		public float DebugDuration { get; set; }

		/// <summary>
		/// Steps back with wrap-around, e.g. with 3 events 0 becomes 2; from -1 it also lands on
		/// the last event, then reselects at once.
		/// </summary>
		public void PreviousDebugEvent() {
			DebugIndex--;
			if (DebugIndex < 0) {
				DebugIndex = this.DefinitionsCount - 1;
			}
			ChooseEvent();
		}

		/// <summary>
		/// Steps forward with wrap-around, e.g. with 3 events 2 becomes 0, then reselects at once.
		/// </summary>
		public void NextDebugEvent() {
			DebugIndex++;
			if(DebugIndex >= this.DefinitionsCount) {
				DebugIndex = 0;
			}
			ChooseEvent();
		}

		public void Init(ILiveOpsItem[] items) {
			m_LiveOpsItems = items;

			// An end timer already expired at this point closes the saved event: its total
			// progress is logged as finished, and the tile and saved state are reset.
			if (TimeManager.Instance.IsExpired(LiveOpsController.TIMER_TO_END)) {
				AnalyticsWrapper.TrackLiveOps(LiveOpsAnalayticsType.Finished, GameModel.Instance._GameState.LiveOps.SlotID, GetTotalProgress());
				ClearItem(GameModel.Instance._GameState.LiveOps.SlotID);
				GameModel.Instance._GameState.LiveOps.SlotID = null;
				GameModel.Instance._GameState.LiveOps.State = LiveOpsState.None;
				GameModel.Instance._GameState.LiveOps.Progress = 0f;
				GameModel.Instance._GameState.LiveOps.FinishedCount = 0;
			}

			m_ShowPopupStart = true;

			// Later expiries of the same timer rerun event choice through TimerExpired.
			TimeManager.Instance.AddSignalExpired(LiveOpsController.TIMER_TO_END, TimerExpired);
		}

		public void ChooseEvent() {
			LiveOpsEventInfo info = GetCurrentEventInfo(TimeManager.Instance.GetCurrentTime());
			LiveOpsEventDefinition eventDefinition = m_LiveOpsDefinition.Events[info.Index];
			// slotID is null when no slot's prerequisite matches.
			string slotID = GetCurrenetSlotID(eventDefinition);

			// The event ends at the schedule's next start; a debug index swaps the slot, not the
			// timing.
			float duration = this.DebugDuration > 0f ? this.DebugDuration : eventDefinition.Duration;
			// For example, a 48 h event whose next scheduled start is hour 96 of the schedule gets
			// Start at hour 48.
			End = info.NextEventStart;
			Start = End.AddHours(-duration);
			// Restarts LiveOpsEnd at the new End, the moment the next scheduled event begins.
			TimeManager.Instance.CreateTimer(LiveOpsController.TIMER_TO_END, End);

			// A new slot ends the old one: an open old slot gets its end popup, and the saved state
			// is tracked and reset as Init does on expiry.
			string lastSlotID = GameModel.Instance._GameState.LiveOps.SlotID;
			if (lastSlotID != slotID) {
				CloseSlotIfRunning(lastSlotID);
				AnalyticsWrapper.TrackLiveOps(LiveOpsAnalayticsType.Finished, lastSlotID, GetTotalProgress());
				ClearItem(lastSlotID);
				GameModel.Instance._GameState.LiveOps.SlotID = slotID;
				GameModel.Instance._GameState.LiveOps.State = LiveOpsState.None;
				GameModel.Instance._GameState.LiveOps.Progress = 0f;
				GameModel.Instance._GameState.LiveOps.FinishedCount = 0;
			}

			// Every choice, whether or not the slot changed, allows the start popup again.
			m_ShowPopupStart = true;
			NewEventSignal.Dispatch();
		}

		/// <summary>
		/// Only the first call after the state became Seen moves it to Played and logs Started;
		/// every call logs Played with the current total progress.
		/// </summary>
		public void Played() {
			if (GameModel.Instance._GameState.LiveOps.State == LiveOpsState.Seen) {
				GameModel.Instance._GameState.LiveOps.State = LiveOpsState.Played;
				AnalyticsWrapper.TrackLiveOps(LiveOpsAnalayticsType.Started, GameModel.Instance._GameState.LiveOps.SlotID, GetTotalProgress());
			}

			AnalyticsWrapper.TrackLiveOps(LiveOpsAnalayticsType.Played, GameModel.Instance._GameState.LiveOps.SlotID, GetTotalProgress());
		}

		private void Awake() {
			if (Instance != null) {
				Destroy(this.gameObject);
				return;
			}
			Instance = this;

			this.DebugIndex = -1;
		}

		private void Update() {
			// Nothing runs before the lobby has handed over its tiles.
			if (m_LiveOpsItems == null) {
				return;
			}
			UpdateProgress();
			UpdateNotifcations();
			ShowPoupStart();
		}

		/// <summary>
		/// Copies the tile's progress into the save, but only while the level screen is running
		/// this event's own slot.
		/// </summary>
		private void UpdateProgress() {
			var item = GetItem(GameModel.Instance._GameState.LiveOps.SlotID);
			if (item == null) {
				return;
			}

			if (LevelScreenView.Instance == null) {
				return;
			}

			if (LevelScreenView.Instance.CurrentLevelEngine == null) {
				return;
			}

			if (LevelScreenView.Instance._CurrentSlotsDefinition == null) {
				return;
			}

			if (LevelScreenView.Instance._CurrentSlotsDefinition._SlotId != item.SlotID) {
				return;
			}

			// A change under 0.0001 is ignored, and a drop counts as one finished round: 0.95 then
			// 0.10 gives a delta of -0.85, so FinishedCount goes up by one before Progress becomes
			// 0.10.
			float lastProgress = GameModel.Instance._GameState.LiveOps.Progress;
			float currentProgress = item.Progress;
			float deltaProgress = currentProgress - lastProgress;
			if (Mathf.Abs(deltaProgress) < 0.0001f) {
				return;
			}
			if(deltaProgress < 0f) {
				GameModel.Instance._GameState.LiveOps.FinishedCount++;
			}
			GameModel.Instance._GameState.LiveOps.Progress = currentProgress;
		}

		/// <summary>
		/// Cancels and reschedules the four reminders, at most once every two minutes.
		/// </summary>
		private void UpdateNotifcations() {
			DateTime now = TimeManager.Instance.GetCurrentTime();

			if(m_NextNotificationUpdateTime > now) {
				return;
			}

			string currenrID = GameModel.Instance._GameState.LiveOps.SlotID;
			var item = GetItem(currenrID);
			if (item == null) {
				return;
			}

			SlotsDefinition slotDef = SlotsFactory.GetDefinition(currenrID);

			if(slotDef._LevelNeed > ProfileHelper.GetPlayerLevel()) {
				return;
			}

			// Set only after the item and level checks pass, so until then those checks repeat
			// every frame.
			m_NextNotificationUpdateTime = now.AddMinutes(2);

			NotificationWrapper.CancelNotification(NOTIFICATION_24H_ID);
			NotificationWrapper.CancelNotification(NOTIFICATION_14H_ID);
			NotificationWrapper.CancelNotification(NOTIFICATION_2H_ID);
			NotificationWrapper.CancelNotification(NOTIFICATION_START);

			// Each reminder's delay is measured back from End, and a reminder is scheduled only if
			// it is more than 120 s away. With End 30 h ahead, the 24 h, 14 h and 2 h reminders
			// fall in 6 h, 16 h and 28 h; with End 20 h ahead, the 24 h one is skipped.
			TimeSpan timeLeftToEvent = End.AddHours(-24f) - now;
			if(timeLeftToEvent.TotalSeconds > MINUTES_2) {
				NotificationWrapper.Notification(
					(int)timeLeftToEvent.TotalSeconds,
					"Slots Casino",
					string.Format("Only one day left to finish {0}!Come and play now!", item.Name),
					NOTIFICATION_24H_ID,
					NotificationWrapper.Types.Alert);
			}

			TimeSpan timeLeftTo14H = End.AddHours(-14f) - now;
			if (timeLeftTo14H.TotalSeconds > MINUTES_2) {
				NotificationWrapper.Notification(
					(int)timeLeftTo14H.TotalSeconds,
					"Slots Casino",
					string.Format("Last chance to enjoy {0}! Play now!", item.Name),
					NOTIFICATION_14H_ID,
					NotificationWrapper.Types.Alert);
			}

			TimeSpan timeLeftTo2H = End.AddHours(-2f) - now;
			if (timeLeftTo2H.TotalSeconds > MINUTES_2) {
				NotificationWrapper.Notification(
					(int)timeLeftTo2H.TotalSeconds,
					"Slots Casino",
					string.Format("Last chance to enjoy {0}! Play now!", item.Name),
					NOTIFICATION_2H_ID,
					NotificationWrapper.Types.Alert);
			}

			// End is also the next event's start, so this last notification announces the new
			// event.
			TimeSpan timeLeftToStart = End - now;
			if(timeLeftToStart.TotalSeconds > MINUTES_2) {
				NotificationWrapper.Notification(
					(int)timeLeftToStart.TotalSeconds,
					"Slots Casino",
					"New Event is here! Play now!",
					NOTIFICATION_START,
					NotificationWrapper.Types.Default);
			}
		}

		/// <summary>
		/// Returns the first slot with no prerequisite, or whose timer's running state equals
		/// _IsTimerRunning; returns null if none qualifies.
		/// </summary>
		private string GetCurrenetSlotID(LiveOpsEventDefinition def) {
			foreach (LiveOpsSlotDefinition slotDef in def.SlotsDefinition) {
				TimerPrerequesite timerPrerequesite = slotDef.TimerPrerequesite;
				if (timerPrerequesite != null) {
					if (TimeManager.Instance.IsRunning(timerPrerequesite._TimerId) != timerPrerequesite._IsTimerRunning) {
						continue;
					}
					this.TimerPrerequesite = timerPrerequesite;
					// A slot that needs a running timer must be reconsidered when that timer
					// stops, so its expiry also reruns event choice.
					if (timerPrerequesite._IsTimerRunning) {
						TimeManager.Instance.AddSignalExpired(timerPrerequesite._TimerId, TimerExpired);
					}
				}
				return slotDef.ID;
			}
			return null;
		}

		/// <summary>
		/// In debug mode the forced index first advances, which runs ChooseEvent itself, and
		/// ChooseEvent then runs again.
		/// </summary>
		private void TimerExpired(TimerInfoVO info) {
			if (this.DebugIndex >= 0) {
				this.NextDebugEvent();
			}
			ChooseEvent();
		}

		/// <summary>
		/// Clears the tile for slotID; null, empty or unknown IDs do nothing.
		/// </summary>
		private void ClearItem(string slotID) {
			var item = GetItem(slotID);
			if (item == null) {
				return;
			}
			item.Clear();
		}

		/// <summary>
		/// Starts at StartTime and adds each event's duration in turn, wrapping to index 0, until
		/// the next start passes currentTime. With durations 48 and 24 and currentTime 60 h after
		/// StartTime, index 0 reaches 48 and index 1 reaches 72, giving index 1 ending at 72. At or
		/// before StartTime the loop never runs, so Index stays -1.
		/// </summary>
		private LiveOpsEventInfo GetCurrentEventInfo(DateTime currentTime) {
			LiveOpsEventInfo info;
			info = new LiveOpsEventInfo();
			info.Index = -1;
			info.NextEventStart = m_LiveOpsDefinition.StartTime;
			while (info.NextEventStart < currentTime) {
				info.Index++;

				if (info.Index >= m_LiveOpsDefinition.Events.Length) {
					info.Index = 0;
				}
				LiveOpsEventDefinition eventDefinition = m_LiveOpsDefinition.Events[info.Index];

				float duration = this.DebugDuration > 0f ? this.DebugDuration : eventDefinition.Duration;
				info.NextEventStart = info.NextEventStart.Add(TimeSpan.FromHours(duration));
			}

			// The debug index replaces only the index; NextEventStart still comes from the real
			// walk.
			if (this.DebugIndex >= 0) {
				info.Index = this.DebugIndex;
			}

			return info;
		}

		/// <summary>
		/// Checks each frame until the player's level reaches the slot's _LevelNeed, then requests
		/// the popup once.
		/// </summary>
		private void ShowPoupStart() {
			if (!m_ShowPopupStart) {
				return;
			}
			var slotDefinition = SlotsFactory.GetDefinition(GameModel.Instance._GameState.LiveOps.SlotID);
			if (slotDefinition._LevelNeed > ProfileHelper.GetPlayerLevel()) {
				return;
			}
			ShowStartEventPopup(GameModel.Instance._GameState.LiveOps.SlotID);
			m_ShowPopupStart = false;
		}

		/// <summary>
		/// Only records the tile's start popup type in EventStartPopupID; nothing here opens it.
		/// </summary>
		private void ShowStartEventPopup(string slotID) {
			var item = GetItem(slotID);
			if (item == null) {
				return;
			}
			if (item.StartPopupID == null) {
				return;
			}
			EventStartPopupID = item.StartPopupID;
		}

		/// <summary>
		/// Acts only when the slot has an end popup and is the slot the level screen is currently
		/// running.
		/// </summary>
		private void CloseSlotIfRunning(string slotID) {
			var item = GetItem(slotID);
			if (item == null) {
				return;
			}
			if (item.EndPopupID == null) {
				return;
			}

			if (LevelScreenView.Instance == null) {
				return;
			}

			if (LevelScreenView.Instance.CurrentLevelEngine == null) {
				return;
			}

			if (LevelScreenView.Instance._CurrentSlotsDefinition._SlotId != item.SlotID) {
				return;
			}

			StartCoroutine(CloseSlot_Coroutine(item));
		}

		/// <summary>
		/// Stops auto-spin, waits one frame and then until the engine is no longer busy, and only
		/// then shows the end popup.
		/// </summary>
		private IEnumerator CloseSlot_Coroutine(ILiveOpsItem liveOpsItem) {
			var engine = LevelScreenView.Instance.CurrentLevelEngine;
			engine.StopAutoSpin(true);
			yield return null;
			while(engine.IsBusy()) {
				yield return null;
			}
			ScreenHolder.Instance.ShowScreen(liveOpsItem.EndPopupID);
		}

		/// <summary>
		/// Null or empty IDs give null without searching; otherwise returns the first tile with
		/// that SlotID, or null.
		/// </summary>
		private ILiveOpsItem GetItem(string slotID) {
			if (string.IsNullOrEmpty(slotID)) {
				return null;
			}
			return Array.Find<ILiveOpsItem>(m_LiveOpsItems, (item) => { return item.SlotID == slotID; });
		}

		/// <summary>
		/// Whole finished rounds plus the current fraction, e.g. 2 finished rounds and 0.4 progress
		/// give 2.4.
		/// </summary>
		private float GetTotalProgress() {
			return GameModel.Instance._GameState.LiveOps.FinishedCount + GameModel.Instance._GameState.LiveOps.Progress;
		}

	}
}
