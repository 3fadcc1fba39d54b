/*
 * Shows a popup offering a reward for installing an app update. Init reads the current server
 * config and multiplies its update reward by the basic hourly credit income to get the displayed
 * amount. It also shows the config's picture, with a default sprite as the fallback. The update
 * button notifies UpdateMediator before opening the store page and closing the popup, while the
 * close button only closes it. Both buttons play a click sound and report analytics first.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.checkUpdate;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens
{
	[ScreenViewPath("UpdateVersionPopup")]
	public class UpdateVersionPopupView : ScreenView
	{
		public GameObject Panel;
		public Button CloseButton;
		public Button UpdateButton;
		public TMPro.TextMeshProUGUI RewardText;
		public LoadExternalTexture LoadExternalTexture;
		public Sprite defaultReward;

		protected override void Awake()
		{
			base.Awake();
			// Listeners are attached in Awake, not Init, so each instance registers them only
			// once.
			this.CloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.CloseButtonClick));
			this.UpdateButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.UpdateButtonClick));
		}

		public override void Init()
		{
			base.Init();

			ServerConfingVO currentServerConfig = ServerModel.Instance.CurrentServerConfig;
			// Example: an update reward of 3 with a basic hourly income of 500 gives 1500 credits
			// in the text.
			long reward = currentServerConfig.UpdateReward * ProfileHelper.GetIncomecHourlyCreditsBasic();
			this.RewardText.text = StringHelper.FormatCurrency(reward, false);

			// The default sprite is set first so the image does not keep an earlier picture while
			// a new one loads, or when no picture URL is configured.
			this.LoadExternalTexture.SetSprite(this.defaultReward);
			if (currentServerConfig.UpdateUrlPicture.Equals(string.Empty))
			{
				return;
			}

			this.LoadExternalTexture.SetTextureAsych(currentServerConfig.UpdateUrlPicture);
		}

		private void UpdateButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false, 0f, 3.40282347E+38f, 3.40282347E+38f, default(Vector3), null);
			AnalyticsWrapper.TrackButtonClick(base.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

			UpdateMediator.Instance.OnUpdateButtonClick();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
			ScreenHolder.Instance.CloseLastPopup(false);
		}

		public void CloseButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false, 0f, 3.40282347E+38f, 3.40282347E+38f, default(Vector3), null);
			AnalyticsWrapper.TrackButtonClick(base.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			ScreenHolder.Instance.CloseLastPopup(false);
		}

		public override void FadeIn()
		{
			// The panel is re-centred and collapsed to zero scale, then grows to full size over
			// 0.5 s with the overshooting OutBack ease.
			this.Panel.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.Panel.transform.localScale = new Vector3(0f, 0f, 0f);
			this.Panel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack).OnComplete(new TweenCallback(this.FadeInComplete));
		}

		private void FadeInComplete()
		{
		}
	}
}
