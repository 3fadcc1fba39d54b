/*
 * Unity screen for the city builder, with every button wired up in Awake. The buttons clear the
 * city, load a default city, add a fixed building, export, open the shop, or return to the main
 * menu. Clear and Load replace UserModel's CityBuilderState and then drive CityBuilderGameLogic to
 * redraw. ShowFriendsView switches between a given stored city in view mode and the user's own
 * city in normal mode. Update re-applies the visibility of _NormalContainer every frame, based on
 * that switch and preview mode. Init loads the user's city on its first call only, and refreshes
 * the shop badge and banner on every call.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp.shop;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.specialOffer;
using Assets.External_Assets.Utils.EditorAtributes;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

using Assets.External_Assets.Utils.components;
using Assets.External_Assets.Utils.extensions;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Main.src.app.screens.startScreen
{
    [ScreenViewPath("Prefabs/CityPrefabs/CityBuilderScreen")]
    public class CityBuilderScreenView : ScreenView
    {
        public CityBuilderGameLogic CityBuilderGameLogic;

        public Button                               _Save;
        public Button                               _Load;

        public Button                               _AddBuilding;
        public Button                               _Export;
        public Button                               _Clear;

        public NotificationButton                   _ShopButton;
        public Button                               _BackButton;
        public Button                               _SlotsButton;

        public Button                               _GoHomeFromLeaderboard;

        public GameObject                           _NormalContainer;
        public GameObject                           _FriendsContainer;

        /// <summary>
        /// Set in Awake, so it points to the most recently awakened instance.
        /// </summary>
        public static CityBuilderScreenView                 Instance;
        /// <summary>
        /// Written by ShowFriendsView and read every frame by Update.
        /// </summary>
        private bool                                        m_friedsView;

        /// <summary>
        /// Makes Init load the user's city only once, even when the screen is shown again.
        /// </summary>
        private bool                                        m_inicialized;
        public CurrencyPanelAnimator                        _CurrencyPanelAnimator;
        public BackSlotsButtonInfo                          BackButtonInfo;




        protected override void Awake()
        {
            base.Awake();

            Instance = this;


            // The timers are removed before the state is replaced, because the replaced state is
            // the only place their ids are listed here.
            _Clear.onClick.AddListener(() =>
            {
                UserModel.Instance.UserProfileVo.CityBuilderState._IncomeBuildingVOs.ForEach(x =>
                {
                    TimeManager.Instance.RemoveTimer(x.TimerUniqId);
                });

                UserModel.Instance.UserProfileVo.CityBuilderState = new CityBuilderStorageVO();
                CityBuilderGameLogic.ClearView();
                // Assigns a second fresh state object, replacing the one from the step above, and
                // hands it to BuildingFactory.Init. The counter is then incremented and the
                // profile saved.
                BuildingFactory.Init(UserModel.Instance.UserProfileVo.CityBuilderState = new CityBuilderStorageVO());
                UserModel.Instance.UserProfileVo.CityBuilderState.UniqIdCounter++;
                UserModel.Instance.UserProfileVo.Save(); 

            });


            _Save.onClick.AddListener(() =>
            {
                CityBuilderGameLogic.UpdateView();
            });

            _Load.onClick.AddListener(() =>
            {



                // Replaces the current city with the DEFAULT_CITY JSON. The matching timers from
                // DEFAULT_CITY_TIMERS are merged into the running timers, with the flag set to
                // true, before the city is loaded.
                UserModel.Instance.UserProfileVo.CityBuilderState = JsonConvert.DeserializeObject<CityBuilderStorageVO>(CityBuilderGameLogic.DEFAULT_CITY); 

                Dictionary<string, TimerInfoVO> _deffaultCityTimer = JsonConvert.DeserializeObject<Dictionary<string, TimerInfoVO>>(CityBuilderGameLogic.DEFAULT_CITY_TIMERS);
                UserModel.Instance.UserProfileVo.TimeManagerState._RunningTimer.Merge(_deffaultCityTimer, true);

                CityBuilderGameLogic.Load(UserModel.Instance.UserProfileVo.CityBuilderState);
            });

            _AddBuilding.onClick.AddListener(() =>
            {

               // Buys the fixed definition "BuildingParisBalloon" and passes the returned unique
               // id to BuildingDefinitionManazer.Create.
               string uniqID =  CityBuilderGameLogic.BuyBuilding("BuildingParisBalloon"); 

                BuildingDefinitionManazer.Instance.Create(uniqID);
            });


            _Export.onClick.AddListener(ExportView);

            _ShopButton.Button.onClick.AddListener(() =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
                    ScreenHolder.Instance.ShowScreen<CityShopPopUpView>((popup) => {
                        popup.SetParams(null);
                        });
                });

            _GoHomeFromLeaderboard.onClick.AddListener(() =>
            {
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
                ShowFriendsView(false, null);
            });

            // Both buttons go through GoToMainMenu, which plays the click sound, shows the main
            // menu and then requests an interstitial ad at position "POSITION_BACK_BUTTON".
            _SlotsButton.onClick.AddListener(GoToMainMenu);
            _BackButton.onClick.AddListener(GoToMainMenu);

            CityBuilderGameLogic.SIGNAL_TIME_INFLUENCE.AddListener(CityTimeInfluence);
        }

        private void GoToMainMenu()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
            AdsHelper.Instance.Interstitial.Show("POSITION_BACK_BUTTON");
        }

        private void CityTimeInfluence()
        {
            CityHelper.CreateCityNotification();
        }

        /// <summary>
        /// Calls UpdateView first, the same step the Save button performs, and then serializes the
        /// state. Double quotes become single quotes in both the log and the saved file. The timer
        /// export also strips backslashes.
        /// </summary>
        private void ExportView()
        {
            CityBuilderGameLogic.UpdateView();

            Log.Debug(JsonConvert.SerializeObject(UserModel.Instance.UserProfileVo.CityBuilderState).Replace("\"", "'"));

            FileSaveHelper.Save("ExportCity_Buildings.txt", JsonConvert.SerializeObject(UserModel.Instance.UserProfileVo.CityBuilderState).Replace("\"", "'"));



            Dictionary<string, TimerInfoVO> _cityTimers = new Dictionary<string, TimerInfoVO>();
            // Collects the timer of each income building. If an id is in both the expired and the
            // running timers, the running entry wins because it is written second. Ids found in
            // neither are left out.
            if (UserModel.Instance.UserProfileVo.CityBuilderState._IncomeBuildingVOs.Count > 0)
            {
                for (int i = 0; i < UserModel.Instance.UserProfileVo.CityBuilderState._IncomeBuildingVOs.Count; i++)
                {
                    IncomeBuildingVO _built = UserModel.Instance.UserProfileVo.CityBuilderState._IncomeBuildingVOs[i];

                    string _timerID = _built.TimerUniqId;

                    if (UserModel.Instance.UserProfileVo.TimeManagerState._ExpiredTimer.ContainsKey(_timerID))
                    {
                        _cityTimers[_timerID] = UserModel.Instance.UserProfileVo.TimeManagerState._ExpiredTimer[_timerID];
                    }
                    if (UserModel.Instance.UserProfileVo.TimeManagerState._RunningTimer.ContainsKey(_timerID))
                    {
                        _cityTimers[_timerID] = UserModel.Instance.UserProfileVo.TimeManagerState._RunningTimer[_timerID];
                    }
                }
            }

            Log.Debug("========================= TIME EVENTS ==================================");
            Log.Debug(JsonConvert.SerializeObject(_cityTimers).Replace("\"", "'").Replace("\\",string.Empty));
            FileSaveHelper.Save("ExportCity_Timers.txt", JsonConvert.SerializeObject(_cityTimers).Replace("\"", "'").Replace("\\", string.Empty));
        }



        /// <summary>
        /// Each branch runs ClearView, then ViewMode, then Load, so the old buildings are removed
        /// before the mode changes and the new city is drawn. Setting the containers here is also
        /// re-applied by Update every frame.
        /// </summary>
        public void ShowFriendsView(bool show, CityBuilderStorageVO storageVo)
        {
            if (show == true)
            {
                CityBuilderGameLogic.ClearView();
                CityBuilderGameLogic.ViewMode(CityBuilderScene.ViewModeType.VIEW);
                CityBuilderGameLogic.Load(storageVo);
                _NormalContainer.SetActive(false);
                _FriendsContainer.gameObject.SetActive(true);

            }
            else
            {
                CityBuilderGameLogic.ClearView();
                CityBuilderGameLogic.ViewMode(CityBuilderScene.ViewModeType.NORMAL);
                CityBuilderGameLogic.Load(UserModel.Instance.UserProfileVo.CityBuilderState);
                _NormalContainer.gameObject.SetActive(true);
                _FriendsContainer.gameObject.SetActive(false);

            }

            m_friedsView = show;
        }

        /// <summary>
        /// Runs every frame, so _NormalContainer stays hidden during preview mode or the friends
        /// view, whatever other code sets.
        /// </summary>
        protected override void Update()
        {
            if (CityBuilderGameLogic.IsPreviewMode() || m_friedsView == true)
            {
                _NormalContainer.SetActive(false);
            }
            else
            {
                _NormalContainer.SetActive(true);
            }
        }



        /// <summary>
        /// The city is loaded only once, but the shop notification count and the banner refresh are
        /// redone on every Init call.
        /// </summary>
        public override void Init()
        {
            base.Init();

            if (m_inicialized == false)
            {
                CityBuilderGameLogic.Load(UserModel.Instance.UserProfileVo.CityBuilderState);
                m_inicialized = true;
            }

            // The badge number is the count of _NewPointerShiftDefinition entries in the storage
            // from BuildingFactory.
            _ShopButton.SetNotifications(BuildingFactory.GetStorage()._NewPointerShiftDefinition.Count);

            BannerControler.Instance.Refresh();
        }
    }

}
