/*
 * Runs the shop popup with five currency-pack rows. Awake subscribes to the close and buy buttons,
 * to each row's click signal and to purchase success, keeps the rows in order and selects the
 * fourth one. Init fills the rows from the current shop product list and collapses them. FadeIn
 * slides the panel in, and when the slide ends the rows and header play their reveal; if the
 * daily-bonus tutorial is shown first, InvokeCollectDailyBonusButton starts the reveal instead. A
 * row click only changes the selection, and the buy button purchases whichever row is selected.
 */
using Assets.Main.src.app.definitions;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.model;
using System.Collections.Generic;
using System.Reflection;
using Assets.Main.src.app.components;
using DG.Tweening;

namespace Assets.Main.src.app.screens.shop
{
    [ScreenViewPath("ShopPopup")]
    public class ShopPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;

        public ShopItemScript CurrencyPack1ShopItem;
        public ShopItemScript CurrencyPack2ShopItem;
        public ShopItemScript CurrencyPack3ShopItem;
        public ShopItemScript CurrencyPack4ShopItem;
        public ShopItemScript CurrencyPack5ShopItem;

        public Button BuyButton;

        /// <summary>
        /// Awake selects the fourth row before any click, so OnBuySelected always has a product to
        /// buy.
        /// </summary>
        private ShopItemScript m_lastSelectedItem;

        public Text LevelText;
        public GameObject RemoveAdsInfo;
        /// <summary>
        /// Order matters: the row at position i is filled from product i in Init and gets animation
        /// index i.
        /// </summary>
        List <ShopItemScript> ShopItemList;

        public DailyShopBonusScript DailyShopBonusButton;
        public ShopPopupTableTitleScrip TableTitle;

        public static ShopPopupView Instance;

        protected override void Awake()
        {
            base.Awake();

            // Set on each Awake, so it refers to the most recently woken instance.
            Instance = this;

            this.CloseButton.onClick.AddListener(this.OnCloseButtonClick);
            this.BuyButton.onClick.AddListener(this.OnBuySelected);

            this.CurrencyPack1ShopItem.SignalButtonClick.AddListener(this.CurrencyPackButtonClick);
            this.CurrencyPack2ShopItem.SignalButtonClick.AddListener(this.CurrencyPackButtonClick);
            this.CurrencyPack3ShopItem.SignalButtonClick.AddListener(this.CurrencyPackButtonClick);
            this.CurrencyPack4ShopItem.SignalButtonClick.AddListener(this.CurrencyPackButtonClick);
            this.CurrencyPack5ShopItem.SignalButtonClick.AddListener(this.CurrencyPackButtonClick);

            this.ShopItemList = new List<ShopItemScript>()
            {
                this.CurrencyPack1ShopItem,
                this.CurrencyPack2ShopItem,
                this.CurrencyPack3ShopItem,
                this.CurrencyPack4ShopItem,
                this.CurrencyPack5ShopItem,
            };

            this.SelectItem(this.CurrencyPack4ShopItem);

            // A purchase can change the owned products, so the remove-ads hint is checked again
            // after each success.
            PurchaseHelper.SIGNAL_PURCHASE_SUCCESS.AddListener(RefrehsInapInfo);
        }

        private void SelectItem(ShopItemScript shopItemScript)
        {
            this.m_lastSelectedItem = shopItemScript;
            foreach (var s in ShopItemList)
            {
                // Only the row equal to the argument shows the selected sprite; if the argument is
                // not in the list, no row does.
                s.SetIsSelected(this.m_lastSelectedItem == s);
            }
        }

        private void CurrencyPackButtonClick(ShopItemScript script, string gameProductId)
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name + "/" + gameProductId);
            this.SelectItem(script);
        }

        private void OnBuySelected()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            // Records a "click" step for the offer; ProcessPurchase adds the "buy" step only when
            // the purchase succeeds.
            AnalyticsWrapper.TrackOfferConversion(this.GetType().Name, m_lastSelectedItem.GameProductId, "click");

            PurchaseScript.Instance.BuyProductById(m_lastSelectedItem.GameProductId, ProcessPurchase);
          
        }

        private void ProcessPurchase(string gameProcutId, bool success)
        {
            if (success)
            {
                AnalyticsWrapper.TrackOfferConversion(this.GetType().Name, gameProcutId, "buy");
            }
        }

        private void OnCloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(false);
            GameActionListenerManager.Instance.ActionShopClose();
        }

        public override void FadeIn ()
        {
            var rectTransform = Panel.transform;
            rectTransform.localPosition = Vector3.zero;

            // From() makes y 800 the start and the current position, zero, the end, so the panel
            // drops in over 0.4 s after a 0.2 s delay.
            rectTransform.DOLocalMoveY(800, 0.4f)
                .From()
                .SetEase(Ease.OutBack)
                .SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            if (DailyShopBonusScript.IsReady())
            {
                // The tutorial is shown while the player level is at most ONBOARDING_COLLECT or no
                // shop bonus has been collected yet. Returning here leaves the rows collapsed
                // until InvokeCollectDailyBonusButton runs the reveal.
                if (AllDefinitions.Onboarding.ONBOARDING_COLLECT >= UserModel.Instance.UserProfileVo.PlayerLevel || UserModel.Instance.UserProfileVo.ShopBonusCollected == 0)
                {
                    TutorialController.Instance.ShowTutorialGameObject("Prefabs/Tutorial/TutorialCollectShopBonus");
                    return;
                }

                
            }

            AnimateOnOpen();
        }

        private void AnimateOnOpen()
        {
            this.TableTitle.StartAnimation();
            foreach (var shopItemScript in this.ShopItemList)
            {
                shopItemScript.StartAnimation();
            }
        }

        public override void Init()
        {
            base.Init();

            ProfileHelper.AddImpressionBuySomething();

            this.LevelText.text = ProfileHelper.GetPlayerLevel().ToString();

            var actual3Shops = PurchaseHelper.GetActualShopProductList();

            // The product list must hold at least five entries, one for each row, or the indexing
            // fails.
            for (int i = 0; i < this.ShopItemList.Count; i++)
            {
                this.InitShopItem(actual3Shops[i].GameProductId, ShopItemList[i], i);
            }

            // The "show" event names only the first product in the list.
            AnalyticsWrapper.TrackOfferConversion(this.GetType().Name, PurchaseHelper.GetActualShopProductList()[0].GameProductId, "show"); 

            // The rows are collapsed here, before FadeIn, so the reveal that starts after the
            // slide has a folded state to open from.
            this.PrepareForAnimations();
            RefrehsInapInfo();

        }

        void RefrehsInapInfo()
        {
            // The hint shows only while the user owns no products.
            this.RemoveAdsInfo.SetActive(UserModel.Instance.UserProfileVo.ProductsOwnedList.Count == 0);
        }

        private void PrepareForAnimations()
        {
            this.TableTitle.PrepateForAnimations();
            foreach (var shopItemScript in this.ShopItemList)
            {
                shopItemScript.PrepateForAnimations();
            }
        }

        //to prevent incorrect shop state in TutorialController
        public void InvokeCollectDailyBonusButton()
        {
            DailyShopBonusButton.CollectButton.onClick.Invoke();
            AnimateOnOpen();
        }

        private void InitShopItem(string gameProductId, ShopItemScript shopitem, int index)
        {
            shopitem.gameObject.SetActive(true);
            shopitem.InitProduct(gameProductId, index);
        }
    }
}
