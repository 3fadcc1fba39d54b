/*
 * Shows purchased credits, with an optional title, once a purchase is rewarded. SetParams does all
 * the setup: it zeroes the counter, shows or hides the title, and for a positive amount shows the
 * credits panel and locks the claim button. Init is empty here, so the counter is reset only by
 * SetParams. FadeIn scales the panel up from zero, then the amount counts up over 2 s with falling
 * coins and the button unlocks at 2 s. The only way to close the popup is to claim, which closes
 * every popup.
 */
using System.Reflection ;
using Assets.External_Assets.Utils.EditorAtributes ;
using Assets.Main.src.app.components ;
using Assets.Main.src.app.model ;
using Assets.Main.src.app.model.user ;
using Assets.Main.src.app.payments ;
using DG.Tweening ;
using UnityEngine ;
using UnityEngine.UI ;


namespace Assets.Main.src.app.screens.shop.purchaseRewardPopup
{
    [ScreenViewPath("PurchaseRewardPopup")]
    public class PurchaseRewardPopupView : ScreenView
    {
        public Text Tittle ;
        public GameObject Panel ;
        public GameObject CreditsPanel ;

        public External_Assets.Utils.TextHelper RewardCreditsText ;
        public Button ClaimButton ;

        long _creditsPurchased ;

        protected override void Awake()
        {
            base.Awake ();
            ClaimButton.onClick.AddListener ( ClaimButtonClick ) ;
            RewardCreditsText.SetPrefix ( "$" ) ;
        }

        void ClaimButtonClick()
        {
            SoundManager.PlaySFX ( SoundModel.Instance.CommonSounds.ButtonClick ) ;

            AnalyticsWrapper.TrackButtonClick ( this.GetType ().Name + "/" + MethodBase.GetCurrentMethod ().Name ) ;
            ScreenHolder.Instance.CloseAllPopups () ;
        }

        public override bool CanClose()
        {
            return false ;
        }

        public override void NavigationBackClicked()
        {
            this.ClaimButtonClick () ;
        }

        public override void Init()
        {
        }

        public void SetParams(long creditsPurchased, string title = "")
        {
            // Reset before the count so the animation starts from zero, for example going from 0
            // to 1200.
            RewardCreditsText.SetNumber ( 0 ) ;
            _creditsPurchased = creditsPurchased ;

            // Equals is called on title, so the argument must not be null; the default empty
            // string hides the title.
            if (!title.Equals ( string.Empty ))
            {
                this.Tittle.gameObject.SetActive ( true ) ;
                this.Tittle.text = title ;
            }
            else
            {
                this.Tittle.gameObject.SetActive ( false ) ;
            }

            // For zero or less, the credits panel and the button stay as they were, and
            // FadeInComplete skips the count and the particles.
            if (_creditsPurchased > 0)
            {
                CreditsPanel.SetActive ( true ) ;
                ClaimButton.interactable = false ;
            }

            base.Init () ;
        }

        public override void FadeIn()
        {
            SoundManager.PlaySFX ( SoundModel.Instance.CommonSounds.LevelUpFanfare ) ;

            var rectTransform = Panel.transform ;
            rectTransform.localPosition = Vector3.zero ;
            rectTransform.localScale = new Vector3 ( 0 , 0 , 0 ) ;

            rectTransform.DOScale ( new Vector3 ( 1 , 1 , 1 ) , 0.5f ).SetEase ( Ease.OutBack ).OnComplete ( FadeInComplete ) ;
        }

        private void FadeInComplete()
        {
            var seq = DOTween.Sequence () ;

            if (_creditsPurchased > 0)
            {
                seq.InsertCallback ( 0 , () =>
                {
                    RewardCreditsText.SetNumberWithAnimation ( _creditsPurchased , 2f ) ;
                } ) ;

                seq.InsertCallback ( 0 , () => EffectHelper.Instance.ShowParticlesCoinsFall () ) ;
            }

            // Unlocks 2 s after the scale-in ends, matching the length of the count.
            seq.InsertCallback ( 2 , this.AnimationComplete ) ;
        }

        private void AnimationComplete()
        {
            ClaimButton.interactable = true ;
        }
    }
}
