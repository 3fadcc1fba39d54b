/*
 * Shows the general special-offer popup, which adds a countdown text to the shared layout of
 * price, sale price and coin value. Init loads the "CATEGORY_OFFER_SPECIAL" products, logs a
 * "show" conversion and fills the texts from the first product. Update rewrites the timer every
 * frame from SpecialOfferManager, using the same "specialOffer" id that BuyClick passes when
 * buying. Closing the popup replaces it with the watch-ad reward popup.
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
    [ScreenViewPath("SpecialOffer/SpecialOfferPopup")]
    public class SpecialOfferView : ScreenView
    {
        //--------------------------------------
        // GET/SET
        //--------------------------------------

        //--------------------------------------
        // PUBLIC
        //--------------------------------------
        public GameObject Panel;
        public Button CloseButton;
        public Button BuyButton;
        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        public Text _PriceBeforeText;
        /// <summary>
        /// _TimerText is the only text refreshed after Init, and Update rewrites it every frame.
        /// </summary>
        public Text _TimerText;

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

        /// <summary>
        /// Buys the first product Init loaded, so it depends on Init having run with a non-empty
        /// list.
        /// </summary>
        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            // The "specialOffer" id here must match the one used in Update, so the timer shown
            // belongs to the offer being bought.
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId, "specialOffer", (productId, succes) =>
            {
                if (succes)
                {
                    // This line runs only when the purchase reports success, and it logs the
                    // productId returned by the manager.
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy");
                }
            });
        }

        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
            // Opening the ad popup after CloseLastPopup keeps that call from closing the newly
            // shown popup.
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>(null);
        }

        public override void FadeIn()
        {
            // DOTween's From() turns local y 800 into the start point and the current position
            // into the end point, so the panel drops in after a 0.2 s delay.
            Panel.transform.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete() { }
    
        protected override void Update()
        {
            // The time-left string is queried anew every frame, so the label follows the manager's
            // clock with no local countdown.
            _TimerText.text = SpecialOfferManager.Instance.GetTimeLeftTimeOffer("specialOffer");
        }

        public override void Init()
        {
            base.Init();
            
            ProfileHelper.AddImpressionBuySomething();

            // Element 0 of this list supplies the texts below and the product that BuyClick buys.
            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts("CATEGORY_OFFER_SPECIAL");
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
