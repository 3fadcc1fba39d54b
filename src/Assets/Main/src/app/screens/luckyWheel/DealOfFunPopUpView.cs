/*
 * Paid wheel popup that shows a table of credit amounts next to a LuckyWheel. Init runs the
 * virtual SetSettings first, which sets the wheel order, paid mode, wheel type and product. It
 * then resets the lights and buttons, plays the wheel's opening and builds the table in
 * RefreshPositions. The spin button either buys the product and spins on success, or spins
 * directly in free mode. The wheel's completion signal calls SpinCompleted with the winning id.
 * That method highlights the winning row, counts and saves the spin, reports analytics and opens
 * WheelWinPopUpView after 2.5 s. StartSpin sets m_LockedClick and only Init clears it, so each
 * showing allows one spin.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens.kolesoStastia;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Localization = I2.Loc.Localize;

namespace Assets.Main.src.app.screens.luckyWheel {
[ScreenViewPath ("DealOfFunPopUp")]
public class DealOfFunPopUpView : ScreenView {
	/// <summary>
	/// Wheel type codes. SPIN has no initializer, so it holds 0, which differs from RESPIN and
	/// DEAL_OF_FUN.
	/// </summary>
	public static int RESPIN = 1;
	public static int DEAL_OF_FUN = 2;
	private bool m_AllowedArrow = true;
	public GameObject _LightOnStart;
	public static int SPIN;

	public GameObject Panel;
	public GameObject Selector;
	public Button CloseButton;
	public Button SpinButton;
	public LuckyWheel _WheelEngine;
	public WheelTableItem[] _Items;
	public GameObject _LightInSpinning;
	public GameObject _LightOnEndSpin;
	public GameObject _SpinButton;
	public Text _SpinText;
	public GameObject _ArrowAnimation;

	/// <summary>
	/// Filled by SetSettings; subclasses can override it to change the type, mode and product.
	/// </summary>
	protected int m_TypeOfWheel;
	protected bool m_PaidMode;
	protected string m_GameProductId;

	private long _WinCredits;
	/// <summary>
	/// Set by StartSpin and cleared only in Init.
	/// </summary>
	private bool m_LockedClick;
	private List<GameProductVo> _actualProductList = new List<GameProductVo> ();

	private long GetCurrencyById (int id) {
		return ProfileHelper.GetIncomeCreditsDealOfFunById (id);
	}

	/// <summary>
	/// Orders definitions by multiplier, highest first, so _Items[0] shows the largest.
	/// RefreshPositions indexes this list by item index, so it needs at least _Items.Length
	/// entries.
	/// </summary>
	private List<WheelDefinition> SortedIdsByMultyplicator () {
		return new List<WheelDefinition> (AllDefinitions.InAppPurchases.GetWheelDealOfFunDefinitionList (false).OrderByDescending (x => x._BaseCreditsMultiplicator));
	}

	#region UNITY

	protected override void Awake () {
		base.Awake ();
		CloseButton.onClick.AddListener (CloseButtonClick);
		SpinButton.onClick.AddListener (SpinButtonClick);
		// The wheel reports the winning id through this signal.
		_WheelEngine._SIGNAL_COMPLETED.AddListener (SpinCompleted);
	}

	private void SpinButtonClick () {
		// Checked before the sound and analytics, so clicks after a spin has started do nothing at
		// all.
		if (m_LockedClick) {
			return;
		}

		SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick (GetType ().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod ().Name);

		if (m_PaidMode) {
			AnalyticsWrapper.TrackOfferConversion (GetTypeAnalyticsString (), m_GameProductId, "click");
			// StartSpin runs only on a successful purchase; a failed one leaves the button usable.
			PurchaseScript.Instance.BuyProductById (m_GameProductId, (string gameProcutId, bool success) => {
				if (success) {
					if (m_TypeOfWheel == RESPIN) {
						// RESPIN and DEAL_OF_FUN start the same timer; any other type starts none.
						TimeManager.Instance.CreateTimer ("ZmazatLuckySpinTimerId", LuckyWheelButtonScript
							.GetLuckyTimerFloat ());
					}

					if (m_TypeOfWheel == DEAL_OF_FUN) {
						TimeManager.Instance.CreateTimer ("ZmazatLuckySpinTimerId", LuckyWheelButtonScript
							.GetLuckyTimerFloat ());
					}

					StartSpin ();
				}
			});
		} else {
			// Free mode also refuses to spin while the wheel is already turning.
			if (_WheelEngine.IsSpining ()) {
				return;
			}

			StartSpin ();
		}
	}

	private string GetTypeAnalyticsString () {
		// Any type other than DEAL_OF_FUN is reported as the respin offer.
		return m_TypeOfWheel == DEAL_OF_FUN ? "DealOfFunPopUpView" : "LuckyWheelPopUpView_Respin";
	}

	public void CloseButtonClick () {
		// Closing is ignored mid-spin. Otherwise this popup closes and WatchAdRewardPopup opens.
		if (_WheelEngine.IsSpining ()) {
			return;
		}

		SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick (GetType ().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod ().Name);
		ScreenHolder.Instance.CloseLastPopup (false);
		ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup> (null);
	}

	/// <summary>
	/// Rows start at scale 0.1 at (20,-500), then fly to x 0 and stack down from y -30 by each
	/// item's height. orderInLayer counts down from _Items.Length, so with 10 rows row 0 has
	/// delayCount 2.0 (move delay 0.6 s) and row 9 has 0.2 (0.06 s). Lower rows therefore arrive
	/// first.
	/// </summary>
	private void RefreshPositions () {
		const int minMax = 30;
		const int maxMax = 50;
		int orderInLayer = _Items.Length;
		float posY = -30;
		var ids = SortedIdsByMultyplicator ();
		for (int i = 0; i < _Items.Length; i++) {
			WheelTableItem item = _Items[i];
			int id = ids [i]._Id;
			float delayCount = 0.4f * orderInLayer * 0.5f;

			item.gameObject.transform.SetAsLastSibling ();
			item.gameObject.transform.localScale = new Vector3 (0.1f, 0.1f, 1);
			item.gameObject.transform.localPosition = new Vector3 (20, -500, 0);

			item._TextHelper.SetPrefix ("$");
			// The text and current number are cleared before SetNumberWithAnimation is called.
			item._TextHelper.TextMestMeshProUgui.text = string.Empty;
			item._TextHelper._currentNumber = 0;
			item._Id = id;
			item._TextHelper.SetNumberWithAnimation (GetCurrencyById (id), delayCount * 0.5f, orderInLayer / 10f + 0.35f);
			item._Currency = GetCurrencyById (id);
			item._IconDynamicMaterialAnimator.ResetBrightnessAnimation ();
			item._IconDynamicMaterialAnimator._FirstDelayBrightness = orderInLayer / 10f;
			item._IconDynamicMaterialAnimator._SpeedBrightness = orderInLayer / 10f;
			// Font size shrinks down the table: with 10 rows, i=0 gives 20*1+30=50 and i=9 gives
			// 20*0.1+30=32.
			item._TextHelper.TextMestMeshProUgui.fontSizeMax = (maxMax - minMax) *
			                                                   ((10 - (float)i) / _Items.Length) +
			                                                   minMax;
			item._TextHelper.TextMestMeshProUgui.color = new Color (1, 1, 1, 1);
			item.gameObject.transform.DOScale (1, 0.6f).SetDelay (delayCount * 0.3f + 0.15f);
			item.gameObject.transform.DOLocalMoveX (0, 0.7f).SetDelay (delayCount * 0.3f);
			item.gameObject.transform.DOLocalMoveY (posY, 0.5f).SetDelay (delayCount * 0.3f);
			orderInLayer--;
			posY -= item._height;
		}
	}

	public override void RenderBackground (bool normal = false, uint color = 0x999999FFu) {
		// The caller's color argument is ignored in favour of this fixed value.
		base.RenderBackground (normal, 0x5A3838CEu);
	}

	/// <summary>
	/// Restacks the rows from y -30. The winner grows to 1.5, sits 40 below its slot and takes 115
	/// units; other rows shrink to 0.7 and take 40. Example: if row 2 wins, rows 0 and 1 go to -30
	/// and -70, the winner to -150 and row 3 to -225. The id must match one item's _Id, because
	/// finalItemGo is used after the loop.
	/// </summary>
	protected virtual void SpinCompleted (int id) {
		_LightOnStart.SetActive (false);
		GameObject finalItemGo = null;
		int posY = -30;
		var selectorPosition = new Vector3 ();

		for (int i = 0; i < _Items.Length; i++) {
			WheelTableItem item = _Items[i];

			item.gameObject.transform.SetAsLastSibling ();
			item._TextHelper.TextMestMeshProUgui.fontSizeMax = 35;

			if (id == item._Id) {
				item.gameObject.transform.DOScaleX (1.5f, 1.35f).SetEase (Ease.OutElastic);
				item.gameObject.transform.DOScaleY (1.5f, 1f).SetEase (Ease.OutElastic);
				finalItemGo = item.gameObject;
				selectorPosition = new Vector3 (item.gameObject.transform.localPosition.x, posY - 40, 0);
				item.gameObject.transform.DOLocalMoveY (selectorPosition.y, 0.5f);
				posY -= 115;
			} else {
				item.gameObject.transform.DOScale (0.7f, 0.5f);
				item.gameObject.transform.DOLocalMoveY (posY, 0.5f);
				posY -= 40;
			}
		}

		Selector.SetActive (true);
		Selector.transform.SetAsLastSibling ();
		Selector.transform.localPosition = selectorPosition;
		// The selector sits 50 units right of the winning row.
		Selector.transform.localPosition += new Vector3 (50, 0);
		finalItemGo.transform.SetAsLastSibling ();

		if (_LightInSpinning != null) {
			_LightInSpinning.SetActive (false);
		}

		if (_LightOnEndSpin != null) {
			_LightOnEndSpin.SetActive (true);
		}

		// Looks the win up in the table; an unmatched id gives 0.
		_WinCredits = GetCurrencyFromTableById (id);
		// This saved count also picks LuckyWheel's outcome table and decides whether the free-mode
		// arrow appears.
		UserModel.Instance.UserProfileVo.SpinCollected += 1;
		UserModel.Instance.UserProfileVo.Save ();

		if (m_PaidMode) {
			// Win details are merged into the last payment record only when one exists.
			if (AnalyticsWrapper._LastRealPaymentData != null) {
				var data = new Dictionary<string, object> {
					{"win_credit", _WinCredits},
					{"win_id", id}
				};
				AnalyticsWrapper._LastRealPaymentData.Merge (data, true);
			}

			AnalyticsWrapper.TrackOfferConversion (GetTypeAnalyticsString (), m_GameProductId, "buy");
			BrainScript.Instance.TrackRealPaymentAddCredit (_WinCredits);
		} else {
			BrainScript.Instance.TrackFreeAddCredit (_WinCredits, null);
			AnalyticsWrapper.TrackSpinCompleted (_WinCredits, id);
		}

		// Delayed 2.5 s so the highlight animation plays before the win popup.
		CallBackManager.Instance.AddCallBack (2.5f, () =>
			ScreenHolder.Instance.ShowScreen<WheelWinPopUpView> ((WheelWinPopUpView pop) =>
				pop.SetParams(_WinCredits, m_TypeOfWheel)), 0);
	}

	private long GetCurrencyFromTableById (int id) {
		for (int i = 0; i < _Items.Length; i++) {
			WheelTableItem item = _Items[i];
			if (id == item._Id) {
				return item._Currency;
			}
		}

		return 0;
	}

	/// <summary>
	/// Locks further clicks, starts the wheel, switches to the spinning light and hides the
	/// selector, arrow and spin button.
	/// </summary>
	protected virtual void StartSpin () {
		m_LockedClick = true;
		_WheelEngine.Spin ();

		if (_LightInSpinning != null) {
			_LightInSpinning.SetActive (true);
		}

		if (_LightOnEndSpin != null) {
			_LightOnEndSpin.SetActive (false);
		}

		Selector.SetActive (false);
		_ArrowAnimation.SetActive (false);
		_SpinButton.SetActive (false);
	}

	public override void Init () {
		// Must run first, because everything below reads m_PaidMode and m_GameProductId.
		SetSettings ();

		_LightOnStart.SetActive (true);
		m_LockedClick = false;
		_WinCredits = 0;

		if (m_PaidMode) {
			ProfileHelper.AddImpressionBuySomething ();
			string price = PurchaseHelper.GetLocalizedPriceStringByGameProcutId (m_GameProductId).Price;
			_SpinText.text = string.Format ("<size=50>SPIN</size>\n{0}", price);
			m_AllowedArrow = true;
			CloseButton.gameObject.SetActive (true);
		} else {
			_SpinText.text = "<size=50>SPIN</size>";
			// In free mode the arrow only appears before the first spin, and there is no close
			// button.
			m_AllowedArrow = UserModel.Instance.UserProfileVo.SpinCollected == 0;
			CloseButton.gameObject.SetActive (false);
		}

		_SpinButton.SetActive (true);
		_ArrowAnimation.SetActive (false);

		if (_LightInSpinning != null) {
			_LightInSpinning.SetActive (false);
		}

		if (_LightOnEndSpin != null) {
			_LightOnEndSpin.SetActive (false);
		}

		Selector.SetActive (false);
		_WheelEngine.OpenAnimation (() => { });
		RefreshPositions ();
		base.Init ();
	}

	protected virtual void SetSettings () {
		// Fixed segment order handed to the wheel.
		_WheelEngine._Ids = new List<int> {1, 7, 3, 9, 5, 2, 8, 6, 4, 10};
		m_PaidMode = true;
		m_TypeOfWheel = DEAL_OF_FUN;

		_actualProductList =  PurchaseHelper.GetActualDealOfFunProducts();
		// Uses the first actual product, so the list must not be empty.
		m_GameProductId = _actualProductList[0].GameProductId;
		AnalyticsWrapper.TrackOfferConversion (GetType ().Name, m_GameProductId, "show");
	}

	public override bool CanClose () {
		// Cannot close while spinning or when the type equals SPIN.
		return m_TypeOfWheel != SPIN && !_WheelEngine.IsSpining ();
	}

	public override void FadeIn () {
		Panel.transform.localPosition = Vector3.zero;
		// The panel rises from 600 below after 0.2 s, and the arrow is shown once it lands if
		// allowed.
		Panel.transform.DOLocalMoveY (-600f, 0.65f).From ().SetEase (Ease.OutBack)
			.SetDelay (0.2f).OnComplete (FadeInComplete);
	}

	private void FadeInComplete () {
		if (m_AllowedArrow) {
			_ArrowAnimation.SetActive (true);
		}
	}

	#endregion
}
}
