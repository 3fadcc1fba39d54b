/*
 * Treats a list of currency id and value pairs as a price or an amount, and checks or charges it
 * against the player's balances, which are read and written through ProfileHelper. CanBuy and
 * InfoAboutPrice compare each entry with the current balance. Buy subtracts every entry. The free
 * and required checks look only at the list itself. Buy does no balance check of its own, so a
 * caller that needs an affordable price must call CanBuy first.
 */
using System.Collections.Generic;

namespace Assets.Main.src.app.model
{
	public class Currency
	{
		/// <summary>
		/// Holds one affordability result per price entry, as built by InfoAboutPrice.
		/// </summary>
		public struct CanBuyInfo
		{
			public int _CurrencyId;
			public bool _Can;

		}

		public int _CurrencyId;
		public long _Value;

		public Currency(int currencyId, long value)
		{
			_CurrencyId = currencyId;
			_Value = value;
		}

		/// <summary>
		/// Stops at the first entry whose value is above the balance for its id, and an empty list
		/// returns true. Duplicate ids are checked one at a time and not summed, so two entries of
		/// 60 against a balance of 100 both pass.
		/// </summary>
		public static bool CanBuy(List<Currency> price)
		{
			for (int i = 0; i < price.Count; i++)
			{
				Currency currency = price[i];
				if (currency._Value > ProfileHelper.GetCurrencyById(currency._CurrencyId))
				{
					return false;
				}
			}
			return true;
		}
		
		public static void Buy(List<Currency> price)
		{
			for (int i = 0; i < price.Count; i++)
			{
				Currency currency = price[i];
				// The value is negated so that AddCurrencyById subtracts it. A price of 30 lowers
				// that balance by 30.
				ProfileHelper.AddCurrencyById(currency._CurrencyId, -currency._Value);
			}
		}

		/// <summary>
		/// Unlike CanBuy, this does not stop early. It gives one result per entry, in list order,
		/// with _Can true when the value is at most the balance.
		/// </summary>
		public static List<CanBuyInfo> InfoAboutPrice(List<Currency> prices)
		{
			List<CanBuyInfo> list = new List<CanBuyInfo>();
			for (int i = 0; i < prices.Count; i++)
			{
				Currency currency = prices[i];
				list.Add(new CanBuyInfo
				{
					_Can = currency._Value <= ProfileHelper.GetCurrencyById(currency._CurrencyId), 
					_CurrencyId = currency._CurrencyId
				});
			}
			return list;
		}

		public static bool IsCurrencyRequired(int currencyId, List<Currency> prices)
		{
			// Only the first entry with this id counts. A missing id or a value of zero or less
			// means the currency is not required.
			Currency currency = prices.Find((Currency x) => x._CurrencyId == currencyId);
			if (currency == null)
			{
				return false;
			}
			return currency._Value > 0;
		}

		public static bool IsPriceFree(List<Currency> prices)
		{
			// An empty list is free. Otherwise any nonzero value, including a negative one, makes
			// the price not free.
			if (prices.Count == 0)
			{
				return true;
			}
			for (int i = 0; i < prices.Count; i++)
			{
				if (prices[i]._Value != 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
