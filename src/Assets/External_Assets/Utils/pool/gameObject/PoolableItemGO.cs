/*
 * Tags a GameObject with its pool type; _destroy hands it back to ObjectPoolGO if one exists,
 * otherwise destroys it.
 */
using UnityEngine;

namespace Assets.External_Assets.Utils.pool.gameObject {
	public class PoolableItemGO : MonoBehaviour {
		public string _itemType { get; private set; }

		public void _init(string itemType) {
			this._itemType = itemType;
		}
		
		public void _destroy() {
			if (ObjectPoolGO.Instance) {
				ObjectPoolGO.Instance._push(this);
			}
			else {
				Object.Destroy(gameObject);
			}
		}
	}
}
