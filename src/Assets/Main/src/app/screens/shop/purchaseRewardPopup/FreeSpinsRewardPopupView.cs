/*
 * Shows the credits awarded for a free-spins purchase and can't be dismissed until the player
 * claims them. SetParams must be called with the amount: it locks the claim button, and it closes
 * the popup right away when the amount is zero or less. After FadeIn scales the panel up, the
 * amount counts up from zero over 2 s with falling coins, and the claim button unlocks at 2 s.
 * Claiming, or the back action, closes all popups.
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
    [ScreenViewPath("SpecialOffer/FreeSpinsRewardPopup")]
    public class FreeSpinsRewardPopupView : ScreenView
    {
        public GameObject Panel;

        public External_Assets.Utils.TextHelper RewardCreditsText;
        public Button ClaimButton;

        private long _creditsPurchased;

        protected override void Awake()
        {
            base.Awake();
            this.ClaimButton.onClick.AddListener (this.ClaimButtonClick);
            // Counted amounts display with a "$" prefix.
            this.RewardCreditsText.SetPrefix("$");
        }

        void ClaimButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseAllPopups();
        }

        public override bool CanClose()
        {
            // Returning false keeps generic close paths from dismissing the popup, so only the
            // claim closes it.
            return false;
        }

        public override void NavigationBackClicked ()
        {
            this.ClaimButtonClick ();
        }
            
        public override void Init()
        {
            this.RewardCreditsText.SetNumber(0);
        }

        public void SetParams(long creditsPurchased)
        {
            // Locked here for every amount; AnimationComplete is the only place that unlocks it.
            this.ClaimButton.interactable = false;
            this._creditsPurchased = creditsPurchased;
            base.Init();

            if (_creditsPurchased <= 0)
            {
                // A zero or negative amount has nothing to show, so the popup closes as the last
                // popup.
                ScreenHolder.Instance.CloseLastPopup(false);
            }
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

                seq.InsertCallback(0, () => EffectHelper.Instance.ShowParticlesCoinsFall()); 
            }

            // Added for every amount, so the button unlocks 2 s after the panel finishes scaling.
            seq.InsertCallback(2, this.AnimationComplete);
        }
        private void AnimationComplete()
        {
            ClaimButton.interactable = true;
        }
    }
}
