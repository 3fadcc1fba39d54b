/*
 * Shows the popup that sells the social special offer. Awake connects the close and buy buttons,
 * and FadeIn drops the panel in from above. Init fetches the social-category products, logs a
 * "show" conversion and writes the first product's price, sale price and coin value into the
 * texts. BuyClick buys that first product under the social offer id, so it relies on Init having
 * filled the list. Closing only removes this popup and opens nothing after it.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using System.Collections.Generic;
using System.Reflection;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [ScreenViewPath("SpecialOffer/SpecialOfferSocialPopup")]
    public class SpecialOfferSocialView : ScreenView
    {
        /// <summary>
        /// The offer id is sent with the purchase. The category string selects the product list in
        /// Init.
        /// </summary>
        private const string SPECIAL_OFFER_ID = "socialOffer";
        private const string CATEGORY = "CATEGORY_OFFER_SOCIAL";
        //--------------------------------------
        // GET/SET
        //--------------------------------------

        //--------------------------------------
        // PUBLIC
        //--------------------------------------
        public GameObject Panel;
        public Button CloseButton;
        public Button BuyButton;
        /// <summary>
        /// Init sets these texts from the price info: the current price, the PriceSale value and
        /// the coin value string.
        /// </summary>
        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        public Text _PriceBeforeText;

        //--------------------------------------
        // PRIVATE
        //--------------------------------------
        private List<GameProductVo> _actualProductList = new List<GameProductVo>();
        //--------------------------------------
        // PUBLIC METHODS
        //--------------------------------------
    
        //--------------------------------------
        // PRIVATE METHODS
        //--------------------------------------   
        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
        }

        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // Logged under a key such as "SpecialOfferSocialView/BuyClick", built from the type
            // name and the current method name.
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            // Analytics records a "click" here, a "buy" only on a successful callback, and a
            // "show" in Init.
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            // The callback's productId, not the list entry, is what the "buy" event reports.
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId, SPECIAL_OFFER_ID, (productId, succes) =>
            {
                if (succes)
                {
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy");
                }
            });
        }

        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            // Unlike the roulette and joker-friend popups, this close shows no follow-up popup.
            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void FadeIn()
        {
            // Slides from local y 800 down to the panel's resting position in 0.4 s, after a 0.2 s
            // delay, with an OutBack ease.
            Panel.transform.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete() { }
    
        public override void Init()
        {
            base.Init();
            
            ProfileHelper.AddImpressionBuySomething();

            // The list must contain at least one product, because both this method and BuyClick
            // use element 0.
            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts(CATEGORY);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "show");

            var price = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = price.Price;
            _PriceBeforeText.text = price.PriceSale;
            _CoinInfoText.text = price.CoinsValueString;
        }
        //--------------------------------------
        // EVENTS
        //--------------------------------------   
    }
}
