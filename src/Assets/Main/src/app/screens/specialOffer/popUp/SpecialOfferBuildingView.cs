/*
 * Popup that sells one building, either a castle or an airport, as a special offer. On the first
 * Init, ChooseBuilding picks the building, shows its container, sets the product id and price
 * text, and reports a "show" event. On a successful purchase, BuyClick switches to the city
 * builder if needed and closes the popup. After a short delay it places the building through
 * CityBuilderGameLogic and credits the profile with each currency amount of that building's price.
 * Closing instead opens WatchAdRewardPopup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils;
using System.Reflection;
using System;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.specialOffer;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [Assets.External_Assets.Utils.EditorAtributes.ScreenViewPath("SpecialOffer/SpecialOfferBuildingPopup")]
    public class SpecialOfferBuildingView : ScreenView
    {
        /// <summary>
        /// Product id for the chosen building, set in ChooseBuilding; it is null until then, yet
        /// the purchase call and every analytics event read it.
        /// </summary>
        string PRODUCT;
        string SPECIAL_OFFER_ID = "buildingOffer";

        public enum BuildingType
        {
            Airport,
            Castle
        }

        public GameObject Panel;

        public Button CloseButton;
        public Button BuyButton;

        public Text _PriceText;

        [SerializeField] GameObject airportContainer;
        [SerializeField] GameObject castleContainer;
        [SerializeField] InComeScript inComeScript;
        /// <summary>
        /// Definition id chosen by ChooseBuilding; the delayed purchase callback reads it when it
        /// runs, not when Buy was clicked.
        /// </summary>
        string currentBuildingType;
        /// <summary>
        /// Set on the first Init and never cleared, so later Init calls on the same instance keep
        /// the earlier building, product and price text and send no new "show" event, while
        /// AddImpressionBuySomething still runs each time.
        /// </summary>
        bool _sessionChoiceLock;
        protected override void Awake()
        {
            base.Awake();

            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
        }

        public override void Init()
        {
            base.Init();
            ProfileHelper.AddImpressionBuySomething();
            if (!_sessionChoiceLock)
            {
                _sessionChoiceLock = true;
                ChooseBuilding();
            }
        }

        private void ChooseBuilding()
        {
            EnableAllBuildings(false);

            // Castle is the default while another castle can still be built; otherwise airport,
            // which is also the result when neither can be built.
            currentBuildingType = CanBeBuilded("BuildingCastle") ?
                                            "BuildingCastle" : "BuildingAirport";

            bool canSelectRandom = CanBeBuilded("BuildingCastle") && CanBeBuilded("BuildingAirport");

            // Only when both are buildable: castle wins if Random.value is at least
            // ChanceToShowCastleBuilding, e.g. chance 0.3 with roll 0.5 gives castle, roll 0.2
            // gives airport.
            if (canSelectRandom)
                currentBuildingType = UnityEngine.Random.value >= AllDefinitions.InAppPurchases.ChanceToShowCastleBuilding ?
                "BuildingCastle" : "BuildingAirport";

            switch (currentBuildingType)
            {
                case "BuildingAirport":
                    PRODUCT = "OFFER_BUILDING_1";

                    InComeBuildingDefinition airportDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>("BuildingAirport");
                    inComeScript.SetShopInComeDefinition(airportDefinition, false);

                    airportContainer.SetActive(true);
                    break;
                case "BuildingCastle":
                    PRODUCT = "OFFER_BUILDING_0";

                    InComeBuildingDefinition castleDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>("BuildingCastle");
                    inComeScript.SetShopInComeDefinition(castleDefinition, false);

                    castleContainer.SetActive(true);
                    break;
                default:
                    break;
            }

            // Looked up by the PRODUCT the switch just set, so the price text matches the visible
            // container.
            PurchaseHelper.PriceInfo priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(PRODUCT);

            AnalyticsWrapper.TrackOfferConversion(GetNameAnalytics(), PRODUCT, "show");

            _PriceText.text = priceInfo.Price;
        }

        void EnableAllBuildings(bool enabled)
        {
            airportContainer.SetActive(enabled);
            castleContainer.SetActive(enabled);
        }

        /// <summary>
        /// True while the city holds fewer copies of the building than its _TimesBuy limit, e.g.
        /// limit 1 with one already placed gives false.
        /// </summary>
        private bool CanBeBuilded(string definitionId)
        {
            int buildCount = Assets.Main.src.app.screens.cityBuilder.def.CityHelper.GetCount(definitionId);
            BuildingDefinition def = BuildingFactory.GetDefinition<BuildingDefinition>(definitionId);
            return buildCount < def._TimesBuy;
        }

        void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(GetNameAnalytics() + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetNameAnalytics(), PRODUCT, "click");

            // Everything below runs only on success; on failure the popup stays open and no "buy"
            // event is sent.
            SpecialOfferManager.Instance.BuySpecialOffer(PRODUCT, SPECIAL_OFFER_ID, (gameProcutId, success) =>
            {
                if (!success) return;

                AnalyticsWrapper.TrackOfferConversion(GetNameAnalytics(), PRODUCT, "buy");

                // The building is placed in the city builder, so switch to it when another screen
                // is current.
                if (!ScreenHolder.Instance._currentScreenItem.IsScreen<CityBuilderScreenView>())
                {
                    ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
                }

                // Deferred by 0.15 s, so it runs after the screen switch and after the
                // CloseLastPopup call below, which executes first. Inside: enter preview mode, buy
                // the chosen building, then refresh the view.
                CallBackManager.Instance.AddCallBack(0.15f,
                () =>
                {
                    CityBuilderGameLogic.Instance.PreviewModeActive();
                    var instanceId = CityBuilderGameLogic.Instance.BuyBuilding(currentBuildingType);
                    CityBuilderGameLogic.Instance.UpdateView();

                    // The definition is found by the new instance id, and each currency amount in
                    // its price is added to the profile.
                    BuildingDefinition buildingDefinitionByUniqId = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(instanceId);
                    foreach (Currency item in buildingDefinitionByUniqId.GetBuildingPrice())
                    {
                        ProfileHelper.AddCurrencyById(item._CurrencyId, item._Value);
                    }

                    // Invokes the accept button's click handlers directly, confirming placement
                    // without player input.
                    CityBuilderGameLogic.Instance._AcceptBuilding._AcceptNewBuilding.onClick.Invoke();
                });

                ScreenHolder.Instance.CloseLastPopup(true);
            });
        }

        /// <summary>
        /// Declining closes this popup and opens WatchAdRewardPopup in its place.
        /// </summary>
        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(GetNameAnalytics() + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup(false);

            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>();
        }

        public override void FadeIn()
        {
            // From() makes the panel start 800 units up on local Y and ease back to its laid-out
            // position over 0.4 s, after a 0.2 s delay.
            Panel.transform.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {

        }

        /// <summary>
        /// Gives e.g. "SpecialOfferBuildingView/OFFER_BUILDING_0"; before ChooseBuilding it ends
        /// with the slash alone.
        /// </summary>
        string GetNameAnalytics()
        {
            return GetType().Name + "/" + PRODUCT;
        }

    }
}
