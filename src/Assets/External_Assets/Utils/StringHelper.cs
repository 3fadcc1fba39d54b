/*
 * Formats numbers for display and pulls the price digits or the currency symbol out of store price
 * strings. FormatCurrency prints whole numbers with group separators and an optional '$', while
 * the short-string methods scale large values to K/M/B or k/M suffixes using the invariant
 * culture.
 */
using UnityEngine;

using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Assets.External_Assets.Utils
{
    public static class StringHelper
    {
        /// <summary>
        /// Displays int value with no decimals with possibility to add currency prefix
        /// </summary>
        /// <param name="value"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string FormatCurrency(this int value, bool prefix = false)
        {
            // No culture is passed, so the group separator comes from the current culture; under
            // en-US, 1234567 gives "1,234,567", or "$1,234,567" with prefix.
            if(prefix)
                return '$' + string.Format("{0:#,##0}", value);

            return string.Format("{0:#,##0}", value);
        }

        /// <summary>
        /// Displays long value with no decimals with possibility to add currency prefix
        /// </summary>
        /// <param name="value"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string FormatCurrency(this long value, bool prefix = false)
        {
            if (prefix)
                return '$' + string.Format("{0:#,##0}", value);

            return string.Format("{0:#,##0}", value);
        }

        /// <summary>
        /// Displays double value with no decimals with possibility to add currency prefix
        /// </summary>
        /// <param name="value"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string FormatCurrency(this double value, bool prefix = false)
        {
            // The cast truncates toward zero, so 12.99 prints as "12" and -3.7 as "-3".
            return FormatCurrency((long)value, prefix);
        }

        /// <summary>
        /// Matches any character other than a digit, comma or period, and the method below deletes
        /// those, so "€ 1.299,99" becomes "1.299,99".
        /// </summary>
        public static string REGEX_PARSE_NUMBER = "[^\\d\\,.]";

        public static string GetPriceStringFromMarketPriceAndCurrency(string marketPriceAndCurrency) {
            return Regex.Replace(marketPriceAndCurrency, REGEX_PARSE_NUMBER, string.Empty);
        }

        public static string GetCurrencySymbol(string source)
        {
            // Deletes spaces, commas, periods and ASCII digits so only the symbol is left:
            // "1,299.99 €" gives "€".
            return Regex.Replace(source, "[ ,.0123456789]+", string.Empty);
        }

        public static bool IsCurrencyLeading(string source)
        { 
            string result = Regex.Replace(source, "[ ,.]+", string.Empty);
            // Returns true only when the first character left after stripping separators is not
            // numeric; an empty result gives false.
            return result.Length > 0 ? !char.IsNumber(result, 0) : false;
        }

        public static string FormatNumberToShortString(this long value)
        {
            return FormatNumberToShortString((double)value);
        }

        public static string FormatNumberToShortString(double value)
        {
            // Each comma just before the decimal point divides by 1000, so 1500000 gives "1.5M"
            // and 2000000 gives "2M". Negative values fall through to the last branch, so -5000
            // gives "-5,000".
            if (value >= 1000000000)
                return value.ToString("0,,,.#B", CultureInfo.InvariantCulture);
            else if (value >= 1000000)
                return value.ToString("0,,.#M", CultureInfo.InvariantCulture);
            else if (value >= 1000)
                return value.ToString("0,.#K", CultureInfo.InvariantCulture);
            else
                return value.ToString("#,##0", CultureInfo.InvariantCulture);
        }


        public static string FormatNumber(long num)
        {
            // Values below 100M and 100k keep two decimals and larger ones keep one: 1234567 gives
            // "1.23M", 12340 gives "12.34k" and 150000 gives "150k". Values under 10000 are only
            // grouped, so 9999 gives "9,999".
            if (num >= 100000000)
                return (num / 1000000D).ToString("0.#M", CultureInfo.InvariantCulture);
            if (num >= 1000000)
                return (num / 1000000D).ToString("0.##M", CultureInfo.InvariantCulture);
            if (num >= 100000)
                return (num / 1000D).ToString("0.#k", CultureInfo.InvariantCulture);
            if (num >= 10000)
                return (num / 1000D).ToString("0.##k", CultureInfo.InvariantCulture);

            return num.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
