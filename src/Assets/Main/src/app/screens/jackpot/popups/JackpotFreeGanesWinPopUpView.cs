/*
 * Shows a free-spin win. SetParams hides the collect button below the panel and counts the text
 * from 0 up to the free-spin count. When that count finishes, the button slides up into view.
 * Collecting, or pressing back, adds any credits with a coin animation, closes the two topmost
 * popups and hands the credits and free spins to LevelEngine.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    [ScreenViewPath("JackpotFreeGamesWinPopUp")]
    public class JackpotFreeGanesWinPopUpView : ScreenView
    {
        public GameObject Panel;
        public Button _Collect;

        public TextHelper CoinsText;
        
        private long m_WinCredits;
        private bool m_CanClose;
        private int m_FreeSpins;
        protected override void Awake()
        {
            base.Awake();
            _Collect.onClick.AddListener(CollectButtonClick);
            CoinsText.SIGNAL_ANIMATION_TEXT_COMPLETED.AddListener(AnimationFinished);
        }

        private void AnimationFinished()
        {
            // Moves the button from the -600 start set in SetParams up to -200.
            _Collect.transform.DOLocalMoveY(-200, 1).SetEase(Ease.OutElastic);
        }

        private void CollectButtonClick()
        {
            m_CanClose = true;
            // The coin animation is skipped when the win carries no credits.
            if (m_WinCredits != 0)
            {
                // Coins start at the lucky-wheel button when it exists, otherwise at Vector3.one.
                EffectHelper.Instance.AddSoftCurrencyAnimated(m_WinCredits,
                LuckyWheelButtonScript.Instance == null ? Vector3.one : LuckyWheelButtonScript.Instance.GetCoinPosition(),
                ListaTopScript.Instace.GetCoinPosition());
            }
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Two closes: this popup first, then the one beneath it.
            ScreenHolder.Instance.CloseLastPopup(false);
            ScreenHolder.Instance.CloseLastPopup(true);
            LevelEngine.Instance.JackpotWinComplete(m_WinCredits, m_FreeSpins);
        }

        public override void NavigationBackClicked()
        {
            CollectButtonClick();
        }

        /// <summary>
        /// Stays false until collect is pressed, so other close requests are refused.
        /// </summary>
        public override bool CanClose()
        {
            return m_CanClose;
        }

        public override void Init()
        {

        }

        public void SetParams(long winCredits, int freeSpins)
        {
            _Collect.transform.localPosition = new Vector3(0, -600, 0);
            m_CanClose = false;
            m_WinCredits = winCredits;
            m_FreeSpins = freeSpins;
            CoinsText.SetNumber(0);
            CoinsText.SetNumberWithAnimation(m_FreeSpins, 2, 1);
            base.Init();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
        }

        public override void RenderBackground(bool normal = false, uint color = 0x999999ff)
        {
            base.RenderBackground(false, 0x5a3838ce);
        }

        /// <summary>
        /// The panel grows from zero, with the X scale taking 1.35 s and the Y scale 1 s, giving an
        /// uneven elastic pop.
        /// </summary>
        public override void FadeIn()
        {
            Panel.gameObject.transform.localScale = new Vector3(0, 0, 0);
            Panel.gameObject.transform.DOScaleX(1, 1.35f).SetEase(Ease.OutElastic);
            Panel.gameObject.transform.DOScaleY(1, 1).SetEase(Ease.OutElastic);
        }
    }
}
