/*
 * Plain data record pairing a game product id with a store id, plus category, tier, base value and
 * two bonus percentages. The constructor copies its arguments unchecked.
 */
using System;

namespace Assets.Main.src.app.payments
{
    /// <summary>
    /// Serializable, so Unity and other attribute-based serializers write its public fields.
    /// </summary>
    [Serializable]
    public class GameProductVo
    {
        public string GameProductId;
        public string PurchaseProductId;

        public string CategoryId;
        public int PurchaseTier;

        public int BaseValue;

        public float PercBonus;
        public float PercBonusFirstTime;

        public string SaleProductId;
        /// <summary>
        /// Omitting saleProductId leaves SaleProductId as an empty string, not null.
        /// </summary>
        public GameProductVo(string gameProductId, string purchaseProductId, string categoryId, int purchaseTier, int baseValue, float percBonus, float percBonusFirstTime, string saleProductId = "")
        {
            GameProductId = gameProductId;
            PurchaseProductId = purchaseProductId;
            CategoryId = categoryId;
            PurchaseTier = purchaseTier;
            BaseValue = baseValue;
            PercBonus = percBonus;
            PercBonusFirstTime = percBonusFirstTime;
            SaleProductId = saleProductId;
        }
    }

}
