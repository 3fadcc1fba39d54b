/*
 * Describes one purchasable city building: its id, layer, prefab choices, shop text and icon,
 * unlock level, sale and promo flags, destroyed-state data and a price growth coefficient. The
 * constructor turns two optional currency amounts into a base price list. The two price methods
 * read only the EXTRA_CURRENCY_1 amount from that list. They scale it by powers of
 * _MultiplicatorCoef, round through MathHelper.RoundToSignificantDigits with 2, and return a new
 * one-entry list. Neither price method changes any field, so repeated calls give the same result
 * for the same inputs.
 */
using static LayerDimension;

using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.def
{
    /// <summary>
    /// Base type that holds only the definition id, which is set once by the constructor.
    /// </summary>
    public class ABuildingDefinition
    {
        public string _BuildingDefinitionId;
        public ABuildingDefinition(string buildingDefinitionId)
        {
            _BuildingDefinitionId = buildingDefinitionId;
        }
    }
    public class BuildingDefinition : ABuildingDefinition
    {
        public LayerDimension.LayerID _LayerDimensionId;
        public List<ProbabilityItem<string>> _PrefabsByBuildingLevel;

        public List<Currency> _BuildingBasePrice;

        public string _SpriteIcon;
        public string _Tittle;
        public string _Description;
        public int _TimesBuy;
        public int _MaxLevel;

        public Category _Category;

        public bool _CanSell;
        public bool _DynamicPrice;
        public InfoboxType _InfoboxType;
        public int _UnlockOnPlayerLevel;
        public bool _ShowInShop;
        public bool _CanPromo;
        /// <summary>
        /// Sets how many levels GetBuildingPrice sums, and offsets the exponent in
        /// GetBuildingUpgradePrice.
        /// </summary>
        public int _BaseLevel   ;

        public BuildingDestroyed _BuildingDestroyed;

        /// <summary>
        /// Growth factor applied per level in both price methods; the constructor defaults it to
        /// 1.25.
        /// </summary>
        public double _MultiplicatorCoef;
        public enum InfoboxType
        {
            CLASSIC,
            FIREWORKS
        }
        public enum Category
        {
            BuildingWestern      = 0,
            BuildingAmusement    = 1,
            BuildingChinatown    = 2,
            BuildingFuturistic   = 3,
            DecorationDefault    = 4,
            BestOf               = 5,
            NoDisplayedAtShop    = 6
        };

        /// <summary>
        /// Most arguments have defaults, so a call can give just the id, category, layer, prefabs,
        /// text, unlock level, times bought and max level. With both currency amounts left at 0,
        /// _BuildingBasePrice ends up empty.
        /// </summary>
        public BuildingDefinition(string BuildingDefinitionId, Category category, LayerID layerDimensionId, List<ProbabilityItem<string>> prefabsByBuildingLevel,
            string spriteIcon, string tittle, string description,
            int unlockOnPlayerLevel, int timesBuy,
            int maxLevel, long extraCurrency1 = 0, long extraCurrency2 = 0,
            bool dynamicPrice = false, InfoboxType infoboxType = InfoboxType.CLASSIC, bool showInShop = true, bool canSell = true, BuildingDestroyed buildingDestroyed = null,
            bool canPromo = true,
            double multiplicatorCoef = 1.25, int baseLevel = 1

    )  : base(BuildingDefinitionId)
        {
            _Category = category;
            _LayerDimensionId = layerDimensionId;
            _PrefabsByBuildingLevel = prefabsByBuildingLevel;

            _SpriteIcon = spriteIcon;
            _Tittle = tittle;
            _Description = description;

            _UnlockOnPlayerLevel = unlockOnPlayerLevel;
            _TimesBuy = timesBuy;

            _MaxLevel = maxLevel;

            _BuildingBasePrice = new List<Currency>();
            // Only a zero amount is skipped, so a negative amount is still added to the price
            // list.
            if(extraCurrency1 != 0)
            {
                _BuildingBasePrice.Add(new Currency(CurrencyID.EXTRA_CURRENCY_1, extraCurrency1));
            }
            if (extraCurrency2 != 0)
            {
                _BuildingBasePrice.Add(new Currency(CurrencyID.EXTRA_CURRENCY_2, extraCurrency2));
            }

            _DynamicPrice = dynamicPrice;
            _InfoboxType = infoboxType;
            _CanSell = canSell;
            _ShowInShop = showInShop;
            _BuildingDestroyed = buildingDestroyed;
            _CanPromo = canPromo;
            _MultiplicatorCoef = multiplicatorCoef;
            _BaseLevel = baseLevel;
        }



        /// <summary>
        /// Sums basePrice times the coefficient to the power i for i from 0 to _BaseLevel minus 1,
        /// rounding each term. Example with base 1000, coefficient 1.25 and _BaseLevel 3: 1000 +
        /// 1250 + 1562 (Math.Round takes 1562.5 to the even 1562) = 3812 before the final rounding.
        /// If _BaseLevel is 0 or less, the loop does not run and the price is 0.
        /// </summary>
        public List<Currency> GetBuildingPrice()
        {
            List<Currency> buildingBasePrice = _BuildingBasePrice;
            List<Currency> buildingCurrentPrice = new List<Currency>();

            long basePrice = buildingBasePrice.CurrencyGetValue(CurrencyID.EXTRA_CURRENCY_1);
            double _estimatedPrice = 0;

            for(int i = 0; i < _BaseLevel; i++)
            {
                _estimatedPrice += Math.Round((basePrice * Math.Pow(_MultiplicatorCoef, i)));
            }

            // The rounded double is cast to long and stored back into the double, then cast again
            // when the Currency is built.
            _estimatedPrice = (long)MathHelper.RoundToSignificantDigits(_estimatedPrice, 2);
            buildingCurrentPrice.Add(new Currency(CurrencyID.EXTRA_CURRENCY_1, (long) _estimatedPrice));
            
            return buildingCurrentPrice;
        }

        /// <summary>
        /// The exponent is _BaseLevel plus the current level minus 1. Example with base 1000,
        /// coefficient 1.25, _BaseLevel 1 and current level 2: 1000 × 1.5625 = 1562.5, which
        /// Math.Round takes to 1562 before the floor and final rounding.
        /// </summary>
        public List<Currency> GetBuildingUpgradePrice(int buidingCurrentLevel, int pointerOffset)
        {
            List<Currency> buildingBasePrice = _BuildingBasePrice;
            List<Currency> buildingCurrentPrice = new List<Currency>();

            double _upgradeMultiplicator = Math.Pow(_MultiplicatorCoef, _BaseLevel + buidingCurrentLevel - 1);
            long _price = (long)Math.Round(buildingBasePrice.CurrencyGetValue(CurrencyID.EXTRA_CURRENCY_1) *  _upgradeMultiplicator); 

            // Raises any price below 100 to 100 before the significant-digit rounding.
            _price = (long)MathHelper.RoundToSignificantDigits(Math.Max(100, _price), 2);

            buildingCurrentPrice.Add(new Currency(CurrencyID.EXTRA_CURRENCY_1, _price));

            return buildingCurrentPrice;
        }

    }
}
