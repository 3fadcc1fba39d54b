/*
 * Value type carrying the city summary built by CityHelper.GetCityInfo. The lucky-wheel income is
 * read once, in the constructor, so DailySoftCurrencyIncomeTotal reflects the profile at
 * construction time; the getters only return stored fields.
 */
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;

namespace Assets.Main.src.app.screens.cityBuilder.def
{
    public struct CityInfo
    {
        //==============DATA FROM PARAMS=================//
        //================================================//
        public int Buildings; //buildings
        public int Upgrades; //upgrades
        public int Decorations; //decorations
        public long DailySoftCurrencyIncome;
        public long DailySoftCurrencyIncomeTotal;
        //================================================//
        public CityInfo(
        long dailySoftCurrencyIncome,
        int buildings,
        int upgrades,
        int decorations)
        {
            DailySoftCurrencyIncome = dailySoftCurrencyIncome;
            // Adds ProfileHelper.GetIncomeCreditsLuckyWheelById(4, false) to the building income.
            // A default-constructed struct skips this step and has both income fields at 0.
            DailySoftCurrencyIncomeTotal = dailySoftCurrencyIncome + ProfileHelper.GetIncomeCreditsLuckyWheelById(4, false);
            Buildings = buildings;
            Upgrades = upgrades;
            Decorations = decorations;
        }

        public long GetDailyInComeSoftCurrency()
        {
            return DailySoftCurrencyIncome;
        }

        public long GetDailyInComeSoftCurrencyWithLuckyWheel()
        {
            return DailySoftCurrencyIncomeTotal;
        }
    }
}
