/*
 * Shows the welcome bonus popup, with its credit amount taken from the onboarding definitions. The
 * popup will not close until the player collects: CanClose stays false until CollectButtonClick
 * sets it, and the back button is routed to collecting. Collecting increments the profile's
 * collected counter and saves it. It then animates the credits from the win text to the top bar
 * coin, reports the free credit and closes the popup.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.External_Assets.Utils.EditorAtributes;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model;
using DG.Tweening;


namespace Assets.Main.src.app.screens
{
	[ScreenViewPath("WelcomeBonusPopup")]
	public class WelcomeBonusPopupView : ScreenView
	{
		public GameObject Panel;
		public Button _Collect;
		public Text _WinText;

		private long m_WinCredits;
		private bool m_CanClose;

		protected override void Awake()
		{
			base.Awake();

			_Collect.onClick.AddListener(CollectButtonClick);
		}

		private void CollectButtonClick()
		{
			LuckyWheelButtonScript.SetBet();

			// This is set before CloseLastPopup so that the CanClose check passes for this close.
			m_CanClose = true;
			// This is a counter rather than a flag, so each collect adds one, and the profile is
			// saved right away.
			UserModel.Instance.UserProfileVo.WelcomeBonusCollected++;
			UserModel.Instance.UserProfileVo.Save();
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			// The bonus flies from the win text to the top bar's coin and is added there.
			EffectHelper.Instance.AddSoftCurrencyAnimated(m_WinCredits, _WinText.transform.position, ListaTopScript.Instace.GetCoinPosition());
			BrainScript.Instance.TrackFreeAddCredit(m_WinCredits);
			ScreenHolder.Instance.CloseLastPopup();
		}

		public override void NavigationBackClicked()
		{
			CollectButtonClick();
		}

		public override bool CanClose()
		{
			return this.m_CanClose;
		}

		public override void Init()
		{
			base.Init();
			this.m_CanClose = false;
			// Init resets the close lock and reloads the amount every time the popup is
			// initialised.
			this.m_WinCredits = AllDefinitions.Onboarding.WELCOME_BONUS;
			AnalyticsWrapper.TrackImpression(GetType().Name);
			_WinText.text = StringHelper.FormatCurrency(m_WinCredits);
			base.Init();
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
		}

		public override void RenderBackground(bool normal = false, uint color = 16777215u)
		{
			// Both arguments are ignored, so the background is always drawn with normal false and
			// this fixed color.
			base.RenderBackground(false, 1513633998u);
		}

		public override void FadeIn()
		{
			// X and Y scale up separately with elastic easing, X over 1.35 s and Y over 1 s, so
			// the panel wobbles unevenly before it settles.
			Panel.gameObject.transform.localScale = new Vector3(0, 0, 0);
			Panel.gameObject.transform.DOScaleX(1f, 1.35f).SetEase(DG.Tweening.Ease.OutElastic);
			Panel.gameObject.transform.DOScaleY(1, 1f).SetEase(DG.Tweening.Ease.OutElastic);
		}
	}
}
