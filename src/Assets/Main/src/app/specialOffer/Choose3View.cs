/*
 * Presents three coin packs side by side and buys them directly through PurchaseScript, with no
 * offer key. Init loads the three-option product list and fills the starter, popular and
 * best-offer texts from indices 0, 1 and 2. Each pack has two buttons wired to the same handler;
 * that handler buys the product at its fixed index and logs a click conversion, plus a buy
 * conversion on success. The more-coins button opens the shop without closing this popup, while
 * closing swaps this popup for WatchAdRewardPopup. The background always uses a color fixed in
 * this class.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.shop;
using DG.Tweening;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("SpecialOffer/Choose3Popup")]
    public class Choose3View : ScreenView
    {
        public UnityEngine.GameObject Panel;
        public UnityEngine.UI.Button CloseButton;
        public UnityEngine.UI.Button BuyStarterButton;
        public UnityEngine.UI.Button BuyPopularButton;
        public UnityEngine.UI.Button BuyBestOfferButton;
        /// <summary>
        /// This second set repeats the first; both buttons of a pair call the same handler and so
        /// buy the same product.
        /// </summary>
        public UnityEngine.UI.Button BuyStarterButton2;
        public UnityEngine.UI.Button BuyPopularButton2;
        public UnityEngine.UI.Button BuyBestOfferButton2;
        public UnityEngine.UI.Button MoreCoinButton;
        
        public UnityEngine.UI.Text _StarterPriceText;
        public UnityEngine.UI.Text _StarterCoinInfoText;
        public UnityEngine.UI.Text _PopularPriceText;
        public UnityEngine.UI.Text _PopularCoinInfoText;
        public UnityEngine.UI.Text _BestOfferPriceText;
        public UnityEngine.UI.Text _BestOfferCoinInfoText;
       
        /// <summary>
        /// Index order is fixed: 0 is starter, 1 is popular, 2 is best offer. Init and the buy
        /// handlers need at least three entries, or indexing throws.
        /// </summary>
        private List<GameProductVo> _actualProductList = new List<GameProductVo>();

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseClick);
            BuyStarterButton.onClick.AddListener(BuyStarterClick);
            BuyPopularButton.onClick.AddListener(BuyPopularClick);
            BuyBestOfferButton.onClick.AddListener(BuyBestOfferClick);
            BuyStarterButton2.onClick.AddListener(BuyStarterClick);
            BuyPopularButton2.onClick.AddListener(BuyPopularClick);
            BuyBestOfferButton2.onClick.AddListener(BuyBestOfferClick);
            MoreCoinButton.onClick.AddListener(MoreCoinClick);
        }

        private void MoreCoinClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            // Calls ShowScreen without closing this popup, unlike CloseClick.
            ScreenHolder.Instance.ShowScreen<ShopPopupView>();
        }

        private void BuyStarterClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"click");
            
            // Buys straight through PurchaseScript, not SpecialOfferManager, so no offer key is
            // passed; the callback receives the product id and a success flag.
            PurchaseScript.Instance.BuyProductById(_actualProductList[0].GameProductId,(productId, succes) =>
            {
                if (succes)
                {
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name,productId,"buy");
                }
            });
        }

        private void BuyPopularClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[1].GameProductId,"click");
            
            // Same flow as BuyStarterClick, with the product at index 1.
            PurchaseScript.Instance.BuyProductById(_actualProductList[1].GameProductId,(productId, succes) =>
            {
                if (succes)
                {
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name,productId,"buy");
                }
            });
            
        }

        private void BuyBestOfferClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[2].GameProductId,"click");
            
            // Same flow, with the product at index 2.
            PurchaseScript.Instance.BuyProductById(_actualProductList[2].GameProductId,(productId, succes) =>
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
            
            // As in the other offer popups, closing hands over to WatchAdRewardPopup.
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>();
        }

        public override void FadeIn()
        {
            // Same slide-in as the other offer popups: from local y 800 to its placed position in
            // 0.4 s, after a 0.2 s delay.
            Panel.transform.DOLocalMoveY(800,0.4f).From().SetEase(DG.Tweening.Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {

        }

        public override void Init()
        {
            base.Init();

            ProfileHelper.AddImpressionBuySomething();
            
            _actualProductList = PurchaseHelper.GetActualOffer3OptionsProductList();
            
            // The show event logs only index 0's id for the whole popup, while clicks and buys log
            // the id of the chosen pack.
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"show");
            
            // priceInfo is reused for each pack, and each assignment reads the product at the
            // matching index.
            var priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _StarterPriceText.text = priceInfo.Price;
            _StarterCoinInfoText.text = priceInfo.CoinsValueString;

            priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[1]);
            _PopularPriceText.text = priceInfo.Price;
            _PopularCoinInfoText.text = priceInfo.CoinsValueString;
            
            priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[2]);
            _BestOfferPriceText.text = priceInfo.Price;
            _BestOfferCoinInfoText.text = priceInfo.CoinsValueString;
        }

        /// <summary>
        /// The color argument is ignored and a fixed value goes to the base; normal is passed
        /// through.
        /// </summary>
        public override void RenderBackground(bool normal = false,uint color = 0x999999FF)
        {
            base.RenderBackground(normal,0x401A0CFF);
        }
    }
}
