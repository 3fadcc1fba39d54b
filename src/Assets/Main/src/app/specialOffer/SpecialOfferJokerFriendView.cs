/*
 * Shows the popup that sells the joker-friend boost. Init loads the joker-friend products, logs a
 * "show" conversion and fills the price and three info texts from the economy and in-app purchase
 * definitions: the cut to the lucky wheel wait, the collect multiplier and how long the boost
 * lasts. BuyClick buys the first loaded product. On success it activates JokerFriendScript and
 * closes every popup, while closing by hand opens the watch-ad reward popup instead.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using System.Collections.Generic;
using System.Reflection;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("SpecialOffer/SpecialOfferJokerFriendPopup")]
    public class SpecialOfferJokerFriendView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button BuyButton;
        private List<GameProductVo> _actualProductList = new List<GameProductVo>();
    
        //--------------------------------------
        // PUBLIC
        //--------------------------------------
        public Text _SpeedInfoText;
        /// <summary>
        /// Init fills these three texts from the definitions, not from the store price info, and
        /// only _PriceText comes from PurchaseHelper.
        /// </summary>
        public TextMeshProUGUI _MultiplierInfoText;
        public TextMeshProUGUI _DurationInfoText;
        public Text _PriceText;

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
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "click");

            // The product comes from the list that Init loaded, so Init must have run and returned
            // at least one product.
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId, "JokerFriend", (productId, succes) =>
            {
                if (succes)
                {
                    // Activation, the "buy" log and closing all popups happen only on success, so
                    // a failed purchase leaves this popup open.
                    JokerFriendScript.Instance.Activate();
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy");
                    ScreenHolder.Instance.CloseAllPopups();
                }
            });
        }

        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
            // The reward popup is shown only when the player closes the popup by hand, not after a
            // successful purchase.
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>(null);
        }

        public override void FadeIn()
        {
            Panel.transform.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete() { }
    
        /// <summary>
        /// This empty override replaces the base Update, and because base.Update() is not called,
        /// no base per-frame work runs for this popup.
        /// </summary>
        protected override void Update()
        {
        
        }

        public override void Init()
        {
            base.Init();

            ProfileHelper.AddImpressionBuySomething();

            _actualProductList = PurchaseHelper.GetActualOfferJokerFriendProductList();
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, _actualProductList[0].GameProductId, "show");

            PurchaseHelper.PriceInfo price = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = price.Price;

            // The wait cut is the normal lucky wheel time minus the joker-friend override. For
            // example, 3600 and 1800 give 1800 seconds, which is formatted and shown after " - ".
            float time = AllDefinitions.Economy.GetTimeForLuckyWheelSeconds() - AllDefinitions.InAppPurchases.GetJokerFriendDefinition()._OverrideTimeForLuckyWheelSeconds;
            _SpeedInfoText.text = " - " + DateTimeHelper.FormatSort(time);
            // The multiplier is cut to two decimals, then 1 is added. For example, 0.757 becomes
            // 75.7, casts to 75, divides to 0.75 and ends as 1.75, shown as "x1.75" with the x
            // shrunk by the TextMesh Pro size tag.
            _MultiplierInfoText.text = "<size=90>x</size>" +
                                       ((long) (AllDefinitions.InAppPurchases.GetJokerFriendDefinition()._CollectMultiplier * 100) / 100f +
                                        1f);

            // The active time uses the same DateTimeHelper.FormatSort as the speed text, with "FOR
            // " in front.
            _DurationInfoText.text = "FOR " + DateTimeHelper.FormatSort(AllDefinitions.InAppPurchases.GetJokerFriendDefinition()._ActiveTime);
        }
        //--------------------------------------
        // EVENTS
        //--------------------------------------   
    }
}
