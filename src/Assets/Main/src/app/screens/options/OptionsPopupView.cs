/*
 * Drives the settings popup. Each button handler logs a named analytics event and then acts: it
 * toggles sound or notifications, opens another popup, copies the user id, opens a web page or
 * starts the Facebook connect. Every handler except the notification toggle also plays a click.
 * Refresh copies the notification, sound, version, id and login state into the widgets. It runs
 * from Init and again whenever the user-profile signal fires. Awake subscribes to that signal and
 * OnDestroy unsubscribes.
 */
using System;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.popup.options;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.coupons;
using Assets.Main.src.app.screens.exitGame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.options
{
    [ScreenViewPath("OptionsPopup")]
    public class OptionsPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button SoundButton;
        public Button NotifButton;
        public Button InsertCodeButton;
        public Button FacebookButton;
        public Button ExitButton;
        public Button CopyGuidButton;
        public Button TermsAndCoindtionButton;
        public DynamicMaterialMulti DynamicMaterialMult;
        public Text FacebookButtonText;
        public Text VersionText;
        public Text GUIDText;
        protected override void Awake()
        {
            base.Awake();

            CloseButton.onClick.AddListener(CloseButtonClick);
            SoundButton.onClick.AddListener(SoundButtonClick);
            NotifButton.onClick.AddListener(NotifButtonClick);
            InsertCodeButton.onClick.AddListener(InsertCodeButtonClick);
            FacebookButton.onClick.AddListener(FacebookClick);
            ExitButton.onClick.AddListener(ExitButtonClick);
            CopyGuidButton.onClick.AddListener(CopyGuidButtonClick);
            TermsAndCoindtionButton.onClick.AddListener(TermsAndConditionButtonClick);

            // Keeps the Facebook label and id text current if the profile changes while the popup
            // is open. The RemoveListener in OnDestroy must stay paired with this line so the
            // signal never calls a destroyed view.
            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.AddListener(Refresh);
        }

        private void OnDestroy()
        {
            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.RemoveListener(Refresh);
        }

        private void ExitButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            ScreenHolder.Instance.ShowScreen<ExitGamePopupView>();
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
        }

        private void NotifButtonClick()
        {
            // The new value comes from inverting the manager's live setting, and the toggle then
            // shows that value. Unlike the other handlers, no click sound plays here, and
            // GameModel is saved at the end.
            var currentState = !UTNotifications.Manager.Instance.NotificationsEnabled();
            UTNotifications.Manager.Instance.SetNotificationsEnabled(currentState);
            NotifButton.gameObject.GetComponent<ToggleButton>().SetState(currentState, true);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            GameModel.Instance.Save();
        }

        private void InsertCodeButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            ScreenHolder.Instance.ShowScreen<ServiceKeyView>();
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
        }

        private void SoundButtonClick()
        {
            // The click plays before the toggle, so it is still heard when sound is being switched
            // off.
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            // Sound is flipped from the stored game state, and then that same field is read again
            // for music. Music follows the new sound value only if SetIsSoundEnabled has already
            // updated _GameState.
            SoundModel.Instance.SetIsSoundEnabled(!GameModel.Instance._GameState.IsSoundEnabled);
            SoundModel.Instance.SetIsMusicEnabled(GameModel.Instance._GameState.IsSoundEnabled);
            SoundButton.gameObject.GetComponent<ToggleButton>().SetState(GameModel.Instance._GameState.IsSoundEnabled, true);
        }

        private void CloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            ScreenHolder.Instance.CloseLastPopup();
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
        }

        private void CopyGuidButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);

            // Copies the same string that GUIDText shows, without its "UID:" prefix.
            AndroidNativeFunctions.SetClipboard(GetInfo());

            // The overlay turns fully opaque white, holds for 1 s, then fades its alpha to 0 over
            // 0.7 s. It is gone about 1.7 s after the click.
            DynamicMaterialMult.SetColor(Color.white);

            DOTween.To(
                () => DynamicMaterialMult.color,
                x => DynamicMaterialMult.color = x, new Color(1, 1, 1, 0),
                0.7f).SetDelay(1f);
        }

        /// <summary>
        /// Returns a fixed prefix plus the user id. Both the clipboard copy and the on-screen id
        /// use it.
        /// </summary>
        private string GetInfo()
        {
            return "roulette.casino.royale.huge.slots.vegas.pro: " + UserModel.Instance.UserProfileVo.UserId;
        }

        private void TermsAndConditionButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            Application.OpenURL("http://studio.example/privacy-policy.html");
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
        }

        private void FacebookClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);

            // Anonymous users start the Facebook connect, and signed-in users get the log-out
            // popup. RefeshFBText uses the same test to choose the label.
            if (UserModel.Instance.UserProfileVo.IsAnonymous)
            {
                UserModel.Instance.FacebookButtonClick();
            }
            else
            {
                ScreenHolder.Instance.ShowScreen<LogOutPopupView>();
            }
        }

        public override void Init()
        {
            // base.Init runs before Refresh, so the widgets are filled after the base setup.
            base.Init();
            Refresh();
        }

        private void Refresh()
        {
            // The second SetState argument is false here, while the click handlers pass true.
            NotifButton.gameObject.GetComponent<ToggleButton>().SetState(UTNotifications.Manager.Instance.NotificationsEnabled(), false);
            SoundButton.gameObject.GetComponent<ToggleButton>().SetState(GameModel.Instance._GameState.IsSoundEnabled, false);
            // Joins the local app version and the server config version with a dot. ServerModel
            // must already hold a CurrentServerConfig.
            VersionText.text = "version " + SettingsConstats.APP_VERSION + "." + ServerModel.Instance.CurrentServerConfig.Version;
            GUIDText.text = "UID:" + GetInfo();
            RefeshFBText();
        }

        private void RefeshFBText()
        {
            if (UserModel.Instance.UserProfileVo.IsAnonymous)
            {
                FacebookButtonText.text = "Connect";
            }
            else
            {
                FacebookButtonText.text = "Log Out";
            }
        }

        public override void FadeIn()
        {
            // Unlike NoInternetPopupView, the position is not reset first, so the slide ends
            // wherever the panel currently sits.
            Panel.transform.DOLocalMoveY(-800f, 0.5f).From().SetEase(Ease.OutBack);
        }
    }
}
