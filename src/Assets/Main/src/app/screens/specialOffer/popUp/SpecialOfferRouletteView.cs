/*
 * Shows a popup that sells the roulette special offer, with a close button, a buy button and three
 * price texts. Init loads the products for the roulette category, logs a "show" conversion and
 * fills the texts from the first product. BuyClick later buys that same first product, so Init
 * must run before any click. Awake wires the buttons, and FadeIn slides the panel into view.
 * Closing the popup opens the watch-ad reward popup in its place.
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
    [ScreenViewPath("SpecialOffer/SpecialOfferRoulettePopup")]
    public class SpecialOfferRouletteView : ScreenView
    {
        /// <summary>
        /// SPECIAL_OFFER_ID goes to SpecialOfferManager.BuySpecialOffer with the purchase, while
        /// CATEGORY picks which products Init loads.
        /// </summary>
        private const string SPECIAL_OFFER_ID = "rouletteOffer";
        private const string CATEGORY = "CATEGORY_OFFER_ROULETTE";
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
        /// Init fills these texts once: _PriceText gets price.Price, _PriceBeforeText gets
        /// price.PriceSale and _CoinInfoText gets price.CoinsValueString.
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
            // Unity calls Awake once per instance, so each button gets exactly one listener from
            // here.
            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
        }

        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // The click key joins the type name and the method name, for example
            // "SpecialOfferRouletteView/BuyClick".
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            // Only the first product in the list is bought. The "buy" conversion is logged only
            // when the callback reports success, and it uses the productId that the callback
            // passes back.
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

            ScreenHolder.Instance.CloseLastPopup();
            // The ad popup opens only after this popup has been closed, so CloseLastPopup targets
            // this popup and not the new one.
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>(null);
        }

        public override void FadeIn()
        {
            // From() makes the tween start at local y 800 and end at the panel's placed position.
            // It waits 0.2 s, runs for 0.4 s, and OutBack overshoots slightly before settling.
            Panel.transform.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete() { }
    
        public override void Init()
        {
            base.Init();
            
            ProfileHelper.AddImpressionBuySomething();

            // The category must yield at least one product, because this method and BuyClick both
            // read index 0.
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
