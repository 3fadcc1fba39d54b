/*
 * Shows the credits won on a lucky wheel spin, and on collect hands control back to the spin flow.
 * Callers must supply the amount and wheel type through SetParams or InitOverride. Both do the
 * same setup and call base.Init, because the overridden Init is empty. The popup cannot close
 * until collect runs, and the back button also collects. Collecting animates the credits to the
 * top bar, closes two popups, then continues the spin or respin flow depending on the wheel type.
 */
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.screens.luckyWheel;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model;
using DG.Tweening;


namespace Assets.Main.src.app.screens
{
	[ScreenViewPath("WheelWinPopUp")]
	public class WheelWinPopUpView : ScreenView
	{
		public GameObject Panel;
		public Button _Collect;
		public Text _WinText;

		private long m_WinCredits;
		/// <summary>
		/// This is compared with the LuckyWheelPopUpView constants to choose the follow-up action
		/// after collecting.
		/// </summary>
		private int m_WheelType;
		private bool m_CanClose;

		protected override void Awake()
		{
			base.Awake();

			_Collect.onClick.AddListener(CollectButtonClick);
		}

		private void CollectButtonClick()
		{

			m_CanClose = true;

			// When the wheel button instance is absent, the coin flight starts from Vector3.one
			// instead of from the button's coin position.
			EffectHelper.Instance.AddSoftCurrencyAnimated(m_WinCredits, LuckyWheelButtonScript.Instance == null ? Vector3.one : LuckyWheelButtonScript.Instance.GetCoinPosition(), ListaTopScript.Instace.GetCoinPosition());
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			// Two closes run in turn: the first closes this popup and the second closes the one
			// now on top, passing true.
			ScreenHolder.Instance.CloseLastPopup(false);
			ScreenHolder.Instance.CloseLastPopup(true);
			// The follow-up runs only after both closes, and only SPIN and RESPIN trigger an
			// action here.
			if (m_WheelType == LuckyWheelPopUpView.SPIN)
				JokerFriendScript.Instance.ActionAfterSpin();
			if (m_WheelType == LuckyWheelPopUpView.RESPIN)
				JokerFriendScript.Instance.ActionAfterReSpin();
			if (m_WheelType == LuckyWheelPopUpView.DEAL_OF_FUN)
			{

			}
		}

		public override void NavigationBackClicked()
		{
			CollectButtonClick();
		}

		public override bool CanClose()
		{
			return this.m_CanClose;
		}
		/// <summary>
		/// Left empty so that a plain Init does no setup; the win amount and type only arrive
		/// through SetParams or InitOverride.
		/// </summary>
		public override void Init()
		{
		}

		public void SetParams(long winCredits, int wheelType)
		{
			this.m_CanClose = false;
			this.m_WinCredits = winCredits;
			this.m_WheelType = wheelType;
			_WinText.text = StringHelper.FormatCurrency(m_WinCredits);
			base.Init();
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
		}

		public void InitOverride(long winCredits, int wheelType)
		{
			m_WinCredits = winCredits;
			m_WheelType = wheelType;
			m_CanClose = false;
			_WinText.text = StringHelper.FormatCurrency(m_WinCredits);
			base.Init();
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
		}

		public override void RenderBackground(bool normal = false, uint color = 2576980479u)
		{
			// Both arguments are ignored, and this fixed color always replaces the caller's.
			base.RenderBackground(false, 1513633998u);
		}

		public override void FadeIn()
		{
			Panel.gameObject.transform.localScale = new Vector3(0, 0, 0);
			Panel.gameObject.transform.DOScaleX(1f, 1.35f).SetEase(DG.Tweening.Ease.OutElastic);
			Panel.gameObject.transform.DOScaleY(1, 1f).SetEase(DG.Tweening.Ease.OutElastic);
		}
	}
}
