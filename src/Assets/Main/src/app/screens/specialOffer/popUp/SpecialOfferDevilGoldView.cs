/*
 * Popup that sells the first product of the devil gold offer category. Init loads the current
 * products for CATEGORY and reports "show" for the first one. It fills the price, pre-sale price
 * and coin amount from that product's localized price info. Buy passes that product and
 * SPECIAL_OFFER_ID to SpecialOfferManager and reports "buy" only when the callback signals
 * success, while Close just closes the popup. Buy reads element 0, so Init must have filled the
 * list first; with an empty list the index throws.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.specialOffer;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [Assets.External_Assets.Utils.EditorAtributes.ScreenViewPath("SpecialOffer/SpecialOfferDevilGoldPopup")]
    public class SpecialOfferDevilGoldView : ScreenView
    {
        private const string SPECIAL_OFFER_ID = "devilOfferGold";
        private const string CATEGORY = "CATEGORY_OFFER_DEVIL_GOLD";

        public GameObject Panel;

        public Button CloseButton;
        public Button BuyButton;

        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        public Text _PriceBeforeText;

        /// <summary>
        /// Starts empty and is replaced in Init; only element 0 is ever used.
        /// </summary>
        List<GameProductVo> _actualProductList = new List<GameProductVo>();

        protected override void Awake()
        {
            base.Awake();

            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
        }

        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId, SPECIAL_OFFER_ID, (productId, succes) =>
            {
                if (!succes) return;

                // Reports the id handed back by the manager, not the list entry read at click
                // time.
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
            // Slides the panel in from 800 units above its local position after a 0.2 s delay.
            Panel.transform.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {

        }

        public override void Init()
        {
            base.Init();

            ProfileHelper.AddImpressionBuySomething();

            // Reloaded on every Init, so the popup reflects the category's current products each
            // time it opens.
            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts(CATEGORY);

            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "show");

            PurchaseHelper.PriceInfo priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = priceInfo.Price;
            _PriceBeforeText.text = priceInfo.PriceSale;
            _CoinInfoText.text = priceInfo.CoinsValueString;
        }
    }
}
