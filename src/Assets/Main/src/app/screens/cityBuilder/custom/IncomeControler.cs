/*
 * Controller for buildings that produce income on a timer. Create builds an IncomeBuildingVO whose
 * timer id is PREFIX_TIME_ID plus the uniq id and whose income comes from CityHelper, starts a
 * timer of the definition's _Time, and adds the VO to BuildingFactory.m_IncomeVo. Upgrade adds an
 * income increment and recreates the timer. Remove collects first and then deletes the timer and
 * the VO. The throttled Update shows or hides collect notifications based on timer expiry, and the
 * notification button triggers collection. A collection, started from any one building, pays every
 * expired income building in the scene at once. While view mode is on, every hook and Update
 * return without acting.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.screens.cityBuilder.view.buildingNotification;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.custom
{
    public class IncomeControler : AControler
    {
        /// <summary>
        /// Per-building reward, coin count for the animation and start position. These are kept so
        /// the coin counts can be scaled once all rewards are summed.
        /// </summary>
        internal class RewardCache
        {
            public long Reward;
            public long CoinsCount;
            public Vector3 Position;
        }

        private bool m_ViewMode;

        public IncomeControler(Type definitionType, Type storageVoType, float updateTime) : base(definitionType, storageVoType, updateTime)
        {
        }

        /// <summary>
        /// No work beyond the view-mode check; an existing VO and its timer are used as they are.
        /// </summary>
        public override void Load(string uniqId)
        {
            if (m_ViewMode)
                return;
        }

        public override void Create(string uniqId)
        {
            if (m_ViewMode)
                return;

            BuildingVO vo = BuildingFactory.GetVO<BuildingVO>(uniqId);

            // A destroyed building gets no VO or timer. While the VO is missing, LoadOrUpgrade
            // will call Create again on later loads.
            if (vo.IsDestoroyed)
                return;

            InComeBuildingDefinition definition = BuildingFactory.GetDefinitionByUniqId<InComeBuildingDefinition>(uniqId);
            IncomeBuildingVO incomeBuildingVO = new IncomeBuildingVO();

            incomeBuildingVO.UniqId = uniqId;
            incomeBuildingVO.TimerUniqId = InComeBuildingDefinition.PREFIX_TIME_ID + uniqId;
            incomeBuildingVO.BuildingDefinitionId = definition._BuildingDefinitionId;
            incomeBuildingVO.CurrentIncome = CityHelper.GetIncomeInShop(BuildingFactory.GetDefinition<BuildingDefinition>(vo.BuildingDefinitionId), true);

            TimeManager.Instance.CreateTimer(incomeBuildingVO.TimerUniqId, definition._Time);
            // The timer is marked expired at once, so the first collection is available right
            // after building.
            if (definition._ReadyOnBuild)
                TimeManager.Instance.SetExpiredIfRunning(incomeBuildingVO.TimerUniqId);

            BuildingFactory.m_IncomeVo.Add(incomeBuildingVO);
        }

        public override void Remove(string uniqId)
        {
            if (m_ViewMode)
                return;

            // Collects before the VO and timer disappear. This pays every expired income building
            // in the scene, not only this one.
            TryToGetReward(uniqId, false);
            IncomeBuildingVO vo = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);
            TimeManager.Instance.RemoveTimer(vo.TimerUniqId);
            BuildingFactory.RemoveVO<IncomeBuildingVO>(uniqId);
        }

        public override void Upgrade(string uniqId)
        {
            if (m_ViewMode)
                return;

            // Collecting before the increment on the next lines pays accrued rewards at the old
            // CurrentIncome.
            TryToGetReward(uniqId, false);

            BuildingVO vo = BuildingFactory.GetVO<BuildingVO>(uniqId);

            if (vo.IsDestoroyed)
                return;

            BuildingDefinition definition = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(uniqId);
            IncomeBuildingVO incomeBuildingVO = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);

            InComeBuildingDefinition newDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(definition._BuildingDefinitionId);

            // The increment is added to the stored income, not recomputed from scratch.
            incomeBuildingVO.CurrentIncome += CityHelper.GetIncerementIncomeBuilding(vo, true, IncomeLevel.PREV, true);

            // The old timer's expire value minus its duration is taken before CreateTimer replaces
            // the timer. Only a negative difference is passed to the new timer. Example: duration
            // 60 and expire value 20 give -40, which is applied; an expire value of 70 gives 10,
            // and the new timer stays as created.
            TimerInfoVO timerInfoVO = TimeManager.Instance.GetTimerInfo(incomeBuildingVO.TimerUniqId);
            float dur = timerInfoVO._Duration;
            float expiredTime = (float)TimeManager.Instance.GetTimerInfoExpireteTime(timerInfoVO);
            float leftTime = expiredTime - dur;
            TimeManager.Instance.CreateTimer(incomeBuildingVO.TimerUniqId, newDefinition._Time);
            if (leftTime < 0)
                TimeManager.Instance.UpdateTimerIfRunning(incomeBuildingVO.TimerUniqId, leftTime);
        }

        protected override void Update()
        {
            if (m_ViewMode)
                return;

			BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendCollect>().Defaults();
			BuildingNotificationManazer.Instance.GetManazer<NotificationReminingTime>().Defaults();

			// Four cases: expired with no notification creates one; not expired with a
			// notification removes it; the other two cases change nothing.
			for (int i = 0; i < BuildingFactory.m_IncomeVo.Count; i++)
            {
                IncomeBuildingVO incomeVo = BuildingFactory.m_IncomeVo[i];
				bool isExpired = TimeManager.Instance.IsExpired(incomeVo.TimerUniqId);
				bool notificationExist = BuildingNotificationManazer.Instance.IsExist(BuildingNotificationManazer.Category.INCOME_READY, incomeVo.UniqId);
                if (isExpired && !notificationExist)
                {
					BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendCollect>().CreateReady(incomeVo.UniqId);

					BuildingNotificationManazer.Instance.CreateButtonIfNotExist(
                        BuildingNotificationManazer.Category.INCOME_READY,
                        incomeVo.UniqId,
                        delegate
                        {
                            TryToGetReward(incomeVo.UniqId, true);
							BuildingNotificationManazer.Instance.GetManazer<NotificationReminingTime>().CreateReady(incomeVo.UniqId, incomeVo);
						},
                        0);
                }

                if (isExpired == false && notificationExist)
                {
					BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendCollect>().RemoveReady(incomeVo.UniqId);
					BuildingNotificationManazer.Instance.Remove(BuildingNotificationManazer.Category.INCOME_READY, incomeVo.UniqId);
                }
            }
        }

        /// <summary>
        /// Returns false for a destroyed building. Otherwise it collects the whole scene and
        /// returns true only if the total reward was nonzero; uniqId is used only for the destroyed
        /// check.
        /// </summary>
        public bool TryToGetReward(string uniqId, bool userClick = true)
        {
            BuildingVO vo = BuildingFactory.GetVO<BuildingVO>(uniqId);

            if (vo.IsDestoroyed)
                return false;

            return CollectAllRewardInScene();
        }

        bool CollectAllRewardInScene()
        {
			// Cap on the total number of coins animated in one collection.
			long costPCMaxMax = 70;
			List<RewardCache> listRewardCache = new List<RewardCache>();
			long buildingCollectMax = 0;
			long coinsCountCollectMax = 0;

			for (int index = 0; index < BuildingFactory.m_IncomeVo.Count; ++index)
            {
                IncomeBuildingVO incomeVo = BuildingFactory.m_IncomeVo[index];

                string uniqId = incomeVo.UniqId;
                IncomeBuildingVO incomeBuildingVO = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);

                InComeBuildingDefinition inComeBuildingDefinition = null;

                if (incomeBuildingVO != null)
                    inComeBuildingDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(incomeBuildingVO.BuildingDefinitionId);

                // Needs a VO, a definition and an expired timer.
                if (inComeBuildingDefinition != null && incomeBuildingVO != null && TimeManager.Instance.IsExpired(incomeBuildingVO.TimerUniqId))
                {
					BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendCollect>().RemoveReady(incomeBuildingVO.UniqId);
					BuildingNotificationManazer.Instance.Remove(BuildingNotificationManazer.Category.INCOME_READY, uniqId);
                    // The timer restarts here, before the destroyed check below, so a destroyed
                    // building's expired timer also restarts, with no reward added.
                    TimeManager.Instance.CreateTimer(incomeBuildingVO.TimerUniqId, inComeBuildingDefinition._Time);

                    InComeBuildingDefinition definition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(incomeBuildingVO.BuildingDefinitionId);
                    BuildingVO vo = BuildingFactory.GetVO<BuildingVO>(uniqId);

                    if (definition != null && !vo.IsDestoroyed)
                    {
                        // Truncated division: income 1000 with coefficient 4 gives 250, and with
                        // coefficient 3 gives 333.
                        long reward = (long)(incomeBuildingVO.CurrentIncome / definition._CollectCoef);
                        Vector3 pos = BuildingOperations.GetBuilding(incomeBuildingVO.UniqId).transform.position;
                        // The coin animation starts 100 units above the building.
                        pos.y += 100;

						long coinsCount = EffectHelper.Instance.GetTotalCoins(reward);

						listRewardCache.Add(new RewardCache()
						{
							Position = pos,
							Reward = reward,
							CoinsCount = coinsCount,
						});

						buildingCollectMax += reward;
						coinsCountCollectMax += coinsCount;
					}
                }
            }

            // A zero total means nothing was expired or all rewards were zero. In that case no
            // analytics, animation or signal happens, and the method returns false.
            if (buildingCollectMax != 0)
            {
				AnalyticsWrapper.TrackBuildingCollect(buildingCollectMax);

				for (int index = 0; index < listRewardCache.Count; ++index)
				{
					long coinsCount = listRewardCache[index].CoinsCount;
					// если колекция деревень привысила максимальную сумму, то растягиваем анимацию по чуть-чуть
					if (coinsCountCollectMax > costPCMaxMax)
					{
						// The double cast avoids integer division, where 70/150 would be 0.
						// Example: three buildings with 50 coins each total 150, which is over 70,
						// so each becomes (long)(50 × 70 / 150) = 23, for 69 in all.
						coinsCount = (long)(coinsCount * (costPCMaxMax / (double)coinsCountCollectMax));
					}

					EffectHelper.Instance.AddSoftCurrencyAnimated(
								listRewardCache[index].Reward,
								listRewardCache[index].Position,
								CityBuilderScreenView.Instance._CurrencyPanelAnimator.GetCoinPosition(),
								"DEFAULT",
								1.0f,
								coinsCount
							);
				}

                // The summed total is shown once, after the per-building animations.
                CityBuilderGameLogic.AnimateCurrencyInfo(buildingCollectMax, 0, Vector3.one);
                BuildingDefinitionManazer.Instance.SIGNAL_TIME_INFLUENCE.Dispatch();

                return true;
            }

            return false;
        }

        public override void ViewMode(bool viewMode)
        {
            m_ViewMode = viewMode;
        }
    }
}
