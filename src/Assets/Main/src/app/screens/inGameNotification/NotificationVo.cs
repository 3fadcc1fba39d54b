/*
 * Serializable notification data. TargetGo holds the shown object and is excluded from saving,
 * StayTime is in seconds with -1 meaning infinite, and the jackpot subtype adds its display
 * values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.inGameNotification {

	[Serializable]
	public abstract class NotificationVo
	{
		[NonSerialized]
		public GameObject TargetGo;
		public bool IsActive;
		public bool SaveToProfile;

		public float StayTime = -1;
		public int MaxActive = 1;
		public List<string> AllowedLevelIds = new List<string>();
		public List<Type> AllowedScreens = new List<Type>();


		[Serializable]
		public class JackpotNotificationVo : NotificationVo
		{
			public string JackpotID;
			public double WinBase;
			public bool IsExpired;
		}
	}

}
