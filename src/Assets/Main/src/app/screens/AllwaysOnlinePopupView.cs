/*
 * Blocking popup for the always-online check that the player cannot close, with a retry button
 * that hides while InternetChecker reports success and reappears on failure; pressing retry hides
 * the button until the next status change.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens
{
    [ScreenViewPath("AllwaysOnlinePopup")]
    public class AllwaysOnlinePopupView : ScreenView
    {
        public GameObject Panel;
        public Button TryAgainButton;

        protected override void Awake()
        {
            base.Awake();
            TryAgainButton.onClick.AddListener(TryAgain);
            InternetChecker.Instance.SignalStatusChanged.AddListener((succes => 
            {
                TryAgainButton.gameObject.SetActive(!succes);
            }));
        }

        void TryAgain()
        {
            AllwaysOnlineControler.Instance.TryAgain();
            TryAgainButton.gameObject.SetActive(false);
        }
        
        public override bool CanClose()
        {
            return false;
        }

        public override void Init()
        {
            // Init shows the button again each time the popup opens, whatever the last reported
            // status.
            TryAgainButton.gameObject.SetActive(true);
            base.Init();
        }
        
        public override void FadeIn()
        {
            Panel.transform.localPosition = new Vector3(0,0f,0f);
            Panel.transform.localScale = new Vector3(0,0f,0);
            // Grows the panel from zero scale to full size over 0.5 seconds with an overshoot
            // ease.
            Panel.transform.DOScale(new Vector3(1,1f,1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {

        }
    }
}
