/*
 * Runs the city-building screen as a scene-wide singleton. Awake wires up the accept and cancel
 * buttons and the scene signals. Buy, accept, upgrade, repair and sell actions then go through
 * BuildingOperations for scene objects, BuildingFactory for definitions and stored records, and
 * BuildingDefinitionManazer and BuildingNotificationManazer for per-building extras. Buying takes
 * two steps: TryToBuyBuilding checks the price and places a preview, and the price is charged only
 * when the accept button calls BuildingAccepted; cancelling removes the preview with no credit.
 * Each finished change calls UpdateView to copy scene positions into the stored records and
 * dispatches SIGNAL_TIME_INFLUENCE, while Update ticks both managers every frame and shows the
 * infobox and accept panel.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Assets.Main.src.app.screens.cityBuilder
{
    public class CityBuilderGameLogic : MonoBehaviour
    {
        /// <summary>
        /// Empty JSON object, used as the starting value for city timers.
        /// </summary>
        public static String DEFAULT_CITY_TIMERS = "{}";

        /// <summary>
        /// Starting city state as JSON with single-quoted strings: nine building records at level
        /// 1, four of them marked destroyed, plus the definition list with unlock values.
        /// UniqIdCounter is 15, above every numeric suffix already used in the records (the highest
        /// is 11). BuyBuilding appends this counter to the definition id, so starting from this
        /// state it produces no duplicate UniqId.
        /// </summary>
        public static String DEFAULT_CITY = "{ \'UniqIdCounter\':15,'_BuildingVOs':[{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':true,'CurrentCourse':20,'SpentExtraCurrency':0,'LayerIndex':0,'LocalPositionX':21.0000153,'OrderInLayer':2.74700022,'RecountCourse':true,'UniqId':'BuildingBank-1','BuildingDefinitionId':'BuildingBank'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':true,'CurrentCourse':20,'SpentExtraCurrency':0,'LayerIndex':1,'LocalPositionX':-154.5,'OrderInLayer':2.7390008,'RecountCourse':true,'UniqId':'BuildingChurch-2','BuildingDefinitionId':'BuildingChurch'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':true,'CurrentCourse':20,'SpentExtraCurrency':0,'LayerIndex':0,'LocalPositionX':-284.203156,'OrderInLayer':2.7390008,'RecountCourse':true,'UniqId':'BuildingSaloon-3','BuildingDefinitionId':'BuildingSaloon'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':true,'CurrentCourse':20,'SpentExtraCurrency':0,'LayerIndex':1,'LocalPositionX':191.277786,'OrderInLayer':2.736001,'RecountCourse':true,'UniqId':'BuildingStore-4','BuildingDefinitionId':'BuildingStore'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':false,'CurrentCourse':0,'SpentExtraCurrency':1,'LayerIndex':0,'LocalPositionX':-110.969414,'OrderInLayer':0.75,'RecountCourse':true,'UniqId':'DecorBushInBloom-7','BuildingDefinitionId':'DecorBushInBloom'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':false,'CurrentCourse':0,'SpentExtraCurrency':3,'LayerIndex':1,'LocalPositionX':-261.498871,'OrderInLayer':0.7270003,'RecountCourse':true,'UniqId':'DecorLeafyTree2-8','BuildingDefinitionId':'DecorLeafyTree2'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':false,'CurrentCourse':0,'SpentExtraCurrency':5,'LayerIndex':0,'LocalPositionX':169.79425,'OrderInLayer':0.747000039,'RecountCourse':true,'UniqId':'DecorTauntPoplar-9','BuildingDefinitionId':'DecorTauntPoplar'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':false,'CurrentCourse':0,'SpentExtraCurrency':1,'LayerIndex':0,'LocalPositionX':-165.770142,'OrderInLayer':0.748,'RecountCourse':true,'UniqId':'DecorGreenBush-10','BuildingDefinitionId':'DecorGreenBush'},{'CurrentBuildingLevel':1,'CurrentPointerOffset':0,'RecomendPointerOffset':0,'IsDestoroyed':false,'CurrentCourse':0,'SpentExtraCurrency':2,'LayerIndex':1,'LocalPositionX':293.11554,'OrderInLayer':0.738000154,'RecountCourse':true,'UniqId':'DecorThuja-11','BuildingDefinitionId':'DecorThuja'}],'_IncomeBuildingVOs':[],'_FireworksBuildingVOs':[],'_BuildingDefinitionVOs':[{'PointerOffset':0,'UnlockCourse':20,'RecountCourse':true,'BuildingDefinitionId':'BuildingBank'},{'PointerOffset':0,'UnlockCourse':20,'RecountCourse':true,'BuildingDefinitionId':'BuildingChurch'},{'PointerOffset':0,'UnlockCourse':20,'RecountCourse':true,'BuildingDefinitionId':'BuildingSaloon'},{'PointerOffset':0,'UnlockCourse':20,'RecountCourse':true,'BuildingDefinitionId':'BuildingStore'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingSheriff'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingWildWest'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingGlitterGirls'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingShip'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingParisBalloon'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingRockCafe'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingLVTower'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingHauntedMill'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingCircusHotel'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingBigEye'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingHotelBellagio'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingChinaRed'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingChinaYellow'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingChinaDevil'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingChinaSand'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingChinaRoundTemple'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingChinaGoldTemple'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingChinaLotosTemple'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingLilaDome'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingCrystalHouse'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingYellowGallery'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingGlassHouse'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingFuturum'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingOyaSuperMarket'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingBigOneMarket'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingStatueOfLiberty'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingEiffelTower'},{'PointerOffset':0,'UnlockCourse':10,'RecountCourse':false,'BuildingDefinitionId':'BuildingEmeraldPyramid'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingSwissReBuilding'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingColoseum'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingImperialHotel'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'BuildingBurjAlArab'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorBalanceStones'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorBigStatue'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorBilboard'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorBushInBloom'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorCityBench'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorClassicalFountain'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorColumn1'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorColumn2'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorColumn3'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorDestinationArrows'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorDumpster1'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorDumpster2'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorGlassFence'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorGreenBench'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorGreenBush'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorHydrant'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorLeafyTree1'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorLeafyTree2'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorMediumFence'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorMiniLamp'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorModernBench'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorPalmTree'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorPhoneBooth'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorSmallFence'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorSmallFountain'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorStreetLamp'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorStreetLampFloor'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorTauntPoplar'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorThuja'},{'PointerOffset':0,'UnlockCourse':0,'RecountCourse':true,'BuildingDefinitionId':'DecorWhiteBench'}],'_NewPointerShiftDefinition':[],'_NewPointerShiftBuildingOnScene':[],'LastWheelLvl':0,'LastCityLvl':1}";
        /// <summary>
        /// Selects how SellBuilding settles a removal.
        /// </summary>
        public enum SellType
        {
            /// <summary>
            /// For a preview that was never paid for: the build price is shown as floating text,
            /// but nothing is credited.
            /// </summary>
            CANCEL,
            /// <summary>
            /// Credits the sell value from CityHelper to currency id 1 and reports the sale to
            /// analytics.
            /// </summary>
            SELL_PRICE
        }


        /// <summary>
        /// Assigned in Awake, so it is null until this component has woken.
        /// </summary>
        public static CityBuilderGameLogic Instance;

        /// <summary>
        /// Holds the building objects, layers, selection and view mode; Awake needs it assigned
        /// before it runs.
        /// </summary>
        public CityBuilderScene _CityBuilderScene;

        /// <summary>
        /// Panel with the accept and cancel buttons; Update enables it only in preview mode.
        /// </summary>
        public AcceptBuilding _AcceptBuilding;
        /// <summary>
        /// Created in Awake from _CityBuilderScene and shared with both managers.
        /// </summary>
        public BuildingOperations m_BuildingOperations;
        /// <summary>
        /// Dispatched after accept, upgrade and sell, and also whenever BuildingDefinitionManazer's
        /// signal of the same name fires.
        /// </summary>
        public Signal SIGNAL_TIME_INFLUENCE = new Signal();

        /// <summary>
        /// The infobox Update chose for the current selection. It keeps its last value after
        /// deselection, and Update then hides it.
        /// </summary>
        private AInfoBoxBuilding m_CurrentInfoBox;
        private AInfoBoxBuilding m_InfoBoxClassic;
        /// <summary>
        /// One lazily created infobox per InfoboxType, reused for every building of that type.
        /// </summary>
        private Dictionary<BuildingDefinition.InfoboxType, AInfoBoxBuilding> m_InicializedInfoboxes = new Dictionary<BuildingDefinition.InfoboxType, AInfoBoxBuilding>();

        void Awake()
        {
            Instance = this;

            // Created before the managers are set up because SetReferencies and Init both receive
            // it.
            m_BuildingOperations = new BuildingOperations(_CityBuilderScene);
            BuildingDefinitionManazer.Instance.SetReferencies(_CityBuilderScene, m_BuildingOperations, this);
            // Forwards the manager's signal so listeners only need to subscribe here.
            BuildingDefinitionManazer.Instance.SIGNAL_TIME_INFLUENCE.AddListener(SIGNAL_TIME_INFLUENCE.Dispatch);
            BuildingNotificationManazer.Init(m_BuildingOperations);
            // The id is read at click time, so accept acts on whatever building is selected when
            // the button is pressed.
            _AcceptBuilding._AcceptNewBuilding.onClick.AddListener(delegate { BuildingAccepted(_CityBuilderScene.CurrentSelected()._UniqId); });
            _AcceptBuilding._CancelNewBuilding.onClick.AddListener(delegate { CancelPreview(); });
            // Deselecting or repositioning a building writes its new layer, order and x position
            // back to its record.
            _CityBuilderScene.UNSELECTED.AddListener(UpdateView);
            _CityBuilderScene.SET_POSITION.AddListener(UpdateView);
        }
        
        /// <summary>
        /// Leaves preview mode and discards the previewed building without charging or refunding
        /// anything.
        /// </summary>
        public void CancelPreview()
        {
            SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingCancel);

            BuildingDefinitionManazer.Instance.ViewMode(false);
            BuildingNotificationManazer.Instance.ViewMode(false);

            // Read before the view mode switch so that the removal targets the previewed building
            // even if the switch changes the selection.
            String tempId = _CityBuilderScene.CurrentSelected()._UniqId;
            _CityBuilderScene.ViewMode(CityBuilderScene.ViewModeType.NORMAL);
            // CANCEL credits nothing because TryToBuyBuilding only checked the price; it is paid
            // in BuildingAccepted.
            SellBuilding(tempId, SellType.CANCEL);
        }

        /// <summary>
        /// Starts a purchase if the definition's price can be paid, or opens NoExtraCurrencyView
        /// and returns false otherwise.
        /// </summary>
        public bool TryToBuyBuilding(String buildingDefinitionId)
        {
            BuildingDefinition bd = BuildingFactory.GetDefinition<BuildingDefinition>(buildingDefinitionId);
            List<Currency> bprice = bd.GetBuildingPrice();
            // Only affordability is checked here; the currency is deducted later, when the player
            // accepts.
            if (bprice.CanBuy() == true)
            {
                SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingBuy);
                // Preview mode is entered before the building is created, so the new building
                // appears inside the preview.
                PreviewModeActive();
                BuyBuilding(buildingDefinitionId);
                UpdateView();
                return true;
            }
            else
            {
                ScreenHolder.Instance.ShowScreen<NoExtraCurrencyView>();
                return false;
            }
        }

        public void PreviewModeActive()
        {
            _CityBuilderScene.ViewMode(CityBuilderScene.ViewModeType.PREVIEW_BUILDING);
            BuildingDefinitionManazer.Instance.ViewMode(true);
            BuildingNotificationManazer.Instance.ViewMode(true);
        }

        /// <summary>
        /// Creates a scene building for the definition under a fresh unique id and returns that id.
        /// </summary>
        public String BuyBuilding(string definitionId)
        {
            String buildingId = definitionId;
            String connectSeporator = "-";
            // Post-increment: with UniqIdCounter at 15 and definitionId "BuildingBank", the id is
            // "BuildingBank-15" and the counter becomes 16.
            String newFullId = buildingId + connectSeporator + (UserModel.Instance.UserProfileVo.CityBuilderState.UniqIdCounter++);
            m_BuildingOperations.CreateNewBuilding(newFullId, definitionId);
            return newFullId;
        }

        /// <summary>
        /// Completes a purchase started by TryToBuyBuilding. It charges the price, leaves preview
        /// mode, registers the building with the definition manager, selects and animates it, and
        /// refreshes courses, progress tracking and upgrade recommendations.
        /// </summary>
        private void BuildingAccepted(String uniqId)
        {
            /************************ BUILDING CUSTOM EVENTS ***************************/
            BuildingDefinition buildingDefinition = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(uniqId);
            BuildingVO buildingVo = BuildingFactory.GetVO<BuildingVO>(uniqId);
            // This is the point where the purchase is actually charged.
            buildingDefinition.GetBuildingPrice().Buy();
            // SpentExtraCurrency accumulates the currency id 1 amount of every price paid;
            // upgrades and repairs add to it too.
            buildingVo.SpentExtraCurrency += buildingDefinition.GetBuildingPrice().CurrencyGetValue(1);
            /************************ BUILDING CUSTOM EVENTS ***************************/
            SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingUpgrade);

            // Both managers and the scene return to normal mode before the new building is
            // registered and selected.
            BuildingDefinitionManazer.Instance.ViewMode(false);
            BuildingNotificationManazer.Instance.ViewMode(false);
            _CityBuilderScene.ViewMode(CityBuilderScene.ViewModeType.NORMAL);

            // The definition manager entry is created only on accept, not when the preview is
            // placed.
            BuildingDefinitionManazer.Instance.Create(uniqId);
            Building tempBuilding = _CityBuilderScene.SelectBuilding(m_BuildingOperations.GetBuilding(uniqId));
            tempBuilding.AnimateNewDeploy();
            // Accept particles are parented to the building's layer so that they share its local
            // coordinate space.
            ParticleSystem ps = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>(BuildingFactory.ParticlesBuildingAccept);
            ps.transform.SetParent(_CityBuilderScene._Layers[tempBuilding._LayerIndex].gameObject.transform);

            var newParticlesPosition = tempBuilding.transform.localPosition;
            // Raises z by one relative to the building's local position within that layer.
            newParticlesPosition.z += 1;
            ps.transform.localPosition = newParticlesPosition;
            // Course values are recounted once the accepted building is part of the city.
            BuildingFactory.RecountCourcesBuilding();
            CityStatusProgressSingleton.Instance._CityStatusProgress.SetTrackingBuilding(tempBuilding);
            CityStatusProgressSingleton.Instance._CityStatusProgress.AnimateBuildingCollect();

            BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendUpgrade>().RefreshRecomendUpgrade();
           
     
            AnalyticsWrapper.TrackBuildingOperation("buy", buildingVo, buildingDefinition);
            SIGNAL_TIME_INFLUENCE.Dispatch();
            UpdateView();

        }


        /// <summary>
        /// Repairs a destroyed building or raises a standing building by one level, if the price
        /// can be paid. Returns false and changes nothing when it cannot be afforded, and unlike
        /// TryToBuyBuilding it opens no screen.
        /// </summary>
        public bool TryToUpgradeBuilding(String uniqId)
        {
            BuildingVO buildingVo = BuildingFactory.GetVO<BuildingVO>(uniqId);
            BuildingDefinition buildingDefinition = BuildingFactory.GetDefinition<BuildingDefinition>(buildingVo.BuildingDefinitionId);
            // A destroyed building costs its full build price to repair; otherwise the upgrade
            // price depends on the current level and the recommended pointer offset.
            List<Currency> bprice = buildingVo.IsDestoroyed ? buildingDefinition.GetBuildingPrice() : buildingDefinition.GetBuildingUpgradePrice(buildingVo.CurrentBuildingLevel, buildingVo.RecomendPointerOffset);

            if (bprice.CanBuy() == true)
            {
                SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.UpgradeButton);

                bprice.Buy();
                // The spent amount is recorded before the record changes, so it reflects the price
                // just paid.
                buildingVo.SpentExtraCurrency += bprice.CurrencyGetValue(1);

                // Captured before the flag is cleared below, so the scene update and analytics
                // still know this was a repair.
                bool repairBuilding = buildingVo.IsDestoroyed;
                if (buildingVo.IsDestoroyed == true)
                {
                    // A repair keeps the level unchanged and only restores the building and asks
                    // for a course recount.
                    buildingVo.IsDestoroyed = false;
                    buildingVo.RecountCourse = true;
                }
                else
                {
                    // An upgrade adds one level and adopts the recommended offset, the same one
                    // that priced this upgrade, as the current offset.
                    buildingVo.CurrentBuildingLevel++;
                    buildingVo.CurrentPointerOffset = buildingVo.RecomendPointerOffset;
                    buildingVo.RecountCourse = true;
                }
                // The record is updated first so that the manager and the scene rebuild from the
                // new level or repaired state.
                BuildingDefinitionManazer.Instance.Upgrade(uniqId);
                Building b = m_BuildingOperations.UpgradeBuilding(uniqId, buildingDefinition._BuildingDefinitionId, repairBuilding);
                BuildingFactory.RecountCourcesBuilding();
                CityStatusProgressSingleton.Instance._CityStatusProgress.SetTrackingBuilding(b);
                BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendUpgrade>().RefreshRecomendUpgrade();
                AnalyticsWrapper.TrackBuildingOperation(repairBuilding ? "repair" : "upgrade", b._BuildingVo, buildingDefinition);
                UpdateView();
                SIGNAL_TIME_INFLUENCE.Dispatch();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Removes a building from the definition manager, the scene and notifications, shows a
        /// currency amount above it and deletes its stored record. The Building object b is still
        /// read after RemoveBuilding for its definition id, record and position, and the record is
        /// deleted only after analytics has read it.
        /// </summary>
        public void SellBuilding(String uniqId, SellType sellType)
        {
            BuildingDefinitionManazer.Instance.Remove(uniqId);
            Building b = m_BuildingOperations.GetBuilding(uniqId);
            m_BuildingOperations.RemoveBuilding(b);
            BuildingNotificationManazer.Instance.RemoveBuilding(uniqId);

            BuildingDefinition bd = BuildingFactory.GetDefinition<BuildingDefinition>(b._BuildingDefinitionId);
            // Computed for both types; for CANCEL it is replaced with the full build price, which
            // is displayed only.
            long value = CityHelper.GetSellValue(uniqId, false);
            if (sellType == SellType.CANCEL)
            {
                value = bd.GetBuildingPrice().CurrencyGetValue(1);
            }
            else if (sellType == SellType.SELL_PRICE)
            {
                ProfileHelper.AddCurrencyById(1, value);
                AnalyticsWrapper.TrackBuildingOperation("sell", b._BuildingVo, bd, 0L, value);
            }

            Vector3 toPosition = b.transform.position;
            // The floating amount starts 20% of the building's height above its position.
            toPosition.y += b.Height() * 0.2f;
            AnimateCurrencyInfo(value, 1, toPosition);
            BuildingFactory.RemoveVO<BuildingVO>(uniqId);
            UpdateView();
            SIGNAL_TIME_INFLUENCE.Dispatch();
        }

        /// <summary>
        /// Spawns a text prefab on the GUI layer that rises 30 units over 3 seconds. It fades out
        /// from second 1 to second 3 and is then removed from the layer and destroyed.
        /// </summary>
        public void AnimateConsoleText(String value, Vector3 position, int size, uint? color = null)
        {
            GameObject go = LoadResourcesCache.Instance.LoadAndInit<GameObject>(BuildingFactory.PrefabBuildingConsoleteText);
            _CityBuilderScene.AddGraphicsGuiLayer(go);
            go.GetComponent<Text>().fontSize = size;
            // With no color given, the prefab's own text color is kept.
            if (color.HasValue == true)
            {
                go.GetComponent<Text>().color = color.Value.UIntToColor();
            }
            go.GetComponent<Text>().text = String.Format(value);
            // z is set to 0 so the text sits on the GUI plane whatever depth the source position
            // had.
            go.transform.position = new Vector3(position.x, position.y, 0);
            go.transform.DOMoveY(position.y + 30, 3f);
            // A copy of the current color with alpha 0, so the tween changes only transparency.
            var color2 = go.GetComponent<Text>().color;
            color2.a = 0.0f;
            go.GetComponent<Text>().DOColor(color2, 2.0f).SetDelay(1f).OnComplete(delegate
                {
                    _CityBuilderScene.RemoveGraphicsGuiLayer(go);
                    Destroy(go);
                }
            );
        }

        /// <summary>
        /// Same floating effect for a currency amount. The fade starts at 2 seconds and lasts 2
        /// seconds, so the text stops rising at 3 seconds and is destroyed at 4.
        /// </summary>
        public void AnimateCurrencyInfo(long value, int currencyId, Vector3 position)
        {
            CurrencyText currencyText = LoadResourcesCache.Instance.LoadAndInit<CurrencyText>(BuildingFactory.PrefabBuildingCurrencyText);
            currencyText.SetCurrency(value, currencyId);
            _CityBuilderScene.AddGraphicsGuiLayer(currencyText.gameObject);
            currencyText.gameObject.transform.position = new Vector3(position.x, position.y, 0);
            currencyText.gameObject.transform.DOMoveY(position.y + 30, 3f);
            // The target is white with alpha 0, so tinted text also shifts toward white while it
            // fades.
            DOTween.To(() => currencyText.color, x => currencyText.color = x, new Color(1, 1, 1, 0) { a = 0.0f }, 2f).SetDelay(2).OnComplete(delegate
                {
                    _CityBuilderScene.RemoveGraphicsGuiLayer(currencyText.gameObject);
                    Destroy(currencyText.gameObject);
                }
            );
        }

        /// <summary>
        /// Copies each scene building's layer, order and local x into its record so the stored
        /// state matches the scene. It only writes records and changes nothing in the scene.
        /// </summary>
        public void UpdateView()
        {
            for (int i = 0; i < _CityBuilderScene._Building.Count; i++)
            {
                Building b = _CityBuilderScene._Building[i];
                b._BuildingVo.LayerIndex = b._LayerIndex;
                b._BuildingVo.OrderInLayer = b._OrderInLayer;
                b._BuildingVo.LocalPositionX = b._LocalPositionX;
            }
        }

        /// <summary>
        /// Storage is handed to BuildingFactory before any view is built. The scene objects are
        /// then created from the records, and only after that is each record's id loaded into the
        /// definition manager, in list order.
        /// </summary>
        public void Load(CityBuilderStorageVO storageVo)
        {
            BuildingFactory.SetStorage(storageVo);
            List<BuildingVO> buildingVOs = storageVo._BuildingVOs;
            m_BuildingOperations.LoadView(buildingVOs);

            for (int i = 0; i < storageVo._BuildingVOs.Count; i++)
            {
                BuildingVO item = storageVo._BuildingVOs[i];
                BuildingDefinitionManazer.Instance.Load(item.UniqId);
            }
        }

        /// <summary>
        /// The managers are switched on only for VIEW. PreviewModeActive turns them on for preview
        /// by itself, so calling this method with PREVIEW_BUILDING leaves them off.
        /// </summary>
        public void ViewMode(CityBuilderScene.ViewModeType viewMode)
        {
            _CityBuilderScene.ViewMode(viewMode);
            BuildingDefinitionManazer.Instance.ViewMode(viewMode == CityBuilderScene.ViewModeType.VIEW);
            BuildingNotificationManazer.Instance.ViewMode(viewMode == CityBuilderScene.ViewModeType.VIEW);
        }

        /// <summary>
        /// Clears scene buildings and both managers' views; the stored records in BuildingFactory
        /// are not touched here.
        /// </summary>
        public void ClearView()
        {
            m_BuildingOperations.ClearView();
            BuildingDefinitionManazer.Instance.ClearView();
            BuildingNotificationManazer.Instance.ClearView();
        }

        void Update()
        {
            BuildingDefinitionManazer.Instance.Update();
            BuildingNotificationManazer.Instance.Update();
            // The infobox type comes from the selected building's definition; the first building
            // of each type creates that box, parented to this object.
            if (_CityBuilderScene.IsSelected() == true)
            {
                BuildingDefinition bd = BuildingFactory.GetDefinition<BuildingDefinition>(_CityBuilderScene.CurrentSelected()._BuildingDefinitionId);
                BuildingDefinition.InfoboxType infoboxt = bd._InfoboxType;
                if (m_InicializedInfoboxes.ContainsKey(infoboxt) == false)
                {
                    AInfoBoxBuilding infob = BuildingFactory.CreateInfoBox(infoboxt);
                    infob.gameObject.transform.SetParent(transform, false);
                    // Created inactive; the visibility check further down decides whether it is
                    // shown.
                    infob.gameObject.SetActive(false);
                    m_InicializedInfoboxes[infoboxt] = infob;
                }

                m_CurrentInfoBox = m_InicializedInfoboxes[infoboxt];

                // Hides any other active infobox, so at most one is visible when the selection
                // changes type.
                foreach (KeyValuePair<BuildingDefinition.InfoboxType, AInfoBoxBuilding> pair in m_InicializedInfoboxes)
                {
                    if (pair.Value.gameObject.activeSelf == true && m_CurrentInfoBox != pair.Value)
                    {
                        pair.Value.gameObject.SetActive(false);
                    }
                }
            }

            if (m_CurrentInfoBox != null)
            {
                // Shown only while a building is selected, the scene is not moving and no preview
                // is active.
                if (_CityBuilderScene.IsMoving() == false && _CityBuilderScene.IsSelected() == true && IsPreviewMode() == false)
                {
                    // Half the design canvas size; positions are computed in design units and
                    // multiplied by the canvas scale.
                    float tx = CanvasScalerCustom.DEFAULT_WIDTH * 0.5f;
                    float ty = CanvasScalerCustom.DEFAULT_HEIGHT * 0.5f;
                    float canvasScaleX = CanvasScalerCustom.Instance._CanvasScaleX;
                    float canvasScaleY = CanvasScalerCustom.Instance._CanvasScaleY;

                    // If a left-anchored box would overlap the building's left edge, the box goes
                    // to the right instead. Example at scale 1 with tx 400 and box width 200: a
                    // building at x -150 that is 200 wide has its left edge at -250, which is
                    // below -200, so the box is placed at x 199.
                    if (_CityBuilderScene.CurrentSelected().transform.position.x - _CityBuilderScene.CurrentSelected().Width() * _CityBuilderScene.CurrentSelected().transform.lossyScale.x * 0.5f < (-tx + m_CurrentInfoBox.GetWidth()) * canvasScaleX)
                    {
                        m_CurrentInfoBox.gameObject.transform.position = new Vector3((tx - m_CurrentInfoBox.GetWidth() - 1f) * canvasScaleX, (ty - 60) * canvasScaleY, _CityBuilderScene.CurrentSelected().transform.position.z);
                    }
                    else
                    {
                        // Default placement is 5 units in from the left edge; in both cases the
                        // box sits 60 units below the top.
                        m_CurrentInfoBox.gameObject.transform.position = new Vector3((-tx + 5) * canvasScaleX, (ty - 60) * canvasScaleY, _CityBuilderScene.CurrentSelected().transform.position.z);
                    }
                    // SetInfo runs every frame while the box is visible, so the box keeps up with
                    // changes to the selected record.
                    m_CurrentInfoBox.SetInfo(_CityBuilderScene.CurrentSelected()._UniqId);
                    m_CurrentInfoBox.gameObject.SetActive(true);
                }
                else
                {
                    m_CurrentInfoBox.gameObject.SetActive(false);
                }
            }

            // The accept panel follows the scene's view mode each frame instead of being toggled
            // by the buy and accept calls.
            if (IsPreviewMode() == true)
            {
                _AcceptBuilding.gameObject.SetActive(true);
            }
            else
            {
                _AcceptBuilding.gameObject.SetActive(false);
            }
        }

        public bool IsPreviewMode()
        {
            return _CityBuilderScene.GetViewMode() == CityBuilderScene.ViewModeType.PREVIEW_BUILDING;
        }
    }
}
