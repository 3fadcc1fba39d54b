namespace Assets.External_Assets.Utils.pool.gameObject {
	/// <summary>
	/// Gives an active item of the prefab at a Resources path: one from the pool, or a new one.
	/// </summary>
	public static class ObjectFactoryGO {
		public static PoolableItemGO _getNewObject(string itemType) {
			PoolableItemGO item = null;
			if (ObjectPoolGO.Instance) {
				item = ObjectPoolGO.Instance._pop(itemType);
			}

			if (item == null) {
				var gameObject = LoadResourcesCache.Instance.LoadAndInit<UnityEngine.GameObject>(itemType);
				item = gameObject.GetComponent<PoolableItemGO>();
				if (item == null) {
					item = gameObject.AddComponent<PoolableItemGO>();
				}
				item._init(itemType);
			}

			item.gameObject.SetActive(true);
			return item;
		}
	}
}
