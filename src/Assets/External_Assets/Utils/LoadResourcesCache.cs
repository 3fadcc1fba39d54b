using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Loads assets through Resources once per path and type, and keeps them for later calls.
	/// </summary>
	public class LoadResourcesCache {
		private static LoadResourcesCache m_Instance;

		public static LoadResourcesCache Instance {
			get {
				if (m_Instance == null) {
					m_Instance = new LoadResourcesCache();
				}
				return m_Instance;
			}
		}

		private readonly Dictionary<KeyValuePair<string, Type>, Object> m_Cache = new Dictionary<KeyValuePair<string, Type>, Object>();

		/// <summary>
		/// The cached asset; a path that Resources does not hold gives null and is asked again next
		/// time.
		/// </summary>
		public T Load<T>(string path) where T : Object {
			var key = new KeyValuePair<string, Type>(path, typeof(T));
			Object asset;
			if (!m_Cache.TryGetValue(key, out asset) || asset == null) {
				asset = Resources.Load<T>(path);
				if (asset != null) {
					m_Cache[key] = asset;
				}
			}
			return asset as T;
		}

		/// <summary>
		/// A new instance of the cached asset.
		/// </summary>
		public T LoadAndInit<T>(string path) where T : Object {
			return Object.Instantiate(Load<T>(path));
		}
	}
}
