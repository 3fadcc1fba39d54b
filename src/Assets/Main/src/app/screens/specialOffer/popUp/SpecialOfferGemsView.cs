/*
 * Popup for the gems offer, with a live countdown. Init loads the current products for CATEGORY
 * and reports "show" for the first one. It fills the price and pre-sale price from that product's
 * localized price info. The amount text comes from EXTRA_CURRENCY_OFFER_CURRENCY_BY_LEVEL looked
 * up by player level, not from the price info. Buy sends that first product and SPECIAL_OFFER_ID
 * to SpecialOfferManager and reports "buy" only on success, while Close closes the popup. Update
 * rewrites the timer text every frame from the manager's remaining time for SPECIAL_OFFER_ID.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [Assets.External_Assets.Utils.EditorAtributes.ScreenViewPath("SpecialOffer/SpecialOfferGemsPopup")]
    public class SpecialOfferGemsView : ScreenView
    {
        private const string SPECIAL_OFFER_ID = "gemsOffer";
        private const string CATEGORY = "CATEGORY_OFFER_GEMS";

        public GameObject Panel;

        public Button CloseButton;
        public Button BuyButton;

        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        public Text _PriceBeforeText;
        [SerializeField] Text timerText;

        /// <summary>
        /// Empty until Init fills it; Buy reads element 0, so with no products for the category it
        /// throws.
        /// </summary>
        List<GameProductVo> _actualProductList = new List<GameProductVo>();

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

            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts(CATEGORY);

            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "show");

            PurchaseHelper.PriceInfo priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);

            // Picks the table value for the interval that contains the player's current level.
            Int32 actualValue = IntervalHelper.GetBaseValue<Int32>(ProfileHelper.GetPlayerLevel(), AllDefinitions.Economy.EXTRA_CURRENCY_OFFER_CURRENCY_BY_LEVEL);

            _PriceText.text = priceInfo.Price;
            _PriceBeforeText.text = priceInfo.PriceSale;
            _CoinInfoText.text = actualValue.ToString();
        }


        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            // Only success is reported; a failed purchase leaves the popup open and sends no
            // event.
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId, SPECIAL_OFFER_ID, (productId, succes) =>
            {
                if (succes)
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy");
            });
        }

        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup(false);
        }

        public override void FadeIn()
        {
            Panel.transform.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {

        }

        protected override void Update()
        {
            // Runs every frame while the view is active, querying the manager each time rather
            // than caching the string.
            timerText.text = SpecialOfferManager.Instance.GetTimeLeftTimeOffer(SPECIAL_OFFER_ID);
        }
    }
}
