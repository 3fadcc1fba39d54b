using System;
using UnityEngine;


namespace Assets.Main.src.app.model
{
    /// <summary>
    /// Record of one purchase, kept with the session and tier it happened in.
    /// </summary>
    [Serializable]
    public class BoughtGameProductVO
    {
        /// <summary>
        /// Id of purchased game product: { "product_Rooster_086", "product_Fish_Pack_0", "product_Free_Energy_086", "product_Level_15" (тут всегда айдишник уровня)...}
        /// </summary>
        public string GameProductId;
        /// <summary>
        /// Id of game product category: { "Rooster_086", "Fish_Pack_0", "Free_Energy_086", "Level_15" ...}
        /// </summary>
        public string CategoryId;
        /// <summary>
        /// Id of purchased product: { "example.game.item5.low.65" }
        /// </summary>
        public string PurchaseProductId;
        /// <summary>
        /// Base price (from which calculate purchase tiers) of purchased product in cents. Also known as uiPrice: { 69.0, 65.0 }
        /// </summary>
        public double BasePrice;
        /// <summary>
        /// Number of purchase tiers { 0, 1, 2, 3..}
        /// </summary>
        public int PurchaseTier;
        /// <summary>
        /// Date and time of purchase
        /// </summary>
        public DateTime DateTimeBought;
        /// <summary>
        /// Number of in-game session { 1, 2, 3...}
        /// </summary>
        public int Session;

        /// <summary>
        /// # of purchased credits.
        /// </summary>
        public long CreditsPurchased;
        /// <summary>
        /// # of purchased extra currency 1 (Cannabis in NEO, Gold Fish in UnderTheSea...).
        /// </summary>
        public long ExtraCurrency1Purchased;

        public long ImpressionBuySomethingNumber;

        /// <summary>
        /// All fields are set straight from the arguments, in the same order as declared.
        /// </summary>
        public BoughtGameProductVO(string gameProductId, string categoryId, string purchaseProductId, double basePrice, int purchaseTier, DateTime dateTimeBought, int session
                                    , long creditsPurchased, long extraCurrency1Purchased, long impressionBuySomethingNumber)
        {
            GameProductId = gameProductId;
            CategoryId = categoryId;
            PurchaseProductId = purchaseProductId;
            BasePrice = basePrice;
            PurchaseTier = purchaseTier;
            DateTimeBought = dateTimeBought;
            Session = session;

            CreditsPurchased = creditsPurchased;
            ExtraCurrency1Purchased = extraCurrency1Purchased;

            ImpressionBuySomethingNumber = impressionBuySomethingNumber;
        }
    }
}
