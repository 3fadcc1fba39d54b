/*
 * Shows, as a popup, the pay table for the slot currently open in LevelScreenView. Init loads the
 * slot's pay-table prefab, places it under Panel and calls its Init; FadeIn slides Panel in. The
 * back button and navigation back both destroy the loaded table's GameObject and close the popup
 * through ScreenHolder.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;
using Facebook.Unity;
using System.Reflection;

namespace Assets.Main.src.app.screens.paytablePopup
{
    [Assets.External_Assets.Utils.EditorAtributes.ScreenViewPath("PayTablePopup")]
    public class PayTablePopupView : ScreenView
    {
        public GameObject Panel;
        public Button BackButton;
        public PayTable PayTable;

        protected override void Awake()
        {
            base.Awake();
            BackButton.onClick.AddListener(OnBackButtonClicked);
        }

        public override void Init()
        {
            base.Init();
            if (PayTable != null)
            {
                Destroy(PayTable);
            }
            // SetParent keeps the world transform, so the next three lines adjust it. Making the
            // table the first sibling draws it behind Panel's other children, and zero local
            // position with unit scale puts it at Panel's origin at its prefab size.
            this.PayTable = LoadResourcesCache.Instance.LoadAndInit<PayTable>(LevelScreenView.Instance._CurrentSlotsDefinition._PayTablePrefabId);
            this.PayTable.transform.SetParent(Panel.transform);
            this.PayTable.transform.SetAsFirstSibling();
            this.PayTable.transform.localPosition = Vector3.zero;
            this.PayTable.transform.localScale = Vector3.one;
            this.PayTable.Init(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
        }
        
        private void OnBackButtonClicked()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            
            // For this class the event name is "PayTablePopupView/OnBackButtonClicked", and it
            // stays the same when reached through NavigationBackClicked.
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            
            Exit();
        }

        private void Exit()
        {
            Destroy(PayTable.gameObject);
            ScreenHolder.Instance.CloseLastPopup(false);
        }

        public override void NavigationBackClicked()
        {
            OnBackButtonClicked();
        }

        public override void FadeIn()
        {
            // Starts Panel 800 units up in local space, then tweens its world Y to 0 over 0.4
            // seconds at a linear rate.
            Panel.transform.localPosition = new Vector3(0f, 800f, 0f);
            Panel.transform.DOMoveY(0f, 0.4f).SetEase(Ease.Linear).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            
        }
    }
}
