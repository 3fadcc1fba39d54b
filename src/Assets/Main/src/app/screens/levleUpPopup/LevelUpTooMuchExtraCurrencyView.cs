/*
 * Popup shown on level-up when the player can afford a building: it previews either a new building
 * or an upgrade of an existing one, chosen by CityHelper as the most expensive affordable option.
 * Init picks that option, fills the building view, title and currency text, and restarts the
 * particles. Closing the popup opens the city builder and, after a short delay, the shop popup for
 * a new building or the upgrade popup focused on an existing one, plus the city status collect
 * animation. The canSpendInfo chosen in Init is what ClosePopUp later acts on.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp.shop;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens.startScreen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("Prefabs/CityPrefabs/LevelUpTooMuchExtraCurrencyPopup")]
    public class LevelUpTooMuchExtraCurrencyView : UpgradeVisualBuildingView
    {
        [SerializeField] private Text earnedCrystalsText;
        [SerializeField] private TextMeshProUGUI titleText;

        /// <summary>
        /// Set in Init; ClosePopUp treats null as "nothing chosen" and just closes.
        /// </summary>
        private CanSpendInfo canSpendInfo;

        public override void Init()
        {
            base.Init();

            canSpendInfo = CityHelper.GetMostExpensiveCanSpendInfo();

            // The true branch names a building definition to buy, shown at level 1; the false
            // branch looks up an already built building by _Id and shows its current level.
            if (canSpendInfo._IsIdDefinition)
            {
                SetView(canSpendInfo._BuildingDefinitionId, 1);
                this.gameObject.SetActive(true);
                    
                titleText.text = "NEW BUILDING AVAILABLE!";
            }
            else
            {
                var building = BuildingFactory.GetVO<BuildingVO>(canSpendInfo._Id);
                SetView(building.BuildingDefinitionId, building.CurrentBuildingLevel);

                titleText.text = "UPGRADE AVAILABLE!";
            }
            
            // Shows the player's balance of the currency with id 1.
            earnedCrystalsText.text =
                StringHelper.FormatCurrency((long)ProfileHelper.GetCurrencyById(1, false), false);
                
            
            // Turning the particles off and on again restarts them each time the popup opens.
            Particles.SetActive(false);
            Particles.SetActive(true);
            
            // The building preview is re-centred and all its base pieces are made visible.
            m_CurrentBuilding._RectTransform.anchoredPosition = Vector2.zero;
            if (m_CurrentBuilding._Base != null)
                foreach (var o in m_CurrentBuilding._Base)
                {
                    o.SetActive(true);
                }
            
            SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingUpgrade2);
        }

        protected override void ClosePopUp()
        {
            // Init never ran or picked nothing, so there is no building to route to.
            if (canSpendInfo == null)
            {
                ScreenHolder.Instance.CloseLastPopup();
                return;
            }
            
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            // The tutorial flag is set before the follow-up popups are queued.
            TutorialController.IsRunning = true;
            
            if (canSpendInfo._IsIdDefinition)
            {
                var definition = BuildingFactory.GetDefinition<BuildingDefinition>(canSpendInfo._BuildingDefinitionId);

                // Queued with a 0.15 s delay so the shop popup opens after the city builder screen
                // is shown and this popup is closed below.
                CallBackManager.Instance.AddCallBack(0.15f,
                        () =>
                        {
                            ScreenHolder.Instance.ShowScreen<CityShopPopUpView>(
                                (popup) => { popup.SetParams(definition._BuildingDefinitionId, true, true); });
                        }
                    );
            }
            else
            {
                var buildingVo = BuildingFactory.GetVO<BuildingVO>(canSpendInfo._Id);
                CallBackManager.Instance.AddCallBack(0.15f,
                    () =>
                    {
                        // The building object is resolved inside the callback, once the city
                        // builder screen is up, then shown before its upgrade popup opens.
                        var building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuilding(buildingVo.UniqId);
                        CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building);
                        ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(
                            (pop) => { pop.SetParams(building._UniqId, true, true, true); });
                    }
                );
            }

            // Runs immediately, before the queued callbacks, so they open on top of the city
            // builder screen.
            ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
            
            CallBackManager.Instance.AddCallBack(0.15f,
                CityStatusProgressSingleton.Instance._CityStatusProgress.AnimateBuildingCollect);
            
            ScreenHolder.Instance.CloseLastPopup();
        }
    }
}
