/*
 * Shows a popup asking the player to rate the app, with three choices: rate, later, or close. Each
 * handler plays a click sound and reports the choice to RateUsMediator. Close is reported as
 * "never". Each handler also logs a button click, closes the topmost popup, and tells any live
 * level engine that the rate-us step is complete. Only the rate choice opens the store page and
 * clears the engine's pending auto-spin flag. In auto test mode, once the scale-in animation
 * finishes, the popup closes itself after 2 s and restarts auto-spin 0.1 s later.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.game;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

namespace Assets.Main.src.app.screens.rateUsPopup
{
    [ScreenViewPath("RateUsPopup")]
    public class RateUsPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button RateButton;
        public Button LaterButton;

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(NavigationBackClicked);
            RateButton.onClick.AddListener(RateButtonClick);
            LaterButton.onClick.AddListener(LaterButtonClick);
        }

        private void LaterButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            RateUsMediator.Instance.LaterClicked();
            // The analytics label combines the class and method names, for example
            // "RateUsPopupView/LaterButtonClick".
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(true);
            // The engine callback is skipped when no level engine exists or when it has been
            // destroyed.
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                LevelEngine.Instance.RateUsComplete();
            }
        }

        private void RateButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            RateUsMediator.Instance.RateClicked();
            // The store page opens before the popup closes and the engine is notified.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.slots");
            ScreenHolder.Instance.CloseLastPopup(true);
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                // Only the rate path clears this flag, and it does so before RateUsComplete runs.
                LevelEngine.Instance.IsWaitingToStartAutoSpin = false;
                LevelEngine.Instance.RateUsComplete();
            }
        }

        public override bool CanClose()
        {
            return false;
        }

        public override void NavigationBackClicked()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            RateUsMediator.Instance.NeverClicked();
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(true);
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                LevelEngine.Instance.RateUsComplete();
            }
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            Panel.transform.localScale = new Vector3(0, 0, 0);
            // The panel grows from zero scale to full size over 0.5 s.
            Panel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.InBack).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                // The 2.0 s and 2.1 s delays make the popup close before auto-spin starts. The
                // StartAutoSpin delegate is bound to the engine instance that exists when the
                // callback is scheduled.
                CallBackManager.Instance.AddCallBack(2.0f, NavigationBackClicked);
                CallBackManager.Instance.AddCallBack(2.1f, LevelEngine.Instance.StartAutoSpin);
            }
        }
    }
}
