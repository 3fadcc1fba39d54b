/*
 * Shows a coin win. SetParams stores the credits and free spins and opens the popup. FadeIn scales
 * the panel from zero over 0.5 s, and on completion the credit text counts up from 0 while coins
 * fall. The claim button becomes interactable at the 2 s mark. Claiming, or pressing back, adds
 * the credits with a coin animation, closes the two topmost popups and passes the credits and free
 * spins to LevelEngine.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.shop.purchaseRewardPopup
{
    [ScreenViewPath("JackpotCoinsWinPopUp")]
    public class JackpotCoinsWinPopView : ScreenView
    {
        public GameObject Panel;
        public TextHelper RewardCreditsText;

        public Button ClaimButton;

        private long m_WinCredits;
        private int m_FreeSpins;

        private bool m_CanClose;

        protected override void Awake()
        {
            base.Awake();
            ClaimButton.onClick.AddListener(CollectButtonClick);
            // The prefix is set once here, so every count shows with a dollar sign.
            RewardCreditsText.SetPrefix("$");
        }

        private void CollectButtonClick()
        {
            m_CanClose = true;
            // Unlike the free-games popup, credits are always added here, even at 0.
            EffectHelper.Instance.AddSoftCurrencyAnimated(m_WinCredits,
                LuckyWheelButtonScript.Instance == null ? Vector3.one : LuckyWheelButtonScript.Instance.GetCoinPosition(),
                ListaTopScript.Instace.GetCoinPosition());
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Two closes: this popup first, then the one beneath it.
            ScreenHolder.Instance.CloseLastPopup(false);
            ScreenHolder.Instance.CloseLastPopup(true);
            LevelEngine.Instance.JackpotWinComplete(m_WinCredits, m_FreeSpins);
        }

        public override bool CanClose()
        {
            // Stays false until claim is pressed, so other close requests are refused.
            return m_CanClose;
        }

        public override void NavigationBackClicked()
        {
            CollectButtonClick();
        }

        public override void Init()
        {

        }
        public void SetParams(long winCredits, int freeSpins)
        {
            m_CanClose = false;
            m_WinCredits = winCredits;
            m_FreeSpins = freeSpins;
            base.Init();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
        }

        public override void FadeIn()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
            Panel.transform.localPosition = Vector3.zero;
            Panel.transform.localScale = new Vector3(0, 0, 0);
            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            Sequence sequence = DOTween.Sequence();
            RewardCreditsText.SetNumber(0);
            // Counting and the coin fall both start at time 0. The claim button is enabled by the
            // callback at 2.0 s.
            sequence.InsertCallback(0.0f, () =>
            {
                RewardCreditsText.SetNumberWithAnimation(m_WinCredits, 2.0f, 0.0f);
            });
            sequence.InsertCallback(0.0f, () =>
            {
                EffectHelper.Instance.ShowParticlesCoinsFall();
            });
            sequence.InsertCallback(2.0f, AnimationComplete);
        }

        private void AnimationComplete()
        {
            ClaimButton.interactable = true;
        }
    }
}
