/*
 * Shows the reward granted after an app update and lets the player claim it. Init zeroes the
 * counter, computes the reward as the server update reward times the basic hourly income, and
 * disables the claim button. After the scale-in tween, a DOTween sequence counts the number up
 * with falling coins and re-enables the button at the 2 second mark. Claiming closes every popup
 * and then tells UpdateMediator; there is no other way to close this popup.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.checkUpdate;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.shop.purchaseRewardPopup
{
	[ScreenViewPath("UpdateVersionRewardPopup")]
	public class UpdateRewardScreenView : ScreenView
	{
		public GameObject Panel;
		public TextHelper RewardCreditsText;
		public Button ClaimButton;
		private long totalReward;

		protected override void Awake()
		{
			base.Awake();
			this.ClaimButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ClaimButtonClick));
			this.RewardCreditsText.SetPrefix("$");
			this.RewardCreditsText._clearZero = true;
		}

		public override void Init()
		{
			this.RewardCreditsText.SetNumber(0);
			ServerConfingVO currentServerConfig = ServerModel.Instance.CurrentServerConfig;
			// This uses the same formula as the update offer popup, for example 3 × 500 = 1500
			// credits.
			this.totalReward = currentServerConfig.UpdateReward * ProfileHelper.GetIncomecHourlyCreditsBasic();
			// The button stays disabled until AnimationComplete, so a claim cannot happen during
			// the count-up.
			this.ClaimButton.interactable = false;
			base.Init();
		}

		private void ClaimButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false, 0f, 3.40282347E+38f, 3.40282347E+38f, default(Vector3), null);
			AnalyticsWrapper.TrackButtonClick(base.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			ScreenHolder.Instance.CloseAllPopups();
			UpdateMediator.Instance.OnCollectRewardClick();
		}

		public override bool CanClose()
		{
			// Always false here; the back button is redirected to claiming instead.
			return false;
		}

		public override void NavigationBackClicked()
		{
			this.ClaimButtonClick();
		}

		public override void FadeIn()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare, false, 0f, 3.40282347E+38f, 3.40282347E+38f, default(Vector3), null);
			this.Panel.transform.localPosition = Vector3.zero;
			this.Panel.transform.localScale = new Vector3(0f, 0f, 0f);
			this.Panel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack).OnComplete(new TweenCallback(this.FadeInComplete));
		}

		private void FadeInComplete()
		{
			Sequence sequence = DOTween.Sequence();
			// With a zero reward the count-up and coin particles are skipped, but the 2 s callback
			// still enables the button.
			if (this.totalReward > 0L)
			{
				sequence.InsertCallback(0f, delegate()
				{
					this.RewardCreditsText.SetNumberWithAnimation(this.totalReward, 2f, 0f, null);
				});
				sequence.InsertCallback(0f, delegate()
				{
					EffectHelper.Instance.ShowParticlesCoinsFall();
				});
			}
			// The callback is placed at 2 s to line up with the 2 s count-up duration passed
			// above.
			sequence.InsertCallback(2f, new TweenCallback(this.AnimationComplete));

		}

		private void AnimationComplete()
		{
			this.ClaimButton.interactable = true;
		}
	}
}
