/*
 * Turns the gap between two timestamps into a count of whole elapsed intervals. A nonzero count
 * sets _Update, adds one history entry per interval with 1 only in the last entry, and sets
 * _RetentionDelay to the count minus one. For example, a gap of 3.5 intervals gives a count of 3,
 * a history of [0,0,1] and a delay of 2.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Main.src.app.model.user;

public class UserGameSesseionInfo
{
	public bool _Update;
	public long _RetentionDelay;
	public List<uint> _ActiveDaysHistory = new List<uint>();

	public static UserGameSesseionInfo GetUserSessionInfo(long lastTimeStamp, long currentTimeStamp, long interval) {
		UserGameSesseionInfo userGameSesseionInfo = new UserGameSesseionInfo ();
		long lastLoginDaysCount = (currentTimeStamp - lastTimeStamp) / interval;
		if (lastLoginDaysCount != 0)
		{
			userGameSesseionInfo._Update = true;
			for (int i = 0; i < lastLoginDaysCount; i++) {
				if (i == lastLoginDaysCount - 1) {
					userGameSesseionInfo._ActiveDaysHistory.Add (1);
				} else {
					userGameSesseionInfo._ActiveDaysHistory.Add (0);
				}
			}
			userGameSesseionInfo._RetentionDelay = lastLoginDaysCount - 1;
		}
		return userGameSesseionInfo;
	}
}
