/*
 * Shows a single special-offer product with a live countdown and hands its purchase to
 * SpecialOfferManager under the "booksOffer" key. Init loads the CATEGORY_OFFER_SPECIAL products,
 * logs a show event and fills the price and coin texts from the first one. BuyClick buys that same
 * product and logs a buy only on success. Closing replaces this popup with WatchAdRewardPopup.
 * BuyClick, CloseClick and Update can be overridden, which lets SpecialOfferBooksV2View swap the
 * offer key.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.specialOffer.popUp;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [ScreenViewPath("SpecialOffer/SpecialOfferBooksPopup")]
    public class SpecialOfferBooksView : ScreenView
    {
        public UnityEngine.GameObject Panel;
        public UnityEngine.UI.Button CloseButton;
        public UnityEngine.UI.Button BuyButton;
        
        public TMPro.TextMeshProUGUI _CoinInfoText;
        public UnityEngine.UI.Text _PriceText;
        public UnityEngine.UI.Text _TimerText;

        /// <summary>
        /// Protected so subclasses buy the product that Init loaded; index 0 is read everywhere, so
        /// an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        protected List<GameProductVo> _actualProductList = new List<GameProductVo>();
        

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseClick);
            // The delegate is built from a virtual method on this instance, so the button calls a
            // subclass override when there is one.
            BuyButton.onClick.AddListener(BuyClick);
        }
        
        protected virtual void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            // GetType().Name gives the runtime type, so an inherited handler logs under the
            // subclass name, for example "SpecialOfferBooksV2View/CloseClick".
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"click");
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId,"booksOffer",(productId, succes) =>
            {
                if (succes)
                {
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name,productId,"buy");
                }
            });
        }
        
        protected virtual void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            // Closes this popup first, then opens WatchAdRewardPopup.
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
            // Rewritten every frame from the manager's time left on "booksOffer".
            _TimerText.text = SpecialOfferManager.Instance.GetTimeLeftTimeOffer("booksOffer");
        }


        public override void Init()
        {
            base.Init();
            ProfileHelper.AddImpressionBuySomething();
            
            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts("CATEGORY_OFFER_SPECIAL");
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"show");
            var priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = priceInfo.Price;
            _CoinInfoText.text = priceInfo.CoinsValueString;
        }
    }
}
