using System.Collections.Generic;

namespace Assets.External_Assets.Utils.extensions {
	public static class DictionaryExtensions {
		/// <summary>
		/// Adds every entry of other to dictionary. A key that is already there keeps its value,
		/// unless overwrite is set.
		/// </summary>
		public static void Merge<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> other, bool overwrite = false) {
			foreach (var pair in other) {
				if (overwrite || !dictionary.ContainsKey(pair.Key)) {
					dictionary[pair.Key] = pair.Value;
				}
			}
		}
	}
}
