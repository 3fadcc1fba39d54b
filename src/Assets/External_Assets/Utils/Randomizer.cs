using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.extensions;
using UnityEngine;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Random with different control and extensions
	/// </summary>
	public static class Randomizer {
		/// <summary>
		/// Last firing time per id, shared by every caller in the process. Entries stay until
		/// SanceInTimeRemove.
		/// </summary>
		private static Dictionary<string, TimeObject> m_Dictonary = new Dictionary<string, TimeObject>();

		/// <summary>
		/// Once maxTime has passed since the id last fired, this returns true with chance sance.
		/// Once 2*maxTime has passed, it returns true regardless. onlyView tests without restarting
		/// the timer, but it still creates the entry on first use.
		/// </summary>
		public static bool SanceInTime(string id, float maxTime, float sance = 1, bool onlyView = false) {
			float time = Time.time;

			TimeObject timeObject;
			if (!m_Dictonary.ContainsKey(id)) {
				timeObject = new TimeObject();
				// Backdated so the first call is already one window old: it gets the chance roll
				// but is not guaranteed unless maxTime <= 0.01.
				timeObject._time = time - maxTime - 0.01f;
				m_Dictonary[id] = timeObject;
			}

			timeObject = m_Dictonary[id];
			// The second window caps the wait, so even a low sance fires within 2*maxTime.
			if (time >= timeObject._time + maxTime + maxTime) {
				if (!onlyView) timeObject._time = time;
				return true;
			}

			if (time >= timeObject._time + maxTime) {
				// UnityEngine.Random.value can return exactly 1, so "sance > value" alone could
				// fail for sance 1; the Approximately check makes 1 always pass.
				if (Mathf.Approximately(sance, 1) || sance > UnityEngine.Random.value) {
					if (!onlyView) timeObject._time = time;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Marks the id as just fired, so the next chance opens maxTime from now. Creates the entry
		/// if absent.
		/// </summary>
		public static void SanceInTimeSetExpired(string id) {
			TimeObject timeObject;
			float time = Time.time;

			if (!m_Dictonary.ContainsKey(id)) {
				timeObject = new TimeObject();
				m_Dictonary[id] = timeObject;
			}

			timeObject = m_Dictonary[id];
			timeObject._time = time;
		}

		public static bool IsExistSanceInTime(string id) {
			return m_Dictonary.ContainsKey(id);
		}

		public static void SanceInTimeRemove(string id) {
			if (m_Dictonary.ContainsKey(id)) {
				m_Dictonary.Remove(id);
			}
		}

		/// <summary>
		/// Created lazily on first GetRandomValue call.
		/// </summary>
		private static System.Random random;

		public static float GetRandomValue() {
			if (random.IsNullOrDestroyed()) {
				random = new System.Random();
			}

			return (float)random.NextDouble();
		}

		/// <summary>
		/// Probabilities must sum to 1 after rounding to two decimals, or this throws; an empty
		/// call also throws. Example: 0.333 * 3 = 0.999, which rounds to 1 and passes.
		/// </summary>
		public static ProbabilityItem<T> RandomWithProbability<T>(
			params ProbabilityItem<T>[] items
		) {
			var sum = Math.Round(items.Sum((x) => x.Probability), 2);
			if (sum != 1) {
				throw new ArgumentException("Sum of Probabilities isn`t 1 != " + sum);
			}

			var random = GetRandomValue();
			double sumRest = 0.0;
			foreach (var item in items) {
				// Walks cumulative ranges. With 0.2, 0.5, 0.3 and a roll of 0.6: 0.6 > 0.2, then
				// 0.6 - 0.2 = 0.4 <= 0.5, so the second item wins.
				if (random - sumRest <= item.Probability) {
					return item;
				}

				sumRest += item.Probability;
			}

			// Reached only when the rounding tolerance leaves the roll above the true sum (sum
			// 0.996, roll 0.998); then an item is picked uniformly.
			return items.OrderBy((x) => GetRandomValue()).First();
		}

		/// <summary>
		/// Shuffle array
		/// </summary>
		/// <param name="array">
		/// Incomming first array
		/// </param>
		public static void ShuffleArray<T>(T[] array) {
			int lenght = array.Length;

			int i, j;
			for (i = 0; i < lenght; ++i) {
				// Swaps slot i with a random slot from i onward.
				j = i + (int) (UnityEngine.Random.value * (lenght - i));
				T t = array[j];
				array[j] = array[i];
				array[i] = t;
			}
		}

		/// <summary>
		/// Shuffle array safe
		/// </summary>
		/// <param name="array">
		/// Incomming first array
		/// </param>
		/// <returns>
		/// Random generated array
		/// </returns>
		public static T[] ShuffleArraySafe<T>(T[] array) {
			// Works on a copy, so the passed array keeps its order.
			T[] result = new T[array.Length];
			Array.Copy(array, result, array.Length);

			int lenght = result.Length;

			int i, j;
			for (i = 0; i < lenght; ++i) {
				j = i + (int) (UnityEngine.Random.value * (lenght - i));
				T t = result[j];
				result[j] = result[i];
				result[i] = t;
			}

			return result;
		}

		/// <summary>
		/// Shuffle list
		/// </summary>
		/// <param name="list">
		/// Incomming first list
		/// </param>
		public static void ShuffleList<T>(this List<T> list) {
			ShuffleList(list, 0, list.Count);
		}

		/// <summary>
		/// Shuffles Specific List
		/// </summary>
		public static void ShuffleList<T>(this List<T> list, int startIndex, int count) {
			// The loop runs from startIndex up to count, so count is the exclusive end position in
			// the list, not a length.
			if (count > list.Count) {
				count = list.Count;
			}

			for (int i = startIndex; i < count; ++i) {
				int j = i + (int) (UnityEngine.Random.value * (count - i));
				T t = list[j];
				list[j] = list[i];
				list[i] = t;
			}
		}

		/// <summary>
		/// Insert list randomly
		/// </summary>
		/// <param name="list">
		/// Incomming first list
		/// </param>
		/// <param name="element">
		/// Element for insert to list
		/// </param>
		/// <param name="startIndex">
		/// Element of list, that starting random
		/// </param>
		public static void RandomInsertList<T>(List<T> list, T element, int startIndex = 0) {
			// The integer Range excludes its max. The offset index is clamped to Count so the
			// element can land at the end.
			var index = UnityEngine.Random.Range(0, list.Count);
			index += startIndex;
			if (index >= list.Count) {
				index = list.Count;
			}

			list.Insert(index, element);
		}

		private static System.Random m_Random = new System.Random();

		/// <summary>
		/// Random choose from objects array with element and return it
		/// </summary>
		/// <param name="args">
		/// Incomming array of elements
		/// </param>
		/// <returns>
		/// Random selected object
		/// </returns>
		public static T RandomObject<T>(params T[] args) {
			// Index is in [0, Length - 1]; an empty array throws here.
			var result = UnityEngine.Random.Range(0, args.Length);
			return args[result];
		}

		/// <summary>
		/// Random choose element from array
		/// </summary>
		/// <param name="array">
		/// Incomming array
		/// </param>
		/// <returns>
		/// Random element
		/// </returns>
		public static T RandomFromArray<T>(T[] array) {
			var result = UnityEngine.Random.Range(0, array.Length);
			return array[result];
		}

		/// <summary>
		/// Random choose element from list
		/// </summary>
		/// <param name="list">
		/// Incomming list
		/// </param>
		/// <returns>
		/// Random element
		/// </returns>
		public static T RandomFromList<T>(List<T> list) {
			var result = UnityEngine.Random.Range(0, list.Count);
			return list[result];
		}

		/// <summary>
		/// Random choose element from list
		/// </summary>
		/// <param name="list">
		/// Incomming list
		/// </param>
		/// <returns>
		/// Random element
		/// </returns>
		public static T PickRandom<T>(List<T> list) {
			var result = UnityEngine.Random.Range(0, list.Count);
			var obj = list[result];
			// List.Remove drops the first equal element, which with duplicates may not be the one
			// at the picked index.
			list.Remove(obj);
			return obj;
		}

		/// <summary>
		/// Get two dimensional point on border of circle to another circle
		/// </summary>
		/// <param name="CircleRadius">
		/// First circle radius
		/// </param>
		/// <param name="MaxDistance">
		/// Distance to second circle
		/// </param>
		/// <returns>
		/// Two dimensional point
		/// </returns>
		public static Vector2 OutsideCirclePos(float CircleRadius, float MaxDistance) {
			// Random direction with length in [CircleRadius, MaxDistance].
			return UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(CircleRadius, MaxDistance);
		}

		/// <summary>
		/// Result is in [min, max - 1]. For example, min 10, max 15 gives 10..14. Abs is applied
		/// because the random 64-bit value may be negative.
		/// </summary>
		public static long LongRandom(long min, long max) {
			if (min == max) return min;
			byte[] buf = new byte[8];
			m_Random.NextBytes(buf);
			long longRand = BitConverter.ToInt64(buf, 0);

			return (Math.Abs(longRand % (max - min)) + min);
		}

		public static double DoubleRandom(double minimum, double maximum) {
			// NextDouble is in [0, 1), so the result is in [minimum, maximum).
			var randomNumber = m_Random.NextDouble() * (maximum - minimum) + minimum;
			return randomNumber;
		}

		/// <summary>
		/// Random elemnts from list without repeat
		/// </summary>
		/// <param name="array">
		/// Incomming list
		/// </param>
		/// <param name="number">
		/// Number of element
		/// </param>
		/// <returns>
		/// List of random chosen element
		/// </returns>
		public static List<T> RandomFromList<T>(List<T> array, int number) {
			// Returns up to number distinct elements. When number exceeds the count, it returns
			// once every index is used.
			List<T> tempArray = new List<T>();
			List<int> numberKeeper = new List<int>();
			if (array.Count <= 0) {
				return tempArray;
			}

			for (int i = 0; i < number; i++) {
				int temp = UnityEngine.Random.Range(0, array.Count);
				while (numberKeeper.Contains(temp)) {
					temp = UnityEngine.Random.Range(0, array.Count);
					if (numberKeeper.Count >= array.Count) {
						return tempArray;
					}
				}

				tempArray.Add(array[temp]);
				numberKeeper.Add(temp);
			}

			return tempArray;
		}

		/// <summary>
		/// Random 3 Split of amount,
		/// if amount less then 3 then return 3
		/// if amount more then 18 then return 18
		/// </summary>
		/// <param name="amount">
		/// Incomming first amount
		/// </param>
		/// <returns>
		/// List of random 3 splited amount
		/// </returns>
		public static List<int> Random3Split(int amount) {
			// Each part is a die roll of 1..6, so three parts can only sum to 3..18.
			if (amount < 3) {
				amount = 3;
			}

			if (amount > 18) {
				amount = 18;
			}

			// Tries 300 random triples, then falls back to an even split.
			var tries = 300;
			List<int> result = new List<int>() { 0, 0, 0 };
			while (tries > 0) {
				result[0] = UnityEngine.Random.Range(1, 7);
				result[1] = UnityEngine.Random.Range(1, 7);
				result[2] = UnityEngine.Random.Range(1, 7);

				if (result[0] + result[1] + result[2] == amount) {
					break;
				}

				tries--;
			}

			if (tries == 0) {
				result = SplitMax(amount);
			}

			return result;
		}

		/// <summary>
		/// Spreads the remainder over the first parts. For example, 17 over 3 gives 6, 6, 5.
		/// </summary>
		public static List<int> SplitMax(int amount, int count = 3) {
			var avgSplit = Mathf.FloorToInt(amount / count);
			List<int> result = new List<int>();
			var rest = amount % count;
			for (int i = 0; i < count; i++) {
				if (rest > 0) {
					result.Add(avgSplit + 1);
					rest--;
				}
				else {
					result.Add(avgSplit);
				}
			}

			return result;
		}

		/// <summary>
		/// Swap list elements with each other
		/// </summary>
		/// <param name="list">
		/// Incomming list
		/// </param>
		/// <param name="first">
		/// First index of element
		/// </param>
		/// <param name="second">
		/// Second index of element
		/// </param>
		/// <returns>
		/// Inputed list but with swapped elements
		/// </returns>
		public static List<T> Swap<T>(this List<T> list, int first, int second) {
			// Out-of-range indexes return the list unchanged instead of throwing.
			if (first < 0 || second < 0) {
				return list;
			}

			if (first > list.Count - 1 || second > list.Count - 1) {
				return list;
			}

			var temp = list[first];
			list[first] = list[second];
			list[second] = temp;
			return list;
		}
	}

	internal class TimeObject {
		public float _time;
	}

	public class ProbabilityItem<T> {
		public ProbabilityItem(double propability, T value) {
			Probability = propability;
			Value = value;
		}
		public ProbabilityItem() {
			
		}
		public T Value { get; set; }
		public double Probability { get; set; }
	}
}
