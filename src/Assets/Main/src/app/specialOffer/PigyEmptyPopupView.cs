/*
 * Offers the current piggy-bank product for purchase. Init does the setup: it turns on the piggy
 * variant for the index from PiggyBankHelper, turns a tachometer needle to a fixed angle for
 * indices 0–3, fills in the localized price and coin text, and logs an offer "show". Buying looks
 * up the current piggy product again, logs "click", and logs "buy" only when the purchase callback
 * reports success. Closing closes the topmost popup and then opens the watch-ad reward popup. The
 * panel slides down from above on fade-in.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("PiggyBankEmptyPopup")]
    public class PigyEmptyPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button BuyButton;
        public TextMeshProUGUI _CoinInfoText;
        public Text _PriceText;
        public List<GameObject> _PiggyList;
        public GameObject Tachometer;
        public float _AA;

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
            // The product id is fetched again at click time rather than reused from Init.
            AnalyticsWrapper.TrackOfferConversion(GetType().Name, PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId, "click");
            // The callback receives the purchased product id and a success flag. A failed purchase
            // logs nothing more.
            PurchaseScript.Instance.BuyProductById(PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId, (productId, succes) =>
            {
                if (succes)
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name, productId, "buy");
            });
        }

        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(false);
            // The watch-ad popup opens right after this popup closes.
            ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>();
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            Panel.transform.DOLocalMoveY(800, .4f).From().SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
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
            // An index past the end is clamped to the last piggy variant. For example, 6 with 4
            // variants becomes 3.
            if (index >= _PiggyList.Count)
                index = _PiggyList.Count - 1;

            _PiggyList[index].SetActive(true);
            // The needle angles around Z are 80, 10, −57 and −128 degrees for indices 0–3. Any
            // higher index leaves the needle's rotation as it was.
            if (index == 0)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, 80);
            if (index == 1)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, 10);
            if (index == 2)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, -57);
            if (index == 3)
                Tachometer.transform.eulerAngles = new Vector3(0, 0, -128);

            AnalyticsWrapper.TrackOfferConversion(GetType().Name, PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId, "show");
            var priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(PiggyBankHelper.GetCurrentPiggyDefinition().GameProductId);
            // The price text uses a fixed English prefix in front of the localized price.
            _PriceText.text = "Break now for " + priceInfo.Price; //non loc text
            _CoinInfoText.text = priceInfo.CoinsValueString;
        }
    }
}
