using System.Collections.Generic;
using UnityEngine;

namespace Assets.External_Assets.Utils.pool.gameObject {
	/// <summary>
	/// Keeps returned items, inactive under its own object, by item type, until they are asked for
	/// again.
	/// </summary>
	public class ObjectPoolGO : MonoBehaviour {
		public static ObjectPoolGO Instance;

		private readonly Dictionary<string, Stack<PoolableItemGO>> m_Pool = new Dictionary<string, Stack<PoolableItemGO>>();

		private void Awake() {
			Instance = this;
		}

		public void _push(PoolableItemGO item) {
			Stack<PoolableItemGO> stack;
			if (!m_Pool.TryGetValue(item._itemType, out stack)) {
				stack = new Stack<PoolableItemGO>();
				m_Pool[item._itemType] = stack;
			}

			item.gameObject.SetActive(false);
			item.transform.SetParent(transform, false);
			stack.Push(item);
		}

		/// <summary>
		/// A kept item of the type, or null when there is none.
		/// </summary>
		public PoolableItemGO _pop(string itemType) {
			Stack<PoolableItemGO> stack;
			if (m_Pool.TryGetValue(itemType, out stack)) {
				while (stack.Count > 0) {
					var item = stack.Pop();
					if (item != null) {
						return item;
					}
				}
			}
			return null;
		}
	}
}
