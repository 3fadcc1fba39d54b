/*
 * Popup that offers extra coins for watching a rewarded video ad. The amount is a tenth of the
 * credit value of the first current shop product, rounded to two significant digits. Init counts
 * the text up to that amount from zero. Double plays the ad and, only when it reports success,
 * shows a purchase reward popup with the amount and adds it as soft currency; this popup stays
 * open. Close simply dismisses it.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Watch ad reward popup.
/// </summary>
[ScreenViewPath("WatchAdRewardPopup")]
public class WatchAdRewardPopup : ScreenView
{
	public GameObject Panel;
	public Button CloseButton;
	public Button DoubleButton;
	public TextHelper CoinsTextFinal;
	public override void RenderBackground(bool normal = false, uint color = 2576980479u)
	{
		// The caller's normal flag is passed through, but the color is always replaced with this
		// fixed value.
		base.RenderBackground(normal, 1358977791u);
	}

	protected override void Awake()
	{
		base.Awake();
		CoinsTextFinal.SetPrefix("$");
		DoubleButton.onClick.AddListener(Double);
		CloseButton.onClick.AddListener(CloseClick);
	}

	public override void Init()
	{
		base.Init();
		CoinsTextFinal.SetNumber(0);
		CoinsTextFinal.SetNumberWithAnimation(this.GetDoubleReward());
	}

	private void Double()
	{
		SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

		// The callback recomputes the reward rather than reusing the value shown in Init, so it
		// reflects the shop list at the moment the ad finishes.
		AdsHelper.Instance.RewardedVideo.Show(delegate (bool succes)
		{
			if (succes)
			{
				long reward = this.GetDoubleReward();
				ScreenHolder.Instance.ShowScreen<PurchaseRewardPopupView>(delegate (PurchaseRewardPopupView popup)
				{
					popup.SetParams(reward, string.Empty);
				});
				// The reward popup is shown before the currency is added; when the ad reports
				// failure, nothing is shown or granted.
				ProfileHelper.AddSoftCurrency(reward, "WATCH_AD_MAIN_MENU");
			}
		}, "POSITION_WATCH_AD_COINS", 1f);
	}

	private long GetDoubleReward()
	{
		List<GameProductVo> actualShopProductList = PurchaseHelper.GetActualShopProductList();
		// An empty shop list yields 0, and that 0 is both displayed and granted.
		if (actualShopProductList.Count <= 0)
		{
			return 0;
		}

		string gameProductId = actualShopProductList[0].GameProductId;
		double num = PurchaseHelper.GetCreditsValueByGameProductId(gameProductId,
			true) / 10.0;
		// Example: a product worth 123,456 credits gives 12,345.6, which becomes 12,000 at two
		// significant digits.
		return (long)MathHelper.RoundToSignificantDigits(num, 2);
	}

	public override void FadeIn()
	{
		// The panel starts collapsed at z -90 and scales to full size over 0.4 s with the OutBack
		// overshoot.
		Panel.transform.localPosition = new Vector3(0f, 0f, -90f);
		Panel.transform.localScale = new Vector3(0f, 0f, 0f);
		Panel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetEase(Ease.OutBack);
	}

	protected void CloseClick()
	{
		SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
		ScreenHolder.Instance.CloseLastPopup(false);
	}
}
