/*
 * Shows a purchased extra-currency amount with no currency prefix and no coin particles. SetParams
 * stores the amount, and only for a positive amount does it show the credits panel and lock the
 * claim button until the 2 s count-up has run. For zero or less, neither the panel nor the button
 * is touched. The popup closes only through the claim button or the back action, and both close
 * all popups.
 */
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Main.src.app.screens.shop.purchaseRewardPopup
{
    [ScreenViewPath("PurchaseExtraCurrencyRewardPopup")]
    public class PurchaseExtraCurrencyRewardPopupView : ScreenView
    {
        public GameObject Panel;
        public GameObject CreditsPanel;

        public External_Assets.Utils.TextHelper RewardCreditsText;
        public Button ClaimButton;

        private long _creditsPurchased;

        protected override void Awake()
        {
            base.Awake();
            this.ClaimButton.onClick.AddListener (this.ClaimButtonClick);
            // The empty prefix shows the amount as a bare number, such as 5000 rather than $5000.
            this.RewardCreditsText.SetPrefix(string.Empty);
        }

        void ClaimButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseAllPopups();
        }

        public override bool CanClose()
        {
            return false;
        }

        public override void NavigationBackClicked ()
        {
            this.ClaimButtonClick ();
        }
            
        public override void Init()
        {
            // This override resets the counter to zero whenever the screen system calls Init,
            // while SetParams calls the base version instead.
            this.RewardCreditsText.SetNumber(0);
        }

        public void SetParams(long creditsPurchased)
        {
            this._creditsPurchased = creditsPurchased;
            // Only a positive amount gets the panel and the lock, which FadeInComplete's count
            // then matches.
            if (_creditsPurchased > 0)
            {
                CreditsPanel.SetActive(true);
                ClaimButton.interactable = false;
            }
            base.Init();
            
        }

        public override void FadeIn ()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            var rectTransform = Panel.transform;
            rectTransform.localPosition = Vector3.zero;
            rectTransform.localScale = new Vector3(0, 0, 0);

            rectTransform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            var seq = DOTween.Sequence();

            if (_creditsPurchased > 0)
            {
                seq.InsertCallback(0, () =>
                {
                    RewardCreditsText.SetNumberWithAnimation(_creditsPurchased, 2f);
                });

            }

            // Runs even when nothing was counted; if the button was never locked, making it
            // interactable changes nothing.
            seq.InsertCallback(2, this.AnimationComplete);
        }
        private void AnimationComplete()
        {
            ClaimButton.interactable = true;
        }
    }
}
