/*
 * Decides which onboarding tutorial, if any, to start for the screen the player is on. It checks a
 * fixed priority list of steps against flags in the user profile, building state and reward
 * timers. Screen entry goes through the ActionEnterTo* methods, which do nothing while
 * TutorialController reports a running tutorial, and then through one Process method per screen; a
 * coin shortage goes through ActionNoCredit. Each step that fires shows a prefab or a screen and
 * returns true, so at most one tutorial starts per call. The slot-screen shortage path sets a
 * popup flag that the city path later reads and clears.
 */
using System.Collections.Generic;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.game;
using Assets.Main.src.app.model;
using UnityEngine;

namespace Assets.Main.src.app.components
{
    public class TutorialManager
    {
        /// <summary>
        /// Controller that shows tutorial prefabs by resource path; it is taken once, when the
        /// singleton is built.
        /// </summary>
        private readonly TutorialController _controller;

        // ReSharper disable once InconsistentNaming
        private static TutorialManager _instance;

        /// <summary>
        /// Set when the shortage path shows the saloon, church or store repair popup, but not the
        /// bank one. The city path needs it true to run those three repair steps, and clears it
        /// when one of them runs.
        /// </summary>
        private bool _repairBuildingPopupDisplayed;

        private TutorialManager()
        {
            _controller = TutorialController.Instance;
        }

        /// <summary>
        /// Created on first access and reused afterwards; the private constructor makes this the
        /// only way to get an instance.
        /// </summary>
        public static TutorialManager Instance
        {
            get { return _instance ?? (_instance = new TutorialManager()); }
        }

        /// <summary>
        /// Повторный вызов действий на текущем экране.
        /// </summary>
        public void RecallCurrentScreen()
        {
            // The three checks are independent, so a screen matching none of the types gets no
            // action; the called methods' return values are dropped.
            ScreenItem screenItem = ScreenHolder.Instance._currentScreenItem;
            if (screenItem.IsScreen<CityBuilderScreenView>()) ActionEnterToCityScreen();
            if (screenItem.IsScreen<MainMenuScreenView>()) ActionEnterToMainScreen();
            if (screenItem.IsScreen<LevelScreenView>()) ActionEnterToSlotScreen();
        }

        /// <summary>
        /// Действия при нехватке монет.
        /// </summary>
        public bool ActionNoCredit()
        {
            ScreenItem screenItem = ScreenHolder.Instance._currentScreenItem;
            // Only the slot screen has shortage handling; any other screen returns false, so no
            // tutorial starts.
            if (screenItem.IsScreen<LevelScreenView>()) return ActionNoCreditsSlotScreen();

            return false;
        }

        /// <summary>
        /// Действия при нехватке монет в слоте.
        /// </summary>
        bool ActionNoCreditsSlotScreen()
        {
    #region FIRST COLLECT
            // Steps run in priority order and the first match returns true. A free wheel spin
            // comes before repairs, and repairs come before the bank and shop bonuses.
            if (IsTutorialSpinAvaiable())
            {
                ScreenHolder.Instance.ShowScreen<CollectFreeCoinsView>(null);
                return true;
            }

            // These repair branches read the TutorialShowRepair* flags but never set them.
            if (!UserModel.Instance.UserProfileVo.TutorialShowRepair)
            {
                // The bank popup uses parameter 0 and leaves the popup flag false, so the city
                // path handles the bank through its own profile flag instead.
                BuildingVO vo = BuildingFactory.GetBuildingVo()
                    .Find(x => x.BuildingDefinitionId == "BuildingBank" && x.IsDestoroyed);
                if (vo != null)
                {
                    ScreenHolder.Instance.ShowScreen<RepairBuildingCityPopup>((popup) => { popup.SetParams(0); });
                    return true;
                }
            }

            if (!UserModel.Instance.UserProfileVo.TutorialShowRepairSaloon)
            {
                BuildingVO vo = BuildingFactory.GetBuildingVo()
                    .Find(x => x.BuildingDefinitionId == "BuildingSaloon" && x.IsDestoroyed);
                if (vo != null)
                {
                    ScreenHolder.Instance.ShowScreen<RepairBuildingCityPopup>((popup) => { popup.SetParams(1); });
                    // Records that a repair popup was seen, so the next city visit runs the
                    // matching repair step; the church and store branches do the same with
                    // parameters 2 and 3.
                    _repairBuildingPopupDisplayed = true;
                    return true;
                }
            }

            if (!UserModel.Instance.UserProfileVo.TutorialShowRepairChurch)
            {
                BuildingVO vo = BuildingFactory.GetBuildingVo()
                    .Find(x => x.BuildingDefinitionId == "BuildingChurch" && x.IsDestoroyed);
                if (vo != null)
                {
                    ScreenHolder.Instance.ShowScreen<RepairBuildingCityPopup>((popup) => { popup.SetParams(2); });
                    _repairBuildingPopupDisplayed = true;
                    return true;
                }
            }

            if (!UserModel.Instance.UserProfileVo.TutorialShowRepairStore)
            {
                BuildingVO vo = BuildingFactory.GetBuildingVo()
                    .Find(x => x.BuildingDefinitionId == "BuildingStore" && x.IsDestoroyed);
                if (vo != null)
                {
                    ScreenHolder.Instance.ShowScreen<RepairBuildingCityPopup>((popup) => { popup.SetParams(3); });
                    _repairBuildingPopupDisplayed = true;
                    return true;
                }
            }

            if (IsTutorialBankCollect())
            {
                ScreenHolder.Instance.ShowScreen<CollectFreeCoinsCityView>(null);
                return true;
            }

            // The shop bonus hint needs the daily bonus ready, no bonus collected yet, and at
            // least a second session: SessionCounter 1 skips it, 2 shows it.
            if (DailyShopBonusScript.IsReady()
                && UserModel.Instance.UserProfileVo.ShopBonusCollected == 0
                && UserModel.Instance.UserProfileVo.SessionCounter >= 2)
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialFirstCollectShopBonus");
                return true;
            }
    #endregion
            return false;
        }

        /// <summary>
        /// Действия при старте проекта.
        /// </summary>
        public bool ActionStartApplication()
        {
            // Startup is treated as entering the main screen, so the same guard and steps apply.
            return ActionEnterToMainScreen();
        }

        /// <summary>
        /// Действия при входе в город.
        /// </summary>
        public bool ActionEnterToCityScreen()
        {
            // The short-circuit keeps ProcessCityScreen from running, and from changing any
            // profile flag, while another tutorial is active.
            return !TutorialController.IsRunning && ProcessCityScreen();
        }

        /// <summary>
        /// Действия при входе в главнаю страницу игры.
        /// </summary>
        public bool ActionEnterToMainScreen()
        {
            return !TutorialController.IsRunning && ProcessMainScreen();
        }

        /// <summary>
        /// Действия при входе в слот.
        /// </summary>
        public bool ActionEnterToSlotScreen()
        {
            return !TutorialController.IsRunning && ProcessSlotScreen();
        }

        /// <summary>
        /// Действия в городе. 
        /// </summary>
        bool ProcessCityScreen()
        {
            // Runs only when the last level-up unlocked at least one building. The flag is set
            // only when the hint shows, so an empty list leaves the hint to be tried on a later
            // visit.
            if (!UserModel.Instance.UserProfileVo.TutorialBuyBuilding)
            {
                int firstLvl = ProfileHelper.LastLevelUpInfo.FirstLevel;
                int lastLvl = ProfileHelper.LastLevelUpInfo.LastLevel;
                List<BuildingDefinition> listBuyingBuilding =
                    BuildingFactory.GetUnlockedBuildings(firstLvl, lastLvl, true, true);
                if (listBuyingBuilding.Count > 0)
                {
                    _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialBuyBuildingButton");
                    UserModel.Instance.UserProfileVo.TutorialBuyBuilding = true;
                    return true;
                }
            }

            // Sets no flag, so this hint repeats on each city entry while the wheel is ready and
            // the player is within the onboarding level cap.
            if (IsTutorialSpinAvaiable())
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialSpinWheel");
                return true;
            }

            if (!UserModel.Instance.UserProfileVo.TutorialShowRepair)
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                    .GetBuildingByDefinition("BuildingBank");

                // The flag is set before the destroyed check, so the bank repair hint is
                // considered only once; an intact bank falls through to the later steps.
                UserModel.Instance.UserProfileVo.TutorialShowRepair = true;
                if (building._BuildingVo.IsDestoroyed)
                {
                    CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building, true);
                    _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairBankScene");
                    return true;
                }
            }

            // The saloon, church and store steps each need the popup flag and clear it along with
            // their own profile flag. The first of them whose profile flag is unset takes the
            // popup, even if its building is intact. Later ones then skip until another popup is
            // shown.
            if (_repairBuildingPopupDisplayed && !UserModel.Instance.UserProfileVo.TutorialShowRepairSaloon)
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                    .GetBuildingByDefinition("BuildingSaloon");

                UserModel.Instance.UserProfileVo.TutorialShowRepairSaloon = true;
                _repairBuildingPopupDisplayed = false;
                if (building._BuildingVo.IsDestoroyed)
                {
                    CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building, true);
                    _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairSaloonScene");
                    return true;
                }
            }

            if (_repairBuildingPopupDisplayed && !UserModel.Instance.UserProfileVo.TutorialShowRepairChurch)
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                    .GetBuildingByDefinition("BuildingChurch");

                UserModel.Instance.UserProfileVo.TutorialShowRepairChurch = true;
                _repairBuildingPopupDisplayed = false;
                if (building._BuildingVo.IsDestoroyed)
                {
                    CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building, true);
                    _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairChurchScene");
                    return true;
                }
            }
            
            if (_repairBuildingPopupDisplayed && !UserModel.Instance.UserProfileVo.TutorialShowRepairStore)
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                    .GetBuildingByDefinition("BuildingStore");

                UserModel.Instance.UserProfileVo.TutorialShowRepairStore = true;
                _repairBuildingPopupDisplayed = false;
                if (building._BuildingVo.IsDestoroyed)
                {
                    CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building, true);
                    _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairStoreScene");
                    return true;
                }
            }
            
            // The coin-collect flag is set only when the hint shows, so a destroyed bank or a
            // reward that is not ready leaves it for a later visit.
            if (!UserModel.Instance.UserProfileVo.TutorialCollectBuildingCoins)
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                    .GetBuildingByDefinition("BuildingBank");

                bool destroyed = building._BuildingVo.IsDestoroyed;
                if (!destroyed && CityHelper.IsRewardReady(building._UniqId))
                {
                    CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building, true);
                    _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialFirstCollectBankScene");
                    UserModel.Instance.UserProfileVo.TutorialCollectBuildingCoins = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Действия на главном экране.
        /// </summary>
        bool ProcessMainScreen()
        {
            // Until the first spin is done, the player is pointed to a game. After that, the city
            // is suggested only while the free-spin tutorial applies.
            if (!UserModel.Instance.UserProfileVo.TutorialFirstSpin)
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialSelectGame");
                return true;
            }
            if (IsTutorialSpinAvaiable())
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialGoToCity");
                return true;
            }
            return false;
        }

        bool ProcessSlotScreen()
        {
            if (!UserModel.Instance.UserProfileVo.TutorialFirstSpin)
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialFirstSpin");
                return true;
            }

            // These two steps apply only when the current level engine is a RouletteEngine.
            // Because of their order, colour selection comes before the first roulette spin.
            if (!UserModel.Instance.UserProfileVo.TutorialSelectColorRoulette
                && LevelEngine.Instance != null && LevelEngine.Instance as RouletteEngine != null)
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialSelectColorRoulette");
                return true;
            }

            if (!UserModel.Instance.UserProfileVo.TutorialFirstSpinRoulette
                && LevelEngine.Instance != null && LevelEngine.Instance as RouletteEngine != null)
            {
                _controller.ShowTutorialGameObject("Prefabs/Tutorial/TutorialFirstSpinRoulette");
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Возвращает True, если можно показывать туториалы про бесплатную монету с банка.
        /// </summary>
        public bool IsTutorialBankCollect()
        {
            // The bound is inclusive: a player whose level equals ONBOARDING_COLLECT still
            // qualifies, but one level higher does not.
            if (UserModel.Instance.UserProfileVo.PlayerLevel > AllDefinitions.Onboarding.ONBOARDING_COLLECT)
                return false;

            string firstUniqId = CityHelper.GetFirstUniqId("BuildingBank");
            // Requires the wheel not to be ready, so for the same wheel state this and
            // IsTutorialSpinAvaiable never both return true. The bank reward is checked on the
            // first bank building's id.
            return !LuckyWheelButtonScript.IsReady() && CityHelper.IsRewardReady(firstUniqId);
        }
        /// <summary>
        /// Возвращает True, если можно показывать туториалы про бесплатную монету с спина.
        /// </summary>
        public static bool IsTutorialSpinAvaiable()
        {
            return UserModel.Instance.UserProfileVo.TutorialFirstSpin &&
                   LuckyWheelButtonScript.IsReady() &&
                   AllDefinitions.Onboarding.ONBOARDING_COLLECT >=
                   UserModel.Instance.UserProfileVo.PlayerLevel;
        }

        /// <summary>
        /// Возвращает True, если нужно показать туториал.
        /// </summary>
        public static bool IsTutorialReady()
        {
          // True before the first spin, whatever the level, and afterwards only while the spin
          // tutorial is available.
          return IsTutorialSpinAvaiable() || !UserModel.Instance.UserProfileVo.TutorialFirstSpin;
        }
    }
}
