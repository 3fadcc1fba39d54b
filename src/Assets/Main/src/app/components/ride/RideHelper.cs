/*
 * Two helpers that feed the ride statistics. UpdatePlayerActivity keeps a per-day activity list of
 * at most 30 entries and derives the overall and last-week activity ratios and the day counters
 * RideControler reads. RecountGameSessionBeforeSpin uses named TimeManager timestamps to decide
 * whether the next spin opens a new game session, and saves the user profile on every call.
 */
namespace Assets.Main.src.app.components.ride
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.External_Assets.Utils.time.timeManager;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.model.user;

    public static class RideHelper
    {
        /// <summary>
        /// On the first call, seeds one active day. Later calls append the days reported by
        /// UserGameSesseionInfo only when its _Update flag is set, counting each entry after the
        /// first as an inactive day.
        /// </summary>
        public static void UpdatePlayerActivity(this ActivityStatsVO statsVo, long currentTimeStamp)
        {
            long secondsInADay = 86400;
            List<uint> daysActive = statsVo.DaysActivityHistory;
            double playerActivity = 1;

            if (daysActive.Count == 0)
            {
                daysActive.Add(1);
                statsVo.LastTimeStampInSecond = currentTimeStamp;
                statsVo.RetentionDelay = 0;
                statsVo.DaysSinceFirstSession = 0;
                statsVo.DaysActive = statsVo.DaysActive + 1;
                statsVo.DaysNonActive = 0;
            }
            else
            {
                UserGameSesseionInfo sessionInfo = UserGameSesseionInfo.GetUserSessionInfo(statsVo.LastTimeStampInSecond, currentTimeStamp, secondsInADay);

                if (sessionInfo._Update)
                {
                    daysActive.AddRange(sessionInfo._ActiveDaysHistory);
                    statsVo.LastTimeStampInSecond = currentTimeStamp;
                    statsVo.RetentionDelay = sessionInfo._RetentionDelay;
                    statsVo.RetentionDelayAction = true;
                    statsVo.DaysActive = statsVo.DaysActive + 1;
                    statsVo.DaysNonActive = statsVo.DaysNonActive + sessionInfo._ActiveDaysHistory.Count - 1;
                    // Counts active plus inactive days, less the first day: 5 active and 3
                    // inactive give 7.
                    statsVo.DaysSinceFirstSession = statsVo.DaysActive + statsVo.DaysNonActive - 1;
                }
            }

            // GetRange makes a new list, which reaches statsVo only through the assignment at the
            // end.
            if (daysActive.Count > 30)
            {
                daysActive = daysActive.GetRange(daysActive.Count - 30, 30);
            }

            // For example, 6 active and 4 inactive days give 0.6; a player with a single active
            // day counts as fully active.
            if (statsVo.DaysActive > 1)
            {
                playerActivity = statsVo.DaysActive / (float)(statsVo.DaysActive + statsVo.DaysNonActive);
            }
            else
            {
                playerActivity = 1;
            }

            List<uint> overallDays = new List<uint>();
            // Takes the 8 newest entries and drops the newest, leaving the 7 entries before it.
            // For example, [0,1,1,0,1,1,1,1] gives 5 ones in 7 = 0.714.
            if (daysActive.Count > 7)
            {
                int oldActives = daysActive.Count > 7 ? 8 : 7;
                overallDays = daysActive.GetRange(daysActive.Count - 7 - 1, oldActives);
            }
            else
            {
                overallDays = daysActive.ToList();
            }

            // A single entry is kept, so a list like [1] gives 1.0 instead of dividing by zero.
            if (overallDays.Count > 1)
            {
                overallDays.RemoveAt(overallDays.Count - 1);
            }

            float playerActivityLastWeek = overallDays.Count(x => x == 1) / (float)overallDays.Count;

            statsVo.PlayerActivity = playerActivity;
            statsVo.PlayerActivityLastWeek = playerActivityLastWeek;
            statsVo.DaysActivityHistory = daysActive;
        }

        /// <summary>
        /// timeStampMinId is recreated on every call, so its elapsed time is the gap since the
        /// previous call; timeStampMaxId and timeStampFirstId are recreated only when a session
        /// starts. A new session begins after a gap over 3600, or after a gap over 1800 once more
        /// than 7200 have passed since the session start.
        /// </summary>
        public static void RecountGameSessionBeforeSpin()
        {
            string timeStampMinId = "timeStampMinId";
            string timeStampMaxId = "timeStampMaxId";
            string timeStampFirstId = "timeStampFirstId";
            string timeStampLastSpin = "timeStampLastSpin";
            int timeGameSessionMin = 60 * 60;
            int timeGameSessionSpinMin = 60 * 30;
            int timeGameSessionMax = 60 * 60 * 2;

            // On the very first call, flags a new session and starts the session timestamps.
            if (!TimeManager.Instance.IsTimeStampExist(timeStampMinId))
            {
                UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.NewGameSession = true;
                UserModel.Instance.UserProfileVo.PlayerRideVO.SessionDuration = 0;
                TimeManager.Instance.CreateTimeStamp(timeStampMinId);
                TimeManager.Instance.CreateTimeStamp(timeStampFirstId);
            }

            if (!TimeManager.Instance.IsTimeStampExist(timeStampMaxId))
            {
                TimeManager.Instance.CreateTimeStamp(timeStampMaxId);
            }

            if (!TimeManager.Instance.IsTimeStampExist(timeStampLastSpin))
            {
                TimeManager.Instance.CreateTimeStamp(timeStampLastSpin);
            }

            long timePassedStampMin = TimeManager.Instance.GetTimeStampTime(timeStampMinId, false);
            long timePassedStampMax = TimeManager.Instance.GetTimeStampTime(timeStampMaxId, false);

            if (timePassedStampMin > timeGameSessionMin || (timePassedStampMax > timeGameSessionMax && timePassedStampMin > timeGameSessionSpinMin))
            {
                // Read before timeStampLastSpin is recreated below, so the duration runs from the
                // session's first-spin stamp to the stamp of the previous spin.
                long firstTime = TimeManager.Instance.GetTimeStampTime(timeStampFirstId, true);
                long lastTime = TimeManager.Instance.GetTimeStampTime(timeStampLastSpin, true);
                UserModel.Instance.UserProfileVo.PlayerRideVO.SessionDuration = lastTime - firstTime;

                UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.NewGameSession = true;
                TimeManager.Instance.CreateTimeStamp(timeStampMaxId);
                TimeManager.Instance.CreateTimeStamp(timeStampFirstId);
            }

            TimeManager.Instance.CreateTimeStamp(timeStampMinId);
            TimeManager.Instance.CreateTimeStamp(timeStampLastSpin);
            UserModel.Instance.UserProfileVo.Save();
        }
    }
}
