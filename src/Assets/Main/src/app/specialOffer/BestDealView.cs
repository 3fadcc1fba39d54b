/*
 * Popup for the best-deal offer. Init loads the current best-deal products, fills the price, coin
 * value and a message quoting the player's highest credit reached, logs a show event and hides the
 * close button. FadeIn then grows the panel and brings the close button back once the grow ends.
 * Buying goes through SpecialOfferManager and logs a click and, on success, a buy; closing closes
 * this popup and opens WatchAdRewardPopup. Only the first product of the list is used, and an
 * empty list makes the [0] lookups throw.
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
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("SpecialOffer/BestDealPopup")]
    public class BestDealView : ScreenView
    {
        public GameObject Panel;
        public UnityEngine.UI.Button CloseButton;
        public UnityEngine.UI.Button BuyButton;
        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        public TextMeshProUGUI _CoinDescriptionInfoText;

        private List<GameProductVo> _actualProductList = new List<GameProductVo>();

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
        }

        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // Logs e.g. "BestDealView/BuyClick"; GetType gives the runtime type, so a subclass
            // logs its own name.
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            // The callback gets the bought product id and whether the purchase succeeded; on
            // failure nothing more happens here.
            SpecialOfferManager.Instance.BuySpecialOffer(
                _actualProductList[0].GameProductId, "bestDeal", (productId, succes) =>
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
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            
            ScreenHolder.Instance.CloseLastPopup();

            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>();
        }

        public override void FadeIn()
        {
            // The panel starts centred at zero scale and grows to full size over 0.5 s with an
            // overshooting ease, after a 1 s delay.
            Panel.transform.localPosition = new Vector3(0, 0, 0);
            Panel.transform.localScale = new Vector3(0, 0, 0);
          
            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete)
                .SetDelay(1);
        }

        private void FadeInComplete()
        {
            CloseButton.gameObject.SetActive(true);
        }

        public override void Init()
        {
            base.Init();

            ProfileHelper.AddImpressionBuySomething();
            
            _actualProductList = PurchaseHelper.GetActualOfferBestDealProducts();
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "show");
            PurchaseHelper.PriceInfo priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = priceInfo.Price;
            _CoinInfoText.text = priceInfo.CoinsValueString;
          
            // Rich-text tags colour and enlarge the formatted best credit; the other lines are
            // fixed text.
            _CoinDescriptionInfoText.text = string.Format("You achieved <#FFD84FFF><size=32>{0}</color>!</size>\n" +
            "We have special deal\n" +
            "ONLY FOR YOU",StringHelper.FormatCurrency(UserModel.Instance.UserProfileVo.CreditBestDealMaxAchieved, false));
            
            // Hidden until FadeInComplete shows it, so the player can't close before the panel has
            // grown.
            CloseButton.gameObject.SetActive(false);
        }
    }
}
