/*
 * Holds one catalog entry: the app-side id, the Unity IAP product type, a base price and the
 * per-store ids, all set by the constructor. StoreProduct starts null, and nothing here assigns
 * it.
 */
using UnityEngine.Purchasing;

namespace Assets.Main.src.app.payments {

	[System.Serializable]
	public class PurchaseProductVo {

		public string ProductId;
		public ProductType ProductType;
		public double BasePriceDynamic;
		public IDs StoreIds;
		public Product StoreProduct = null; 

		public PurchaseProductVo(string productId, UnityEngine.Purchasing.ProductType productType, double basePriceDynamic, UnityEngine.Purchasing.IDs storeIds) {
			ProductId = productId;
			ProductType = productType;
			BasePriceDynamic = basePriceDynamic;
			StoreIds = storeIds;
		}

	}

}
