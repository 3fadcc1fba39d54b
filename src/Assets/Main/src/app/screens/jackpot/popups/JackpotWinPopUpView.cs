/*
 * Shows a jackpot win amount, counts it up and then lets the player collect it. SetParams must run
 * for each display: it hides the collect button, restarts the counter from zero and begins a
 * count-up animation. When that text animation finishes, the button slides in and a jackpot
 * notification is queued. Collecting credits the coins with a fly animation, closes two popups and
 * reports the credits and free spins to the level engine. CanClose stays false until collect, so
 * the popup cannot close itself before the win is taken.
 */
using System.Collections.Generic;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.inGameNotification;
using static Assets.Main.src.app.screens.inGameNotification.NotificationVo;
using Assets.External_Assets.Utils.EditorAtributes;
using DG.Tweening;
using Assets.Main.src.game;
using UnityEngine;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    public class JackpotWinPopUpView : ScreenView
    {
        public GameObject Panel;
        public UnityEngine.UI.Button _Collect;
        public External_Assets.Utils.TextHelper CoinsText;

        private long m_WinCredits;
        private bool m_CanClose;
        private int m_FreeSpins;
        private string m_JackpotId;

        protected override void Awake()
        {
            base.Awake();
            _Collect.onClick.AddListener(CollectButtonClick);
            CoinsText.SIGNAL_ANIMATION_TEXT_COMPLETED.AddListener(AnimationFinished);
        }

        public override void Init()
        {
        }

        /// <summary>
        /// Resets all state on each reuse; the button is parked at y -600 so that AnimationFinished
        /// can slide it up to -200.
        /// </summary>
        public void SetParams(long winCredits, int freeSpins, string jackpotId)
        {
            _Collect.transform.localPosition = new Vector3(0, -600, 0);
            _Collect.gameObject.SetActive(false);
            m_CanClose = false;
            m_WinCredits = winCredits;
            m_FreeSpins = freeSpins;
            m_JackpotId = jackpotId;
            // Set to zero first so the animated count starts at 0 rather than at a previous win
            // value.
            CoinsText.SetNumber(0L);
            CoinsText.SetNumberWithAnimation(m_WinCredits, 10 , 2.5f);
            base.Init();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
        }

        #region EVENTS

        private void AnimationFinished()
        {
            _Collect.gameObject.SetActive(true);
            _Collect.transform.DOLocalMoveY(-200, 0.7f).SetEase(Ease.InOutBack);
            SendNotification();
        }

        private void SendNotification()
        {
            NotificationManager.Instance().QueueNotification(
                new JackpotNotificationVo()
                {
                    JackpotID = m_JackpotId,
                    WinBase = m_WinCredits,
                    IsExpired = false
                },
                new List<string>(), new List<System.Type>(), -1, 3, false);
        }

        private void CollectButtonClick()
        {
            m_CanClose = true;
            EffectHelper.Instance.AddSoftCurrencyAnimated(m_WinCredits,
                LuckyWheelButtonScript.Instance == null ? Vector3.one : LuckyWheelButtonScript.Instance.GetCoinPosition(),
                ListaTopScript.Instace.GetCoinPosition());
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            // Called twice, so two popups are closed; the second call passes true.
            ScreenHolder.Instance.CloseLastPopup();
            ScreenHolder.Instance.CloseLastPopup(true);
            // Runs after the popups close, passing the stored credits and free spin count.
            LevelEngine.Instance.JackpotWinComplete(m_WinCredits, m_FreeSpins);
        }

        #endregion

        /// <summary>
        /// Backing out acts the same as pressing collect, so the win is still credited.
        /// </summary>
        public override void NavigationBackClicked()
        {
            CollectButtonClick();
        }
        
        public override bool CanClose()
        {
            return m_CanClose;
        }
        
        /// <summary>
        /// Ignores the passed arguments and always renders with normal false and its own color
        /// value.
        /// </summary>
        public override void RenderBackground(bool normal = false, uint color = 2576980479)
        {
            base.RenderBackground(false, 1513633998);
        }
    }
}
