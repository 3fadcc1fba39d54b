/*
 * Works out a level-dependent total from a list of intervals, where each interval ends at
 * IntervalLimit and adds StepIncrease for every Step levels inside it.
 * GetIntervalValueByPlayerLevel is the public entry point. It finds the first interval whose limit
 * covers the level, adds the full increase of all earlier intervals from
 * GetStepIncreaseLimitByIntervalIndex, and then adds the increase reached so far inside the
 * current interval. The search stops at the first limit that is not below the level, so the list
 * is expected in ascending IntervalLimit order.
 */
using Assets.Main.src.app.components;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Assets.Main.src.app.model.server.intervals
{
	public class LevelProgressIntervalVo
	{
		public int IntervalLimit;
		public long Step;
		public long StepIncrease;

		public LevelProgressIntervalVo()
		{
		}

		public LevelProgressIntervalVo(int intervalLimit, long step, long stepIncrease)
		{
			IntervalLimit = intervalLimit;
			Step = step;
			StepIncrease = stepIncrease;
		}

		/// <summary>
		/// Counts the whole Steps in interval i: its width from the previous limit, divided by Step
		/// and floored. Interval 0 is measured from 0 and falls back to 1 when its limit or Step is
		/// not positive, and an index past the list returns -1. For example, limits 10 and 30 with
		/// Step 5 give (30−10)/5 = 4 at index 1.
		/// </summary>
		private static int GetSegmentsCountByIntervalIndexFromIntervalList(int i, List<LevelProgressIntervalVo> intervalList)
		{
			if (intervalList.Count > i)
			{
				if (i >= 1)
				{
					return (int)Mathf.Floor((intervalList[i].IntervalLimit - intervalList[i - 1].IntervalLimit) / (float)intervalList[i].Step);
				}
				if (intervalList[i].IntervalLimit > 0 && intervalList[i].Step > 0)
				{
					return (int)Mathf.Floor(intervalList[i].IntervalLimit / (float)intervalList[i].Step);
				}
				return 1;
			}
			return -1;
		}

		/// <summary>
		/// Gives the running total of StepIncrease up to the end of interval i, summed recursively
		/// down to index 0. For example, with intervals (limit 10, step 2, increase 1) and (limit
		/// 30, step 5, increase 3), index 0 gives 5×1 = 5 and index 1 gives 5 + 4×3 = 17.
		/// </summary>
		private static long GetStepIncreaseLimitByIntervalIndex(int i, List<LevelProgressIntervalVo> intervalList)
		{
			if (intervalList.Count > i)
			{
				if (i >= 1)
				{
					return GetStepIncreaseLimitByIntervalIndex(i - 1, intervalList) + GetSegmentsCountByIntervalIndexFromIntervalList(i, intervalList) * intervalList[i].StepIncrease;
				}
				return GetSegmentsCountByIntervalIndexFromIntervalList(i, intervalList) * intervalList[i].StepIncrease;
			}
			return -1;
		}

		/// <summary>
		/// Returns -1 when the level is above every limit or the list is empty.
		/// </summary>
		private static int GetIntervalIndexByPlayerLevel(int playerLevel, List<LevelProgressIntervalVo> intervalList)
		{
			int result = -1;
			
			for (int i = 0; i < intervalList.Count; i++)
			{
				if (playerLevel <= intervalList[i].IntervalLimit)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		public static long GetIntervalValueByPlayerLevel(int playerLevel, List<LevelProgressIntervalVo> intervalList)
		{
			long result = 0L;
			int intervalIndex = GetIntervalIndexByPlayerLevel(playerLevel, intervalList);
			if (intervalIndex < 0)
			{		
				if (intervalList.Count > 0)
				{
					// pouzijem vsechny levely za poslednim indexem
					playerLevel = intervalList[intervalList.Count - 1].IntervalLimit;
					// Searching again with the last limit finds the last interval, or an earlier
					// one with the same limit, so any level past the end gets the value at the
					// final limit.
					intervalIndex = GetIntervalIndexByPlayerLevel(playerLevel, intervalList);
				}
				else
				{
					// With no intervals, the error is reported and the method returns 0.
					AnalyticsWrapper.TrackException("LevelProgressIntervalVo/" + MethodBase.GetCurrentMethod().Name + "/ error: nemam definiciu intervalu" + playerLevel);
					
					return 0;
				}
			}
			
			
			if (intervalList.Count > intervalIndex)
			{
				if (intervalIndex >= 1)
				{
					// Adds the total of the earlier intervals to the steps completed in this one,
					// and the long division floors. With the intervals above and level 22, this
					// gives 5 + (22−10)/5 × 3 = 5 + 2×3 = 11.
					return result = GetStepIncreaseLimitByIntervalIndex(intervalIndex - 1, intervalList) + (playerLevel - intervalList[intervalIndex - 1].IntervalLimit) / intervalList[intervalIndex].Step * intervalList[intervalIndex].StepIncrease;
				}

				if (intervalIndex == 0)
				{
					return (1 / intervalList[intervalIndex].Step) * intervalList[intervalIndex].StepIncrease;
				}

				AnalyticsWrapper.TrackException("LevelProgressIntervalVo/" + MethodBase.GetCurrentMethod().Name + "/ error: GetIntervalIndexByPlayerLevel(playerLevel); je zaporne" + playerLevel);
			}

			return result;
		}
	}
}
