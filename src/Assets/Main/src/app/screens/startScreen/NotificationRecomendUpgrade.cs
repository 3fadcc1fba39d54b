/*
 * Keeps a list of building ids worth recommending and mirrors it as RECOMEND_UPGRADE buttons.
 * RefreshRecomendUpgrade rebuilds the list from every building VO, the player's coins and the
 * player's level. Update removes buttons whose id has left the list, re-targets buttons whose
 * followed object is gone, and creates buttons that are missing. A click opens the upgrade popup
 * and drops that id from the list, so the next Update removes its button.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.view;
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;

namespace Assets.Main.src.app.screens.startScreen
{
    public class NotificationRecomendUpgrade : ANotificationBuildingCustom
    {

        #region PRIVATE_MEMBERS

        /// <summary>
        /// Looked up once in the constructor from the first BuildingBank id. A null result is kept
        /// and counts the same as a bank that is not destroyed.
        /// </summary>
        private BuildingVO m_BankBuildingVo;

        public List<string> _AllRecomendUpgrades = new List<string>();

        #endregion

        #region PUBLIC_METHODS

        public NotificationRecomendUpgrade(BuildingNotificationManazer.Category category)
            : base(category)
        {
            m_BankBuildingVo = BuildingFactory.GetVO<BuildingVO>(CityHelper.GetFirstUniqId("BuildingBank"));
            RefreshRecomendUpgrade();
        }

        public void RefreshRecomendUpgrade()
        {
            bool LevelCheck = UserModel.Instance.UserProfileVo.PlayerLevel >= AllDefinitions.Onboarding.UPGRADE_BUILDING_FROM_LEVEL;
            // True when no bank VO was found or the bank is not destroyed. Destroyed buildings are
            // recommended only while this is true.
            bool IsBankDestoryed = m_BankBuildingVo == null || m_BankBuildingVo.IsDestoroyed == false;

            _AllRecomendUpgrades.Clear();

            long coinsValue = (long)ProfileHelper.GetCurrencyById(CurrencyID.CURRENCY_COINS, false);
            for (int i = 0; i < BuildingFactory.m_BuildingVOs.Count; i++)
            {
                BuildingVO building = BuildingFactory.m_BuildingVOs[i];
                BuildingDefinition definition = BuildingFactory.GetDefinition<BuildingDefinition>(building.BuildingDefinitionId);

                if (building.CurrentBuildingLevel >= definition._MaxLevel)
                    continue;

                if (building.IsDestoroyed)
                {
                    if (IsBankDestoryed == false)
                        continue;

                    if (coinsValue < definition.GetBuildingPrice().CurrencyGetValue(CurrencyID.CURRENCY_COINS))
                        continue;

                    _AllRecomendUpgrades.Add(building.UniqId);
                }
                else
                {
                    if (LevelCheck == false)
                        continue;

                    // The coins were read once before the loop, and each building is checked
                    // against them on its own. Several listed upgrades can therefore each pass
                    // even when they are not affordable together.
                    if (coinsValue < definition.GetBuildingUpgradePrice(building.CurrentBuildingLevel, building.CurrentBuildingLevel).CurrencyGetValue(CurrencyID.CURRENCY_COINS))
                        continue;

                    // The cap of five applies only in this branch. Example: with five intact
                    // buildings already listed, a sixth is skipped, but a destroyed building the
                    // player can afford to rebuild is still added, so the list can pass five.
                    if (_AllRecomendUpgrades.Count >= 5)
                        continue;

                    _AllRecomendUpgrades.Add(building.UniqId);
                }
            }
        }

        #endregion

        #region SEALED_METHODS

        public override void Update()
        {
            // This is the field's own list, not a copy, so the click callback below removes ids
            // from the field directly.
            var buildingUniqIdsWithNotification = _AllRecomendUpgrades;
            var notificationsInCategory = GetButtonsInCategory();
            for (int i = notificationsInCategory.Count - 1; i >= 0; i--)
            {
                var notification = notificationsInCategory[i];
                var removeThisNotification = buildingUniqIdsWithNotification.Find((x) => x == notification._UniqId) == null;

                // A button whose followed object was destroyed is pointed at the building fetched
                // again by the same id.
                if (notification._MovingWithObject != null && notification._MovingWithObject._Target.IsNullOrDestroyed())
                {
                    var building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuilding(notification._UniqId);
                    notification._MovingWithObject.SetTarget(building.gameObject);
                }

                if (removeThisNotification)
                    BuildingNotificationManazer.Instance.Remove(BuildingNotificationManazer.Category.RECOMEND_UPGRADE, notification._UniqId);
            }

            buildingUniqIdsWithNotification.ForEach((buildingUniqId) =>
            {
                BuildingNotificationManazer.Instance.CreateButtonIfNotExist(BuildingNotificationManazer.Category.RECOMEND_UPGRADE, buildingUniqId, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
                    ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(popup => popup.SetParams(buildingUniqId));
                    buildingUniqIdsWithNotification.Remove(buildingUniqId);
                }, 1);
            });
        }

        #endregion

    }

}
