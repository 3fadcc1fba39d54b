/*
 * Popup that offers a free activation of the joker friend feature. Both buttons play a click
 * sound, log the click with the class and method name, and close the top popup. Only the activate
 * button then calls FreeActivation. FadeIn slides the panel in from y 800 to its centered
 * position.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.time.timeManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("JokerFriendFreePopup")]
    public class JokerFriendFreeActionView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button ActiveButton;

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseButtonClick);
            ActiveButton.onClick.AddListener(ActiveButtonClick);
        }

        private void ActiveButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            // The popup is closed before the activation call, so activation runs with this popup
            // already gone.
            ScreenHolder.Instance.CloseLastPopup();
            JokerFriendScript.Instance.FreeActivation();
        }

        private void CloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // From() makes the tween start at y 800 and end at the zero position set just above,
            // after a 0.2 second delay.
            Panel.transform.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {

        }

    }
}
