/*
 * Popup shown when the live-ops event ends. Its panel slides in from 800 units above its place,
 * and its button closes every popup and opens the main menu. The button listener is attached on
 * enable and detached on disable, so it is never added twice.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
	[ScreenViewPath("Prefabs/LiveOps/LiveOpsEndPopup")]
	public class LiveOpsEndPopup : ScreenView
	{
		[SerializeField]
		private RectTransform m_Panel;

		[SerializeField]
		private Button m_Button;

        protected override void OnEnable()
		{
			base.OnEnable();

			m_Button.onClick.AddListener(OnButtonClicked);
        }

		protected override void OnDisable()
		{
			m_Button.onClick.RemoveListener(OnButtonClicked);

            base.OnDisable();
		}

		private void OnButtonClicked()
		{
            ScreenHolder.Instance.CloseAllPopups();

            ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
		}

        public override void FadeIn()
        {
            m_Panel.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(delegate
            {
            });
        }
    }
}
