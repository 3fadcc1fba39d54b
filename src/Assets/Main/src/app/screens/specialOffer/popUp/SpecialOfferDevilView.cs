/*
 * Popup for the devil offer, whose coin reward is shown as a range from a minimum to a maximum. A
 * bonus multiplier, drawn by weight from DEVIL_OFFER_RANDOM_MULTIPLIER, is kept in GameModel's
 * game state. Init draws one only when the stored value is 0, and each successful purchase draws a
 * new one and saves the model. Init then derives both coin figures from the first product's coin
 * value and that multiplier. Buy and the "show" event use element 0 of the product list that Init
 * loads.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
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
    [Assets.External_Assets.Utils.EditorAtributes.ScreenViewPath("SpecialOffer/SpecialOfferDevilPopup")]
    public class SpecialOfferDevilView : ScreenView
    {
        private const string SPECIAL_OFFER_ID = "devilOffer";
        private const string CATEGORY = "CATEGORY_OFFER_DEVIL";

        public GameObject Panel;

        public Button CloseButton;
        public Button BuyButton;

        public Text _CoinInfoMinText;
        public Text _PriceText;
        public TextMeshProUGUI _CoinInfoMaxText;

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
                if (succes)
                {
                    // A new multiplier is drawn after each successful purchase and saved at once,
                    // so the next opening computes its range from it.
                    GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier = Randomizer.RandomWithProbability<float>(AllDefinitions.DevilSlot.DEVIL_OFFER_RANDOM_MULTIPLIER).Value;
                    GameModel.Instance.Save(false);

                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy");
                }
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

        public override void Init()
        {
            ProfileHelper.AddImpressionBuySomething();

            // 0 marks a multiplier not yet drawn; the value drawn here is not saved within this
            // method.
            if (GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier == 0)
            {
                GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier = Randomizer.RandomWithProbability<float>(AllDefinitions.DevilSlot.DEVIL_OFFER_RANDOM_MULTIPLIER).Value;
            }

            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts(CATEGORY);

            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "show");

            PurchaseHelper.PriceInfo priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);

            // Largest Value among the weighted entries; an empty table makes First throw.
            double maxMultiplier = AllDefinitions.DevilSlot.DEVIL_OFFER_RANDOM_MULTIPLIER.OrderByDescending(i => i.Value).First().Value;
            double actualCoinsValue = priceInfo.CoinsValue;
            double defaultMultiplier = AllDefinitions.DevilSlot.DEVIL_OFFER_DEFAULT_MULTIPLIER;
            double actualUserMultiplier = GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier;

            // Divides out the stored multiplier and applies the default one, e.g. coins 3000,
            // stored multiplier 2 and default 1.5 give 2250.
            double tmpValue = (actualCoinsValue / actualUserMultiplier) * defaultMultiplier;

            double minCoinsValue = tmpValue;
            // Continuing the example, a largest multiplier of 3 gives a maximum of 6750, while the
            // minimum stays 2250.
            double maxCoinsValue = tmpValue * maxMultiplier;

            _PriceText.text = priceInfo.Price;

            // Each figure goes through RoundToSignificantDigits with 4, and the long cast drops
            // any fraction before formatting.
            _CoinInfoMinText.text = StringHelper.FormatCurrency((long)Assets.External_Assets.Utils.MathHelper.RoundToSignificantDigits(minCoinsValue, 4));
            _CoinInfoMaxText.text = StringHelper.FormatCurrency((long)Assets.External_Assets.Utils.MathHelper.RoundToSignificantDigits(maxCoinsValue, 4));
        }
    }
}
