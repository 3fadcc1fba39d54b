/*
 * Runs a popup that tells the player which level unlocks a slot. SetParams fills in the level
 * number and message. FadeIn centres the panel and scales it up from zero over 0.5 s with an
 * OutBack overshoot. The continue button plays a click, logs the tap and closes the topmost popup.
 */
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.needLevelPopUp
{
    [ScreenViewPath("NeedLevelPopup")]
    public class NeedLevelPopupView: ScreenView
    {
        public GameObject Panel;
        public Button ContinueButton;
        public Text LevelText;
        public Text MainText;

        protected override void Awake()
        {
            base.Awake();
            
            ContinueButton.onClick.AddListener(ContinueButtonClick);
        }
        
        private void ContinueButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // Logs the tap as "NeedLevelPopupView/ContinueButtonClick", the class name and this
            // method's name.
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            Panel.transform.localScale = new Vector3(0, 0f, 0);
            
            Panel.transform.DOScale(new Vector3(1f, 1f, 1f), .5f)
                .SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            
        }

        public void SetParams(int requiredLevel, string mainText = "")
        {
            LevelText.text = requiredLevel.ToString();
            // A null or empty message uses the default unlock text.
            MainText.text = string.IsNullOrEmpty(mainText) ? "unlocks this slot.\nKeep playing!" : mainText;
        }
    }
}
