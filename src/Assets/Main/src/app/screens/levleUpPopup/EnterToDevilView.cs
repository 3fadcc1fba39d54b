/*
 * Shows a popup before entering the devil mode. OK closes it, Info opens the pay table on top of
 * it, and the background is drawn in a fixed color of its own.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
	[ScreenViewPath("EnterToDevilPopup")]
	public class EnterToDevilView : ScreenView
	{
		// Gameobjects
		public GameObject Panel;

		// Buttons
		public Button OkeyButton;
		public Button InfoButton;

		protected override void Awake()
		{
			base.Awake();

			// Buttons -------------
			OkeyButton.onClick.AddListener(CloseButtonClick);
			InfoButton.onClick.AddListener(PaytableButtonClick);
		}

		private void PaytableButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(string.Concat(GetType().Name, "/",
				System.Reflection.MethodBase.GetCurrentMethod().Name));

			// The pay table opens over this popup, which stays underneath.
			ScreenHolder.Instance.ShowScreen<Assets.Main.src.app.screens.paytablePopup.PayTablePopupView>();
		}

		private void CloseButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(string.Concat(GetType().Name, "/",
				System.Reflection.MethodBase.GetCurrentMethod().Name));

			ScreenHolder.Instance.CloseLastPopup();
		}

		public override void FadeIn()
		{
			Panel.transform.localPosition = Vector3.zero;

			// Sets the panel to its resting place, then tweens it in from y = 800 after 0.2 s with
			// an overshoot.
			Panel.transform.DOLocalMoveY(800.0f, 0.4f, false).From()
				.SetEase(Ease.OutBack)
				.SetDelay(0.2f)
				.OnComplete(FadeInComplete);
		}

		private void FadeInComplete()
		{
		}

		/// <summary>
		/// Ignores the color passed in and always draws its own fixed background color.
		/// </summary>
		public override void RenderBackground(bool normal = false, uint color = 0x999999FF)
		{
			base.RenderBackground(normal, 0x4F0000FF);
		}
	}
}
