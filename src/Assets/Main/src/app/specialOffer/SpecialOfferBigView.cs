/*
 * Shows the big special offer: one product with its current price, its pre-sale price, its coin
 * value, a discount label and a countdown for the "specialOfferBig" key. Init loads the big-offer
 * products, logs a show event and fills the texts from the first product, choosing the discount
 * label by the user's test group and the product id. BuyClick buys that product through
 * SpecialOfferManager and logs a buy conversion only on success. Closing swaps this popup for
 * WatchAdRewardPopup.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.specialOffer.popUp;
using DG.Tweening;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("SpecialOffer/SpecialOfferBigPopup")]
    public class SpecialOfferBigView : ScreenView
    {
        public UnityEngine.GameObject Panel;
        public UnityEngine.UI.Button CloseButton;
        public UnityEngine.UI.Button BuyButton;
        
        public TMPro.TextMeshProUGUI _CoinInfoText;
        public TMPro.TextMeshProUGUI _OffInfoText;
        public UnityEngine.UI.Text _PriceText;
        public UnityEngine.UI.Text _PriceBeforeText;
        public UnityEngine.UI.Text _TimerText;

        /// <summary>
        /// Filled by Init from GetActualSpecialOfferBigProducts; only index 0 is used, so at least
        /// one product is needed.
        /// </summary>
        private List<GameProductVo> _actualProductList = new List<GameProductVo>();

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
        }
        
        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"click");
            // Uses the same offer key that Update reads for the countdown.
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId,"specialOfferBig",(productId, succes) =>
            {
                if (succes)
                {
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name,productId,"buy");
                }
            });
        }
        
        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
            
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>();
        }

        public override void FadeIn()
        {
            Panel.transform.DOLocalMoveY(800,0.4f).From().SetEase(DG.Tweening.Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {

        }

        protected override void Update()
        {
            // The countdown text is refreshed every frame.
            _TimerText.text = SpecialOfferManager.Instance.GetTimeLeftTimeOffer("specialOfferBig");
        }


        public override void Init()
        {
            base.Init();
            ProfileHelper.AddImpressionBuySomething();
            
            _actualProductList = PurchaseHelper.GetActualSpecialOfferBigProducts();
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"show");
            var priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = priceInfo.Price;
            // PriceSale goes into the before-price text, while Price goes into the current-price
            // text.
            _PriceBeforeText.text = priceInfo.PriceSale;
            _CoinInfoText.text = priceInfo.CoinsValueString;
            // The label is a fixed string, not computed from the two prices. Test group 3 shows
            // "-30%" for every product; in other groups OFFER_SPECIAL_BIG_8 shows "-70%" and any
            // other id shows "-60%".
            if (UserModel.Instance.UserProfileVo.TestGroup == 3)
            {
                _OffInfoText.text = _actualProductList[0].GameProductId == "OFFER_SPECIAL_BIG_8" ? "-30%" : "-30%";
            }
            else
            {
                _OffInfoText.text = _actualProductList[0].GameProductId == "OFFER_SPECIAL_BIG_8" ? "-70%" : "-60%";
            }
        }
    }
}
