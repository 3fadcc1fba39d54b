/*
 * Tutorial popup that offers free coins. Init logs the show step. The collect button logs a click
 * step, closes all popups and opens the main menu, while the close button force-closes only the
 * top popup. FadeIn slides the panel down from 800 units after a 0.2 s delay, and CanClose reports
 * false.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("CollectFreeCoinsPopup")]
    public class CollectFreeCoinsView : ScreenView
    {
        public GameObject Panel;
        public Button CollectFreeButton;
        public Button CloseFreeButton;

        protected override void Awake()
        {
            base.Awake();
            CloseFreeButton.onClick.AddListener(() => { ScreenHolder.Instance.CloseLastPopup(forceClose: true); });
            CollectFreeButton.onClick.AddListener(() => {
                // The step is logged before the popups close and the main menu opens.
                AnalyticsWrapper.TrackTutorialStep("click_free_coins");
                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
            });
        }

        public override void Init()
        {
            base.Init();
            AnalyticsWrapper.TrackTutorialStep("show_free_coins");
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // From() treats 800 as the starting y, so the panel ends at the zeroed local position
            // set on the line above.
            Panel.transform.DOLocalMoveY(800, 0.4f).SetEase(Ease.OutBack).From().SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        public override bool CanClose()
        {
            return false;
        }

        private void FadeInComplete()
        {
        }
    }
}
