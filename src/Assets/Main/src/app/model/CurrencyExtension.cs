/*
 * Adds extension methods to List<Currency> that merge two lists by currency id, scale the values,
 * pass CanBuy and Buy on to Currency, and read the value for one id. The merge and scale methods
 * build new Currency objects, so the input lists and their entries stay unchanged.
 */
using System.Collections.Generic;

namespace Assets.Main.src.app.model
{
	public static class CurrencyExtension
	{
		public static List<Currency> CurrencyAdd(this List<Currency> list, List<Currency> currencyToAdd)
		{
			// Keyed by currency id, so repeated ids from either list are summed into one entry.
			// For example, [{1,5},{2,3}] plus [{1,10}] gives {1,15} and {2,3}.
			Dictionary<int, Currency> dictionary = new Dictionary<int, Currency>();
			for (int i = 0; i < list.Count; i++)
			{
				Currency currency = list[i];
				if (!dictionary.ContainsKey(currency._CurrencyId))
				{
					// A copy is stored so that the += below never changes an entry in the caller's
					// list.
					dictionary[currency._CurrencyId] = new Currency(currency._CurrencyId, currency._Value);
				}
				else
				{
					dictionary[currency._CurrencyId]._Value += currency._Value;
				}
			}

			for (int i = 0; i < currencyToAdd.Count; i++)
			{
				Currency currency = currencyToAdd[i];
				if (!dictionary.ContainsKey(currency._CurrencyId))
				{
					dictionary[currency._CurrencyId] = new Currency(currency._CurrencyId, currency._Value);
				}
				else
				{
					dictionary[currency._CurrencyId]._Value += currency._Value;
				}
			}
			
			// The output follows Dictionary enumeration order, which is not specified, so it may
			// not match the input order.
			List<Currency> result = new List<Currency>();
			foreach (var entry in dictionary)
			{
				result.Add(new Currency(entry.Value._CurrencyId, entry.Value._Value));
			}
			return result;
		}

		public static List<Currency> CurrencyMultiply(this List<Currency> list, double multiply)
		{
			List<Currency> currencyPrizes = new List<Currency>();
			for (int i = 0; i < list.Count; i++)
			{
				// The cast to long truncates toward zero: 15 × 0.5 = 7.5 becomes 7, and −7.5
				// becomes −7.
				currencyPrizes.Add(new Currency(list[i]._CurrencyId, (long)(list[i]._Value * multiply)));
			}
			return currencyPrizes;
		}

		/// <summary>
		/// The price as an extension: see Currency.CanBuy.
		/// </summary>
		public static bool CanBuy(this List<Currency> price)
		{
			return Currency.CanBuy(price);
		}

		/// <summary>
		/// The price as an extension: see Currency.Buy.
		/// </summary>
		public static void Buy(this List<Currency> price)
		{
			Currency.Buy(price);
		}

		public static long CurrencyGetValue(this List<Currency> currencies, int currencyId)
		{
			// Returns the first matching entry's value, or 0 when the id is absent, so a missing
			// currency reads the same as a zero amount.
			Currency currency = currencies.Find((Currency x) => x._CurrencyId == currencyId);
			if (currency != null)
			{
				return currency._Value;
			}
			return 0;
		}
	}
}
