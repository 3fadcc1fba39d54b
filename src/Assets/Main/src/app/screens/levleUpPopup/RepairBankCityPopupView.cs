/*
 * Shows a tutorial popup that offers a bank repair. Init logs a "show" tutorial step. Pressing
 * collect logs a "click" tutorial step, closes every popup and opens the city builder screen. The
 * close button only closes the topmost popup. CanClose always reports false.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.startScreen;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    public class RepairBankCityPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CollectFreeButton;
        public Button CloseFreeButton;
        
        protected override void Awake()
        {
            base.Awake();
            CloseFreeButton.onClick.AddListener(() =>
            {
                ScreenHolder.Instance.CloseLastPopup(true);
            });
            CollectFreeButton.onClick.AddListener(() =>
            {
                AnalyticsWrapper.TrackTutorialStep("click_bank_repair");
                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
            });
        }

        public override void Init()
        {
            base.Init();
            AnalyticsWrapper.TrackTutorialStep("show_bank_repair");
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // Because of From(), the panel moves from local y = 800 down to the zero position set
            // just above. It waits 0.2 s, then runs for 0.4 s with an InBack ease.
            Panel.transform.DOLocalMoveY(800, .4f).From().SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        public override bool CanClose()
        {
            return false;
        }

        /// <summary>
        /// This handler is registered as the fade-in completion callback and does nothing.
        /// </summary>
        private void FadeInComplete()
        {
            
        }
    }
}
