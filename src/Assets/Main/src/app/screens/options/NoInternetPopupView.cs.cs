/*
 * Shows a notice while the device is offline and keeps reopening until InternetChecker reports a
 * connection. The OK button and back navigation share one handler. That handler plays a click,
 * logs the event and closes the top popup. If the device is still offline, it then opens a fresh
 * copy of this view. FadeIn slides the panel in from below each time the view appears.
 */
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.options
{
    [ScreenViewPath("NoInternetPopup")]
    public class NoInternetPopupView : ScreenView
    {
        public GameObject Panel;
        public Button OkButton;

        protected override void Awake()
        {
            base.Awake();

            OkButton.onClick.AddListener(YesButtonClick);
        }

        private void YesButtonClick()
        {
            // The click sound is skipped when the sound model is missing or destroyed.
            if (!SoundModel.Instance.IsNullOrDestroyed())
            {
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            }
            // The analytics key is the class name plus this method's name, so renaming either
            // changes the tracked event.
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();

            if (!InternetChecker.Instance.IsInternetAvailable)
            {
                ScreenHolder.Instance.ShowScreen<NoInternetPopupView>();
            }
        }

        public override bool CanClose()
        {
            return false;
        }

        public override void NavigationBackClicked()
        {
            YesButtonClick();
        }

        public override void FadeIn()
        {
            // The panel is reset to the origin first because From() takes the current position as
            // the end of the slide.
            Panel.transform.localPosition = new Vector3(0,0,0);
            Panel.transform.DOLocalMoveY(-800f,   0.5f).From().SetEase(Ease.OutBack);
        }
    }
}
