/*
 * Static queries and actions over the city state held in BuildingFactory's static lists
 * (m_BuildingVOs, m_IncomeVo) and in the income timers kept by TimeManager. Readiness checks read
 * each income building's timer through its TimerUniqId, and GetIncomeRewardIsReady restarts an
 * expired one. CreateCityNotification takes the latest expiry among running timers and schedules
 * one local notification, whose id is kept in the saved game state. Income figures are definition
 * prices times a building's course, rounded through MathHelper. Summary queries walk the building
 * list, sort entries by definition category, and return the totals in CityInfo and
 * CountBuildingInfo.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Assets.Main.src.app.screens.cityBuilder.view.buildingNotification;

namespace Assets.Main.src.app.screens.cityBuilder.def
{
    public class CityHelper
    {
        /// <summary>
        /// Returns the uniq id of the first building VO built from the given definition, or null
        /// when the city has none of that definition.
        /// </summary>
        public static string GetFirstUniqId(string buildingId)
        {
            BuildingVO find = BuildingFactory.m_BuildingVOs.Find(x => x.BuildingDefinitionId == buildingId);
            if (find == null) return null;
            return find.UniqId;
        }

        /// <summary>
        /// Resolves the building definition from the uniq id, then the income definition under the
        /// same definition id, then the income VO. If that building's timer has expired it is
        /// started again for the definition's _Time. The income definition is returned whether or
        /// not the timer was restarted.
        /// </summary>
        public static InComeBuildingDefinition GetIncomeRewardIsReady(string uniqId)
        {
            var building = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(uniqId);
            var incomeBuildingDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(building._BuildingDefinitionId);
            var incomeBuilding = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);

            if (TimeManager.Instance.IsExpired(incomeBuilding.TimerUniqId))
            {
                Log.Debug("TODO PRIDAJ CURRENCY");

                TimeManager.Instance.CreateTimer(incomeBuilding.TimerUniqId, incomeBuildingDefinition._Time);
            }

            return incomeBuildingDefinition;
        }

        /// <summary>
        /// Returns the largest expire time among income timers that are still running; expired or
        /// missing timers are skipped. With no income buildings at all it returns the fixed 10800.
        /// With income buildings but no running timer it returns 0, and CreateCityNotification then
        /// schedules nothing.
        /// </summary>
        public static double GetCityReadyForRewardTime()
        {
            if (BuildingFactory.m_IncomeVo.Count == 0)
            {
                return 10800;
            }

            double maxTime = 0;
            for (int i = 0; i < BuildingFactory.m_IncomeVo.Count; i++)
            {
                var incomeBuilding = BuildingFactory.m_IncomeVo[i];
                var timerInfo = TimeManager.Instance.GetTimerInfo(incomeBuilding.TimerUniqId);
                if (timerInfo != null && !timerInfo._IsExpired)
                {
                    var eT = TimeManager.Instance.GetTimerInfoExpireteTime(timerInfo);
                    if (eT > maxTime)
                    {
                        maxTime = eT;
                    }
                }
            }

            return maxTime;
        }

        /// <summary>
        /// Keeps at most one pending city notification. The previously stored id is cancelled, the
        /// id is incremented and saved, and only then is a notification scheduled under the new id,
        /// so the next call cancels this one. The delay is GetCityReadyForRewardTime truncated to
        /// long and then cast to int.
        /// </summary>
        public static void CreateCityNotification()
        {
            var readyTime = (long)GetCityReadyForRewardTime();

            if (readyTime > 0)
            {
                NotificationWrapper.CancelNotification(GameModel.Instance._GameState.LastNotificationCityBonusId); //previous

                // Incremented and saved before scheduling, so the stored id always names the
                // notification that is about to exist.
                GameModel.Instance._GameState.LastNotificationCityBonusId++;
                GameModel.Instance.Save(false);                                          //current
                NotificationWrapper.Notification((int)readyTime, "NORDEDOR Slots", "Your City is Ready!",
    GameModel.Instance._GameState.LastNotificationCityBonusId, NotificationWrapper.Types.Coin);
            }
        }

        /// <summary>
        /// True as soon as one income timer reports expired; false for an empty list.
        /// </summary>
        public static bool IsAnyRewardReady()
        {
            for (int i = 0; i < BuildingFactory.m_IncomeVo.Count; i++)
            {
                var incomeBuilding = BuildingFactory.m_IncomeVo[i];
                if (TimeManager.Instance.IsExpired(incomeBuilding.TimerUniqId))
                {
                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// An unknown uniq id counts as not ready instead of failing.
        /// </summary>
        public static bool IsRewardReady(string uniqId)
        {
            var incomeBuilding = BuildingFactory.m_IncomeVo.Find(x => x.UniqId == uniqId);
            if (incomeBuilding == null) return false;
            if (TimeManager.Instance.IsExpired(incomeBuilding.TimerUniqId))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Forces the first income building with this uniq id to ready by expiring its timer if it
        /// is running. Returns true whenever the building is found, even if its timer was not
        /// running, and false otherwise.
        /// </summary>
        public static bool SetRewardReadyIncome(string buildingUniqId)
        {
            for (int i = 0; i < BuildingFactory.m_IncomeVo.Count; i++)
            {
                var incomeBuilding = BuildingFactory.m_IncomeVo[i];
                if (incomeBuilding.UniqId == buildingUniqId)
                {
                    TimeManager.Instance.SetExpiredIfRunning(incomeBuilding.TimerUniqId);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Daily income is the sum of CurrentIncome over all income VOs. Non-decoration buildings
        /// count toward Buildings only when not destroyed, but their levels above 1 always add to
        /// Upgrades: levels 1, 3 and 4 give 0 + 2 + 3 = 5. Buildings in the DecorationDefault
        /// category only add to Decorations.
        /// </summary>
        public static CityInfo GetCityInfo()
        {
            List<IncomeBuildingVO> incomeBuildingVO = BuildingFactory.m_IncomeVo;
            List<BuildingVO> buildingVO = BuildingFactory.m_BuildingVOs;
            long softCurrencyDaily = 0;
            int upgrades = 0;
            int decorations = 0;
            int buildingsNumber = 0;
            for (int i = 0; i < incomeBuildingVO.Count; i++)
            {
                var income = incomeBuildingVO[i];
                softCurrencyDaily += income.CurrentIncome;
            }
            foreach (BuildingVO b in buildingVO)
            {
                var def = BuildingFactory.GetDefinition<BuildingDefinition>(b.BuildingDefinitionId);
                if (def._Category != BuildingDefinition.Category.DecorationDefault)
                {
                    if (!b.IsDestoroyed)
                    {
                        buildingsNumber++;
                    }
                    if (b.CurrentBuildingLevel > 1)
                    {
                        upgrades += b.CurrentBuildingLevel - 1;
                    }
                }
                else
                {
                    decorations++;
                }

            }

            return new CityInfo(softCurrencyDaily,
            buildingsNumber,
            upgrades,
            decorations);
        }

        /// <summary>
        /// Counts VOs of one definition, destroyed ones included.
        /// </summary>
        public static int GetCount(string buildingDefinitionId)
        {
            return BuildingFactory.GetBuildingVo().FindAll(x => x.BuildingDefinitionId == buildingDefinitionId).Count;
        }

        /// <summary>
        /// Builds a per-definition count map over every building VO. The total handed to
        /// CountBuildingInfo is the count of all VOs, decorations and destroyed buildings included.
        /// </summary>
        public static CountBuildingInfo GetCountInfo()
        {
            var countInfo = new Dictionary<string, int>();
            var buildings = BuildingFactory.GetBuildingVo();

            for (int i = 0; i < buildings.Count; i++)
            {
                var item = buildings[i].BuildingDefinitionId;

                if (!countInfo.ContainsKey(item))
                {
                    countInfo[item] = 0;
                }

                countInfo[item]++;
            }
            int totalBuildings = 0;
            int totalUpgrades = 0;
            foreach (BuildingVO b in BuildingFactory.GetBuildingVo())
            {
                var def = BuildingFactory.GetDefinition<BuildingDefinition>(b.BuildingDefinitionId);
                if (def._Category != BuildingDefinition.Category.DecorationDefault)
                {
                    totalBuildings++;
                    if (!b.IsDestoroyed)
                    {
                        totalUpgrades += b.CurrentBuildingLevel;
                    }

                }

            }
            return new CountBuildingInfo(BuildingFactory.GetBuildingVo().Count, countInfo);
        }

        /// <summary>
        /// Maps the balance from ProfileHelper.GetCurrencyById(1, true) onto a curve: round(8 + 192
        /// * 4.3^log10(coins / 588595)). At coins = 588595 the power is 1 and the result is 200. At
        /// ten times that balance it is 8 + 192 * 4.3 = 833.6, rounded to 834. At zero coins
        /// Math.Log gives negative infinity, the power becomes 0 and the result is 8.
        /// </summary>
        public static long GetAverageCourse()
        {
            double coins = ProfileHelper.GetCurrencyById(1, true);

            long a = 8;
            double k = 4.3;
            long b = 588595;
            long d = 200;

            var res = (long)Math.Round(a + (d - a) * Math.Pow(k, Math.Log(coins / b) / Math.Log(10)));
            return res;
        }

        /// <summary>
        /// Income of an income building at its current level, or one level up or down as chosen by
        /// IncomeLevel, using either the recommended or the current pointer offset. The upgrade
        /// price for that level is converted with CurrencyGetValue and multiplied by CurrentCourse.
        /// The result is then rounded per collect period and divided by _CollectCoef unless the
        /// daily figure is requested.
        /// </summary>
        public static long GetIncerementIncomeBuilding(BuildingVO inBuildingVo, bool recomendPointer, IncomeLevel type, bool daily)
        {
            var def = BuildingFactory.GetDefinition<BuildingDefinition>(inBuildingVo.BuildingDefinitionId);
            var aDef = BuildingFactory.GetDefinition<InComeBuildingDefinition>(inBuildingVo.BuildingDefinitionId);
            var pointerOffset = recomendPointer
                ? inBuildingVo.RecomendPointerOffset
                : inBuildingVo.CurrentPointerOffset;
            var level = inBuildingVo.CurrentBuildingLevel;
            if (type == IncomeLevel.NEXT)
            {
                level++;
            }
            else if (type == IncomeLevel.PREV)
            {
                level--;
            }
            float dailyEditor = 1;
            if (!daily)
            {
                dailyEditor = aDef._CollectCoef;
            }

            long income = CurrencyExtension.CurrencyGetValue(def.GetBuildingUpgradePrice(level, pointerOffset), 1) * inBuildingVo.CurrentCourse;
            // The per-collect amount (income / _CollectCoef) is rounded to one significant digit
            // below 1000 and to two from 1000 up, then scaled back by _CollectCoef. For example,
            // 4500 with a coefficient of 10 gives 450, so precision 1 is used.
            if (income / aDef._CollectCoef < 1000F)
            {
                income = (long)(MathHelper.RoundToSignificantDigits(income / aDef._CollectCoef, 1) * aDef._CollectCoef);
            }
            else
            {
                income = (long)(MathHelper.RoundToSignificantDigits(income / aDef._CollectCoef, 2) * aDef._CollectCoef);
            }

            return (long)(income / dailyEditor);
        }

        /// <summary>
        /// Returns 0 when the VO or its income definition is missing. Otherwise it returns the
        /// stored CurrentIncome, divided by _CollectCoef when daily is false.
        /// </summary>
        public static long GetIncomeBuilding(string uniqId, bool daily)
        {
            var vo = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);
            if (vo == null)
            {
                return 0;
            }
            var aDef = BuildingFactory.GetDefinition<InComeBuildingDefinition>(vo.BuildingDefinitionId);
            if (aDef == null)
            {
                return 0;
            }
            float dailyEditor = 1;
            if (!daily)
            {
                dailyEditor = aDef._CollectCoef;
            }

            return (long)(vo.CurrentIncome / dailyEditor);
        }

        /// <summary>
        /// Uses the same rounding as GetIncerementIncomeBuilding, but for a building offered in the
        /// shop: the base is the definition's purchase price times the VO's UnlockCourse.
        /// </summary>
        public static long GetIncomeInShop(BuildingDefinition defintion, bool daily)
        {
            var vo = BuildingFactory.GetBuildingDefinitionVo(defintion);
            var aDef = BuildingFactory.GetDefinition<InComeBuildingDefinition>(vo.BuildingDefinitionId);
            float dailyEditor = 1;
            if (!daily)
            {
                dailyEditor = aDef._CollectCoef;
            }
            long income = CurrencyExtension.CurrencyGetValue(defintion.GetBuildingPrice(), 1) * vo.UnlockCourse;
            if (income / aDef._CollectCoef < 1000F)
            {
                income = (long)(MathHelper.RoundToSignificantDigits(income / aDef._CollectCoef, 1) * aDef._CollectCoef);
            }
            else
            {
                income = (long)(MathHelper.RoundToSignificantDigits(income / aDef._CollectCoef, 2) * aDef._CollectCoef);
            }
            return (long)(income / dailyEditor);
        }

        /// <summary>
        /// Percentage by which baseIncome plus the daily recommended-offset income at the current
        /// level exceeds baseIncome, truncated to a whole number. For example, baseIncome 2000 with
        /// an increment of 500 gives 25.
        /// </summary>
        public static long GetPecentGrowUpgrade(long baseIncome, BuildingVO inBuildingVo)
        {
            var total1 = baseIncome;

            var total2 = total1 + CityHelper.GetIncerementIncomeBuilding(inBuildingVo, true, IncomeLevel.CURRENT, true);
            var diff = total2 - total1; // наскока возрастание
            double rate = (double)diff / total1;
            rate *= 100;
            return (long)rate;
        }

        /// <summary>
        /// Returns the ExtraCurrency recorded as spent on the building; a VO must exist for uniqId.
        /// </summary>
        public static long GetSellValue(string uniqId, bool originalPrice = false)
        {
            BuildingVO fVO = BuildingFactory.GetVO<BuildingVO>(uniqId);
            if (originalPrice)
            {
                return fVO.SpentExtraCurrency;
            }

            return fVO.SpentExtraCurrency;

        }

        /// <summary>
        /// True once the player's ExtraCurrency1 reaches the onboarding limit multiple of the most
        /// expensive purchasable entry's price.
        /// </summary>
        public static bool GetIsMostExpensCostExceeded()
        {
            return GetMostExpensCostExceeded() >= AllDefinitions.Onboarding.GET_MOST_EXPENS_COST_EXCEEDED_LIMIT;
        }

        /// <summary>
        /// Ratio of the player's ExtraCurrency1 to the most expensive shop entry's price: 5000
        /// against 2000 gives 2.5. Returns 0 when no entry qualifies. The divisor is always above
        /// 1, because GetMostExpensiveCanSpendInfo only picks prices greater than 1.
        /// </summary>
        public static double GetMostExpensCostExceeded()
        {
            double price1 = UserModel.Instance.UserProfileVo.ExtraCurrency1;
            CanSpendInfo canSpendInfo = GetMostExpensiveCanSpendInfo();
            if (canSpendInfo == null)
            {
                return 0;
            }
            double price2 = canSpendInfo._ExtraCurrency1;
            return price1 / price2;
        }

        /// <summary>
        /// Scans AllAvaibaleSpending for the entry with the highest _ExtraCurrency1, skipping
        /// definition entries whose category is NoDisplayedAtShop. Because max starts at 1, entries
        /// priced at 1 or less are never picked. On equal prices the first entry wins, and the
        /// result is null when none qualifies.
        /// </summary>
        public static CanSpendInfo GetMostExpensiveCanSpendInfo()
        {
            List<CanSpendInfo> list = BuildingFactory.AllAvaibaleSpending;
            long max = 1;
            CanSpendInfo resutl = null;
            foreach (CanSpendInfo cur in list)
            {
                if (cur._IsIdDefinition)
                {
                    BuildingDefinition buildingDefinition = BuildingFactory.GetDefinition<BuildingDefinition>(cur._BuildingDefinitionId);
                    if (buildingDefinition._Category == BuildingDefinition.Category.NoDisplayedAtShop)
                    {

                        continue;
                    }
                }
                if (cur._ExtraCurrency1 > max)
                {
                    resutl = cur;
                    max = cur._ExtraCurrency1;
                }
            }

            return resutl;
        }
    }
}
