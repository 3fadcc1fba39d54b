/*
 * Keeps a saved list of in-game notifications and shows them one at a time on a one-second timer.
 * The first instance to wake becomes the shared instance, reloads saved entries and registers
 * UpdateNotifications with CallBackManager. QueueNotification appends a pending entry and saves.
 * On each tick, DequeueNotification may mark one pending entry active, UpdateNotifications builds
 * its on-screen object, and TickNotifications counts down stay times and removes entries that are
 * finished. Only entries whose screen filter passes on the current screen take part in activation
 * and countdown.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.storage;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.startScreen;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.screens.inGameNotification
{
	public class NotificationManager : MonoBehaviour, IInspectable
	{
		private const string NOTIFICATION_SAVE_ID = "NotificationsId";
 
		/// <summary>
		/// This is the time between ticks and also the amount taken off each active StayTime per
		/// tick, so StayTime counts in seconds.
		/// </summary>
		private const float NOTIFICATION_UPDATE_INTERVAL = 1f;
		private static NotificationManager instance;
		[SerializeField] private JackpotNotification JackpotNotificationTemplate;

		private List<NotificationVo> notificationList = new List<NotificationVo>();

		public Signal<NotificationVo> ON_NOTIFICATION_QUEUED = new Signal<NotificationVo>();
		public Signal<NotificationVo> ON_NOTIFICATION_OPENED = new Signal<NotificationVo>();
		public Signal<NotificationVo> ON_NOTIFICATION_CLOSED = new Signal<NotificationVo>();

		public static NotificationManager Instance()
		{
			return instance;
		}

		private void Awake()
		{
			Init();
		}

		private void Init()
		{
			if (instance == null)
			{
				instance = this;
				Load();
				CallBackManager.Instance.AddUpdate(UpdateNotifications, NOTIFICATION_UPDATE_INTERVAL);
			}
		}

		[ShowAsButton]
		public void TestJackpot()
		{
			var notification = new NotificationVo.JackpotNotificationVo()
				               {     
					               JackpotID = Randomizer.RandomFromList(new List<string>() {"JackpotMinor", "JackpotMajor", "JackpotGrand"}),
					               WinBase = UnityEngine.Random.Range(1000000, 10000000),
					               IsExpired = UnityEngine.Random.Range(0f, 1f) < 0.5
				               };
			notification.MaxActive = UnityEngine.Random.Range(1, 4);
			notification.StayTime = (int)Mathf.Floor(UnityEngine.Random.Range(6, 12));

			
			var allowedLevelIds = new List<string>{"Levels/Devil"};
			var allowedScreens = new List<Type>()
			{
				typeof(LevelScreenView),
				typeof(CityBuilderScreenView)
			};

			QueueNotification(notification, allowedLevelIds, allowedScreens, -1, 1, true);
		}

		/// <summary>
		/// Create and save new notification.
		/// </summary>
		/// <param name="notification">object to the specific type of the notification that inherits Notification</param>
		/// <param name="stayTime">number of seconds, -1 means infinite.</param>
		public void QueueNotification(NotificationVo notification, List<string> allowedLevelIds, List<Type> allowedScreens, float stayTime = -1, int maxActive = 1, bool saveToProfile = false)
		{
			// Resets display state so the entry always starts as pending with no UI object, even
			// if the object was reused.
			notification.IsActive = false;
			notification.TargetGo = null;
			notification.MaxActive = maxActive;
			notification.StayTime = stayTime;
			notification.SaveToProfile = saveToProfile;
			notification.AllowedLevelIds = allowedLevelIds;
			notification.AllowedScreens = allowedScreens;
			GetAllNotifications().Add(notification);
			ON_NOTIFICATION_QUEUED.Dispatch(notification);
			Save();
		}

		/// <summary>
		/// Invokes the next pending notification to be shown.
		/// </summary>
		private void UpdateNotifications()
		{
			if(notificationList.Count == 0)
			{
				return;
			}

			// At most one entry is activated per tick, so several pending entries appear at least
			// a second apart.
			NotificationVo notificationVo = DequeueNotification();
			if(notificationVo != null)
			{
				var type = notificationVo.GetType();
				// Only the jackpot type gets a UI object here; other types are marked active and
				// announced with TargetGo left null.
				if (type == typeof (NotificationVo.JackpotNotificationVo))
				{
					notificationVo.TargetGo = JackpotNotificationTemplate.ShowNotification(notificationVo as NotificationVo.JackpotNotificationVo);
				}

				ON_NOTIFICATION_OPENED.Dispatch(notificationVo);
			}

			TickNotifications();
		}

		/// <summary>
		/// Removes all notifications and their saved state.
		/// </summary>
		public void Clear()
		{
			GetAllNotifications().Clear();
			LocalStorage.Clear(NOTIFICATION_SAVE_ID);
		}

		/// <summary>
		/// Saves the notifications that are flagged to be kept in the profile.
		/// </summary>
		private void Save()
		{
			LocalStorage.Save(GetAllNotifications().Where(n => n.SaveToProfile == true).ToList(), NOTIFICATION_SAVE_ID);
		}

		/// <summary>
		/// Loads the saved notifications.
		/// </summary>
		private void Load()
		{
			notificationList = LocalStorage.Load<List<NotificationVo>>(NOTIFICATION_SAVE_ID);
			if (notificationList == null)
			{
				notificationList = new List<NotificationVo>(16);
			}

			// Entries saved while active had no UI object saved with them, so they are reset to
			// pending and shown again through the queue.
			foreach (var notificationVo in GetAllNotifications())
			{
				if (notificationVo.IsActive)
				{
					notificationVo.IsActive = false;
				}
			}
		}

		/// <summary>
		/// Initiate notification time out and auto close notifications.
		/// </summary>
		private void TickNotifications()
		{
			// Removals are gathered first because GetNotifications enumerates notificationList
			// lazily, and removing entries inside that loop would invalidate the enumerator.
			var notiFiOnTheWayOut = new List<NotificationVo>();
			foreach (var notification in GetNotifications(true))
			{
				// An entry with StayTime 3 drops to 2, 1 and 0 over three ticks and is removed on
				// the fourth; one queued with 0 is removed on the tick it is shown.
				if(notification.StayTime == 0)
				{
					notiFiOnTheWayOut.Add(notification);
				}
				else
				if(notification.TargetGo.IsNullOrDestroyed())
				{
					notiFiOnTheWayOut.Add(notification);
				}

				if(notification.StayTime > -1)
				{
					// The clamp at 0 makes a fractional time such as 2.5 go 1.5, 0.5, 0 instead of
					// turning negative.
					notification.StayTime = Mathf.Max(0f, notification.StayTime - NOTIFICATION_UPDATE_INTERVAL);
				}
			}

			foreach (var notification in notiFiOnTheWayOut)
			{
				// Listeners hear the close before the object is destroyed and before the entry
				// leaves the list.
				ON_NOTIFICATION_CLOSED.Dispatch(notification);
				if (!notification.TargetGo.IsNullOrDestroyed())
				{
					Destroy(notification.TargetGo);
				}
				GetAllNotifications().Remove(notification);
				Save();
			}
		}

		private NotificationVo DequeueNotification()
		{
			// Both sequences are lazy and re-run IsScreenAllowed on every Any, First and Count
			// call, so entries filtered out on the current screen are invisible here and their
			// countdown pauses.
			var activeNotifications = GetNotifications(true);
			var inactiveNotifications = GetNotifications(false);

			if (activeNotifications.Any())
			{
				var firstActive = activeNotifications.First();
				if (firstActive == null)
				{
					return null;
				}

				// While entries are active, another is activated only if a pending entry of the
				// first active entry's type exists and the visible active count is below that
				// entry's MaxActive. For example, MaxActive 2 with one active allows a second;
				// with two active it allows none.
				var pendingCountOfSameType = inactiveNotifications.Count(n => n.GetType() == firstActive.GetType());
				if (pendingCountOfSameType > 0)
				{
					if (firstActive.MaxActive > activeNotifications.Count())
					{
						var pendingNotification = inactiveNotifications.First();
						pendingNotification.IsActive = true;
						return pendingNotification;
                    }
				}
			}

			// immediately starts if no active is available
			else if (inactiveNotifications.Any())
			{
				var firstInactive = inactiveNotifications.First();
				if (firstInactive == null)
				{
					return null;
				}
				firstInactive.IsActive = true;
				return firstInactive;
			}
			return null;
		}

		private bool IsScreenAllowed(NotificationVo notification)
		{
			LevelScreenView levelScreen = LevelScreenView.Instance;
			ScreenHolder screenHolder = ScreenHolder.Instance;
			// With either screen singleton missing or any popup open, no entry passes, so nothing
			// opens, counts down or closes until that clears.
			if(levelScreen == null || screenHolder == null)
			{
				return false;
			}

			// Not allowed while popups are open
			if(screenHolder._openedPopups.Count != 0)
			{
				return false;
			}

			// Without a current slots definition, or while the level screen itself is showing, the
			// entry passes only if the current screen is one of its AllowedScreens types.
			if(levelScreen._CurrentSlotsDefinition == null || screenHolder._currentScreenItem.IsScreen<LevelScreenView>())
			{
				return notification.AllowedScreens.Exists(screenHolder._currentScreenItem.IsScreen);
			}

			bool levelIsAllowed = notification.AllowedScreens.Contains(typeof(LevelScreenView));
			bool allowedOnThisLevel = notification.AllowedLevelIds.Contains(levelScreen._CurrentSlotsDefinition._LevelPrefabId);

			if(levelIsAllowed && allowedOnThisLevel)
			{
				return false;
			}

			return levelIsAllowed || allowedOnThisLevel;
		}

		private IEnumerable<NotificationVo> GetNotifications(bool isActive)
		{
			return notificationList.Where(n => n.IsActive == isActive && IsScreenAllowed(n));
		}

		private List<NotificationVo> GetAllNotifications()
		{
			return notificationList;
		}
	}
}
