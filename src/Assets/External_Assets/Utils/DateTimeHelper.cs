using System;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Texts for a time span given in seconds; negative spans show as zero.
	/// </summary>
	public static class DateTimeHelper {
		public enum FormatType {
			DIGITAL,
			SIMPLE,
			SORT,
			SUFFIX
		}

		public static string GetFormatByType(float seconds, FormatType type) {
			switch (type) {
				case FormatType.SIMPLE:
					return FormatSimple(seconds);
				case FormatType.SORT:
					return FormatSort(seconds);
				case FormatType.SUFFIX:
					return FormatSuffix(seconds);
				default:
					return FormatDigital(seconds);
			}
		}

		/// <summary>
		/// Hours, minutes and seconds, e.g. 3725 gives "01:02:05"; hours go past 24.
		/// </summary>
		public static string FormatDigital(float seconds) {
			TimeSpan span = ToSpan(seconds);
			return string.Format("{0:00}:{1:00}:{2:00}", (int) span.TotalHours, span.Minutes, span.Seconds);
		}

		/// <summary>
		/// Every unit that is not zero, from the largest, e.g. 3725 gives "1h 2m 5s" and 7200 "2h".
		/// </summary>
		public static string FormatSimple(this float seconds) {
			string[] parts = Parts(ToSpan(seconds));
			string result = string.Empty;
			foreach (var part in parts) {
				if (part != null) {
					result += (result.Length > 0 ? " " : string.Empty) + part;
				}
			}
			return result.Length > 0 ? result : "0s";
		}

		/// <summary>
		/// Only the largest unit, rounded down, e.g. 3725 gives "1h" and 90000 "1d".
		/// </summary>
		public static string FormatSort(float seconds) {
			foreach (var part in Parts(ToSpan(seconds))) {
				if (part != null) {
					return part;
				}
			}
			return "0s";
		}

		/// <summary>
		/// The two largest units from the first that is not zero, e.g. 90061 gives "1d 1h" and 3725
		/// "1h 2m".
		/// </summary>
		private static string FormatSuffix(float seconds) {
			TimeSpan span = ToSpan(seconds);
			int[] values = { span.Days, span.Hours, span.Minutes, span.Seconds };
			string[] units = { "d", "h", "m", "s" };
			int i = 0;
			while (i < values.Length - 1 && values[i] == 0) {
				i++;
			}
			return i < values.Length - 1 ? values[i] + units[i] + " " + values[i + 1] + units[i + 1] : values[i] + units[i];
		}

		private static string[] Parts(TimeSpan span) {
			return new[] {
				span.Days > 0 ? span.Days + "d" : null,
				span.Hours > 0 ? span.Hours + "h" : null,
				span.Minutes > 0 ? span.Minutes + "m" : null,
				span.Seconds > 0 ? span.Seconds + "s" : null
			};
		}

		private static TimeSpan ToSpan(float seconds) {
			return TimeSpan.FromSeconds(Math.Max(0, Math.Floor(seconds)));
		}
	}
}
