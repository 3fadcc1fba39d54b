/*
 * Info popup for the joker friend feature that shows its multiplier and the time remaining. Init
 * fills both texts. The multiplier shown is the definition's collect multiplier plus one, and the
 * time comes from the JokerFriendActiveTimerId timer in short format, followed by "left". The
 * close and OK buttons share one close handler.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("JokerFriendInfoPopup")]
    public class JokerFriendInfoView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button OkeyButton;
        
        public TextMeshProUGUI _JokerFriedTimeText;
        public TextMeshProUGUI _MultiplierInfoText;
        
        
        
        #region START

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseButtonClick);
            OkeyButton.onClick.AddListener(CloseButtonClick);
        }
        
        #endregion

        #region EVENT

        private void CloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup();
        }
        #endregion

        #region FADE

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // The panel is reset to zero first, so the From() tween always ends centered after
            // coming from y 800.
            Panel.transform.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {

        }

        #endregion

        public override void Init()
        {
            base.Init();

            // Example: a _CollectMultiplier of 2 displays as x3, with the x drawn in a smaller
            // size-90 tag.
            _MultiplierInfoText.text =
                $"<size=90>x</size>{AllDefinitions.InAppPurchases.GetJokerFriendDefinition()._CollectMultiplier + 1}";

            _JokerFriedTimeText.text = $"{TimeManager.Instance.GetTimerInfoExpireteTimeFormat("JokerFriendActiveTimerId",DateTimeHelper.FormatType.SORT)} left";
        }
    }
}
