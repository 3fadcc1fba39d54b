/*
 * Informational popup whose single OK button plays a click sound, logs the click under this class
 * and method name and closes the topmost popup.
 */
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.advertisment
{
    [ScreenViewPath("NoAdsPopup")]
    public class NoAdsPopupView : ScreenView
    {
        public GameObject Panel;
        public Button OkButton;

        protected override void Awake()
        {
            base.Awake();
            OkButton.onClick.AddListener(YesButtonClick);
        }

        void YesButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = new Vector3(0f, 0f, 0f);
            // From() makes the tween start at world y -800 and slide back to the position just
            // set, over 0.5 seconds with overshoot.
            Panel.transform.DOMoveY(-800, 0.5f).From().SetEase(Ease.OutBack);
        }
    }
}
