/*
 * Shows one tutorial overlay prefab at a time, loading each one on its first request and caching
 * it under this controller's transform. A click on an overlay's view port hides it and runs the
 * game action tied to that prefab path. Both showing and clicking send an analytics step, and the
 * static IsRunning flag and the disabled back button mark the span between a show and its click.
 * Some click branches start the next step by calling ShowTutorialGameObject again; this works
 * because the click first clears the last-shown id. Every click ends by saving the user profile.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.popUp.shop;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.app.screens.shop;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.tutorial;
using Assets.Main.src.game;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.components
{
    public class TutorialController : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this to the most recently awakened instance, so other code reaches the
        /// controller through it.
        /// </summary>
        public static TutorialController Instance;

        /// <summary>
        /// True from a show until the next view-port click. It is static, so it is shared by all
        /// instances.
        /// </summary>
        public static bool IsRunning { get; set; }

        private GameObject _currentTutorial;
        /// <summary>
        /// Instantiated overlays keyed by resource path. Entries are hidden and reused when not
        /// shown, and this class never removes them.
        /// </summary>
        private Dictionary<string, GameObject> _tutorials = new Dictionary<string, GameObject>();
        
        /// <summary>
        /// Path of the overlay now shown. A repeat request for the same path is ignored. A click
        /// clears it so that the same step or a chained step can show again.
        /// </summary>
        private string _lastPrefaId;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowTutorialGameObject(string prefabId)
        {
            // Stops a repeated show from logging analytics twice and from activating the overlay
            // again.
            if (_lastPrefaId == prefabId)
                return;

            IsRunning = true;
            _lastPrefaId = prefabId;

            AnalyticsWrapper.TrackTutorialStep("show_" + prefabId);
            
            if (!_tutorials.ContainsKey(prefabId))
            {
                // Runs on the first request only. SetParent with false keeps the prefab's local
                // layout under this transform, and the object starts hidden until it becomes
                // current below.
                var src = LoadResourcesCache.Instance.LoadAndInit<GameObject>(prefabId);
                src.transform.SetParent(transform, false);
                src.SetActive(false);
                _tutorials[prefabId] = src;

                RectView rectView = src.GetComponent<RectView>();
                if (rectView != null)
                {
                    // The lambda captures prefabId so the click handler knows which step was
                    // clicked. The listener is added once, because this block runs only when the
                    // prefab is first cached.
                    rectView.VIEW_PORT_CLICK.AddListener(() =>
                    {
                        ClickOnPortView(prefabId);
                    });
                }
            }
            // Hides the previous overlay so that only one is active at a time.
            if (_currentTutorial != null && _currentTutorial != _tutorials[prefabId])
            {
                _currentTutorial.SetActive(false);
            }
            _currentTutorial = _tutorials[prefabId];
            _currentTutorial.SetActive(true);
            // The back button stays disabled until the overlay is clicked.
            ScreenHolder.Instance.DisableBackButton(true);
        }

        /// <summary>
        /// Hides and clears the current step, re-enables back, and logs the click before any branch
        /// runs. Because state is cleared first, a branch can show the next step. The branches are
        /// separate ifs that compare only the clicked path, so a chained show does not fire further
        /// branches in this call. For example, clicking TutorialRepairBankScene selects the bank
        /// and shows TutorialRepairBankInfobox; clicking that opens the upgrade popup.
        /// </summary>
        private void ClickOnPortView(string tutorialPrefrabId)
        {
            IsRunning = false;
            if (_currentTutorial != null)
            {
                _currentTutorial.SetActive(false);
                _currentTutorial = null;
                _lastPrefaId = null;

            }

            ScreenHolder.Instance.DisableBackButton(false);
            
            AnalyticsWrapper.TrackTutorialStep("click_" + tutorialPrefrabId);

            // Uses the first definition in the Classic category, or index 1 when there is none. It
            // is set on the level screen before that screen is shown.
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialSelectGame")
            {
                List<SlotsDefinition> defs = SlotsFactory.GetDefinitions();
                SlotsDefinition classicDef = null;
                foreach (SlotsDefinition def in defs)
                {
                    if (def._Category != ESlotCategory.Classic)
                        continue;
                    classicDef = def;
                    break;
                }
                if (classicDef == null) classicDef = defs[1];

                LevelScreenView.Instance._CurrentSlotsDefinition = classicDef;

                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<LevelScreenView>(null);
            }

            // Sets the flag, places the tutorial bet, then chains the roulette step, whose click
            // spins the wheel further down.
            if(tutorialPrefrabId == "Prefabs/Tutorial/TutorialFirstSpin")
            {
                UserModel.Instance.UserProfileVo.TutorialFirstSpin = true;
                RouletteEngine.Roulette.betOperations.AddPlayerBetTutorial();
                ShowTutorialGameObject("Prefabs/Tutorial/TutorialFirstSpinRoulette");
            }
            

            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialGoToCity")
            {
                ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>(null);
        }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialCollectShopBonus")
            {
                ShopPopupView.Instance.InvokeCollectDailyBonusButton();
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialFirstCollectShopBonus")
            {
                // Fires the button's click listeners as if the player tapped it.
                ListaTopScript.Instace.BuyCreditsButton.onClick.Invoke();
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialSpinWheel")
            {
                // Spins the wheel through its button, then shows the back-button hint on the city
                // screen.
                LuckyWheelButtonScript.Instance.SpinButton.onClick.Invoke();
                CityBuilderScreenView.Instance.BackButtonInfo.Show();
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairBankScene")
            {
                // Looks up the bank by its definition id and selects it in the scene. The chained
                // infobox step then opens the upgrade popup for the same building.
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                                                                                    .GetBuildingByDefinition("BuildingBank");
                CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.SelectBuilding(building);

                ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairBankInfobox");
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairBankInfobox")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuildingByDefinition("BuildingBank");
                // The callback receives the popup and passes the building's unique id and true to
                // it.
                ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(popup =>
                {
                    popup.SetParams(building._UniqId, true);
                });
    }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairSaloonScene")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                                                                                    .GetBuildingByDefinition("BuildingSaloon");
                CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.SelectBuilding(building);

                ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairSaloonInfobox");
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairSaloonInfobox")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuildingByDefinition("BuildingSaloon");
                ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(popup =>
                {
                    popup.SetParams(building._UniqId, true);
                });
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairChurchScene")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                                                                                 .GetBuildingByDefinition("BuildingChurch");
                CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.SelectBuilding(building);

                ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairChurchInfobox");
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairChurchInfobox")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuildingByDefinition("BuildingChurch");

                ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(popup =>
                {
                    popup.SetParams(building._UniqId, true);
                });
        }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairStoreScene")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                                                                                       .GetBuildingByDefinition("BuildingStore");
                CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.SelectBuilding(building);

                ShowTutorialGameObject("Prefabs/Tutorial/TutorialRepairStoreInfobox");
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialRepairStoreInfobox")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuildingByDefinition("BuildingStore");

                ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(popup =>
                {
                    popup.SetParams(building._UniqId, true);
                });
        }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialFirstCollectBankScene")
            {
                Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations
                                                                                        .GetBuildingByDefinition("BuildingBank");
                CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.SelectBuilding(building);
            }
            // Opens the shop popup on BuildingSheriff and chains the shop step. Clicking that step
            // buys the building, closes the popups and chains the accept step, which presses the
            // accept button.
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialBuyBuildingButton")
            {
                ScreenHolder.Instance.ShowScreen<CityShopPopUpView>(popup =>
                {
                    popup.SetParams("BuildingSheriff");   
                });
                ShowTutorialGameObject("Prefabs/Tutorial/TutorialBuyBuildingShop");
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialBuyBuildingShop")
            {
                CityBuilderGameLogic.Instance.TryToBuyBuilding("BuildingSheriff");
                ScreenHolder.Instance.CloseAllPopups();
                ShowTutorialGameObject("Prefabs/Tutorial/TutorialBuyBuildingAccept");
            }
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialBuyBuildingAccept")
            {
                CityBuilderGameLogic.Instance._AcceptBuilding._AcceptNewBuilding.onClick.Invoke();
            }

            // Sets both roulette tutorial flags, then spins with 0.5f.
            if (tutorialPrefrabId == "Prefabs/Tutorial/TutorialFirstSpinRoulette")
            {
                UserModel.Instance.UserProfileVo.TutorialSelectColorRoulette = true; ;
                UserModel.Instance.UserProfileVo.TutorialFirstSpinRoulette = true;
                RouletteEngine.Roulette.SpinButtonClick(0.5f);
            }

            // Runs after every click, whichever branch matched, and persists any tutorial flags
            // set above.
            UserModel.Instance.UserProfileVo.Save();
        }

    }
}
