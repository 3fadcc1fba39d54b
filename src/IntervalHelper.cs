/*
 * Static lookups over ProbabilityItem lists that treat each Probability as a step threshold and
 * find the step a value falls in. The "Base" methods find the largest threshold at or below the
 * value, and the "Next" methods find the smallest threshold above it. The Index and Sum variants
 * return a position or a running total in ascending order. Each method sorts a copy, so the
 * caller's list order is kept. GetNextIntervalPercent combines base and next to give progress
 * within the current step.
 */
using Assets.External_Assets.Utils;
using System.Collections.Generic;
using System.Linq;

public class IntervalHelper
{
	public static T GetBaseValue<T>(double interval, List<ProbabilityItem<T>> list)
	{
		// The Value is found again by matching Probability, so equal thresholds yield the first
		// one in the original order.
		return list.Find(x => x.Probability == GetBaseInterval(interval, list)).Value;
	}

	public static T GetNextValue<T>(double interval, List<ProbabilityItem<T>> list)
	{
		return list.Find(x => x.Probability == GetNextInterval(interval, list)).Value;
	}

	public static double GetBaseInterval<T> (double interval, List<ProbabilityItem<T>> list)
	{
		// Descending order makes the first match the largest threshold that is at or below
		// interval. With thresholds 0, 10, 50: interval 30 gives 10, and -5 falls through to the
		// smallest, 0. The list must not be empty.
		list = list.OrderByDescending (x => x.Probability).ToList ();
		for (int index = 0; index < list.Count; ++index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			if (probabilityInfo.Probability <= interval)
			{
				return probabilityInfo.Probability;
			}
		}

		return list [list.Count - 1].Probability;
	}

	public static int GetNextIndex<T> (double interval, List<ProbabilityItem<T>> list)
	{
		// With thresholds 0, 10, 50: interval 10 gives index 2, and 60 also gives 2, the last
		// index. An empty list gives 0.
		list = list.OrderBy (x => x.Probability).ToList ();
		for (int index = 0; index < list.Count; ++index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			if (probabilityInfo.Probability > interval)
			{
				return index;
			}
		}

		return (list.Count == 0) ? 0 : list.Count - 1;
	}

	/// <summary>
	/// Sums thresholds up to and including the first one above the value: with 0, 10, 50 and value
	/// 5, the result is 10.
	/// </summary>
	public static double GetNextIntervalSum<T>(double currentInterval, List<ProbabilityItem<T>> list)
	{
		list = list.OrderBy(x => x.Probability).ToList();
		double sum = 0;
		for (int index = 0; index < list.Count; ++index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			sum += probabilityInfo.Probability;
			if (probabilityInfo.Probability > currentInterval)
			{
				return sum;
			}
		}

		return sum;
	}

	public static double GetBaseIntervalSum<T>(double currentInterval, List<ProbabilityItem<T>> list)
	{
		list = list.OrderBy(x => x.Probability).ToList();

		double sum = 0;
		for (int index = 0; index < list.Count; ++index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			sum += probabilityInfo.Probability;
			// Uses >=, so a value equal to a threshold stops there: with 0, 10, 50, the value 10
			// gives 10.
			if (probabilityInfo.Probability >= currentInterval)
			{
				return sum;
			}
		}

		return sum;
	}

	public static int GetBaseIndex<T>(double currentInterval, List<ProbabilityItem<T>> list)
	{
		list = list.OrderBy(x => x.Probability).ToList();
		int baseIndex = 0;
		// Scans from the highest threshold downward. If none is at or below the value, baseIndex
		// was last set to 0, so 0 is returned.
		for (int index = list.Count - 1; index >= 0; --index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			baseIndex = index;
			if (probabilityInfo.Probability <= currentInterval)
			{
				return index;
			}
		}

		return baseIndex;
	}

	public static T GetBaseIntervalValue<T> (double interval, List<ProbabilityItem<T>> list)
	{
		list = list.OrderByDescending (x => x.Probability).ToList ();
		for (int index = 0; index < list.Count; ++index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			if (probabilityInfo.Probability <= interval)
			{
				return probabilityInfo.Value;
			}
		}

		return list [list.Count - 1].Value;
	}

	public static int GetNextInterval<T>(int currentInterval, List<ProbabilityItem<T>> list)
	{
		// The double result is truncated toward zero.
		return (int)GetNextInterval((double)currentInterval, list);
	}

	public static double GetNextInterval<T>(double currentInterval, List<ProbabilityItem<T>> list)
	{
		list = list.OrderBy(x => x.Probability).ToList();

		double nextInterval = currentInterval;

		// With thresholds 0, 10, 50: value 10 gives 50. A value of 60 has no threshold above it
		// and returns the largest, 50. An empty list returns currentInterval.
		for (int index = 0; index < list.Count; ++index)
		{
			ProbabilityItem<T> probabilityInfo = list[index];
			nextInterval = probabilityInfo.Probability;
			if (probabilityInfo.Probability > currentInterval)
			{
				return probabilityInfo.Probability;
			}
		}

		return nextInterval;
	}

	/// <summary>
	/// Example with thresholds 0, 10, 50: interval 30 has base 10 and span 40, giving (30 - 10) /
	/// 40 = 0.5. Interval 60 has base and next both equal to 50, so the span is 0 and the method
	/// returns 1.
	/// </summary>
	public static float GetNextIntervalPercent<T>(double interval, List<ProbabilityItem<T>> list)
	{
		if (interval == 0)
			return 0;

		double baseInterval = GetBaseInterval (interval, list);
		double nextInterval = GetNextInterval (interval, list) - baseInterval;

		if (nextInterval == 0)
			return 1;

		interval -= baseInterval;
		return (float)interval / (float)nextInterval;
	}
}
