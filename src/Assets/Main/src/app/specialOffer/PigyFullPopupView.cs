/*
 * Offers the current piggy-bank product in the same way as the empty-piggy popup. Init shows the
 * piggy variant for the helper's index, sets the tachometer needle angle, fills in the price and
 * coins, and logs an offer "show". Init also checks SpecialOfferManager.AutoShowPiggy. If the flag
 * is set, Init clears it and adds "_auto" to this showing's show, click and buy events. Closing
 * notifies any live level engine that the piggy popup has closed, then opens the watch-ad reward
 * popup. A sound plays once the slide-in finishes. In auto test mode, Init schedules an automatic
 * close at 2 s and an auto-spin restart at 2.1 s.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.game;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("PiggyBankFullPopup")]
    public class PigyFullPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button BuyButton;
        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        /// <summary>
        /// This field holds the analytics suffix: "_auto" or empty. Init sets it, so BuyClick tags
        /// its events the same way as the show event.
        /// </summary>
        private string GetAutoInfo;
        public List<GameObject> _PiggyList;
        public GameObject Tachometer;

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
            // For an auto-shown popup this logs "click_auto"; otherwise it logs "click".
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId, "click" + GetAutoInfo);
            PurchaseScript.Instance.BuyProductById(PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId, (productId, succes) =>
            {
                if (succes)
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy" + GetAutoInfo);
            });
        }

        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(false);
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                // The engine is notified before the watch-ad popup opens.
                LevelEngine.Instance.PiggyClosedComplete();
            }
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>();
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // Unlike the local-position slides, this animates world-space y from 800 to the
            // panel's current world position. It waits 0.2 s and runs for 0.4 s.
            Panel.transform.DOMoveY(800, .4f).From().SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.PiggySleep);

        }

        public override void Init()
        {
            base.Init();
            var index = PiggyBankHelper.GetPiggyIndexDefinition();
            for (var i = 0; i < _PiggyList.Count; i++)
            {
                if (_PiggyList[i].activeSelf)
                    _PiggyList[i].SetActive(false);
            }

            // Only the upper end of the index is clamped to the last variant. The same needle
            // angles as the empty popup follow.
            if (index >= _PiggyList.Count)
                index = _PiggyList.Count - 1;

            _PiggyList[index].SetActive(true);
            if (index == 0)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, 80);
            if (index == 1)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, 10);
            if (index == 2)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, -57);
            if (index == 3)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, -128);

            // The flag is consumed here, so only the first Init after an automatic show gets
            // tagged. For example, the show event becomes "show_auto" once, then plain "show".
            if (SpecialOfferManager.Instance.AutoShowPiggy)
            {
                SpecialOfferManager.Instance.AutoShowPiggy = false;
                GetAutoInfo = "_auto";
            }
            else
            {
                GetAutoInfo = string.Empty;
            }

            AnalyticsWrapper.TrackOfferConversion(GetType().Name, PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId, "show" + GetAutoInfo);
            var priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId);
            // The price text uses a fixed English prefix in front of the localized price.
            _PriceText.text = "Break now for " + priceInfo.Price; //non loc text
            _CoinInfoText.text = priceInfo.CoinsValueString;
            
            // The timers start from Init, not from the end of the fade-in. The close therefore
            // fires 2 s after Init, which includes the 0.6 s slide-in.
            if (!LevelEngineBoss.Instance.IsNullOrDestroyed() && LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                CallBackManager.Instance.AddCallBack(2.0f, CloseClick);
                CallBackManager.Instance.AddCallBack(2.1f, LevelEngine.Instance.StartAutoSpin);
            }
        }
    }
}
