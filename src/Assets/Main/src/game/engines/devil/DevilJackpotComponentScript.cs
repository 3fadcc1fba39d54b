/*
 * Tracks and displays the devil slot's jackpot, which is a persistent counter stored on the user
 * profile. The counter is seeded in Init. ReportSpin feeds it a share of each bet that depends on
 * the devil's current HP. ReportBankrot takes a randomized loss from the player's soft currency,
 * adds a share of that loss to the jackpot and plays a coin flight. ShowJackpotAnimation plays the
 * payout, flying the jackpot back to the player's balance while the displayed number counts down.
 * Each change writes the profile with Save. During either animation the back button and mouse
 * input stay blocked until the completion callback re-enables them.
 */
using System;
using System.Runtime.CompilerServices;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.game.engines.devil
{
	public class DevilJackpotComponentScript : MonoBehaviour, IInspectable
	{
		private void Start()
		{
		}

		/// <summary>
		/// Seeds an empty jackpot (zero or negative) with the minimum bet times a start multiplier
		/// and saves it. It then hides the payout background and counts the "$"-prefixed display up
		/// to the stored value over 2 seconds.
		/// </summary>
		public void Init()
		{
			bool jackpotNotSet = UserModel.Instance.UserProfileVo.DevilJackpot <= 0L;
			if (jackpotNotSet)
			{
				UserModel.Instance.UserProfileVo.DevilJackpot = (long)(ProfileHelper.BetInfo.MinBet * AllDefinitions.DevilSlot.DEVIL_JACKPOT_START_CREDIT_MINBET_MULTIPLICATOR);
				UserModel.Instance.UserProfileVo.Save();
			}
			this.BackgroundDuringJackpotCounting.SetActive(false);
			this.Text.SetPrefix("$");
			this.RefreshText(UserModel.Instance.UserProfileVo.DevilJackpot, 2f);
		}

		/// <summary>
		/// Shown as a button through the ShowAsButton attribute, so a loss can be triggered with
		/// the level's current bet.
		/// </summary>
		[ShowAsButton]
		public void TestBankrot()
		{
			this.ReportBankrot(LevelEngine.Instance.Bet);
		}

		/// <summary>
		/// The cumulative loss total grows by the full computed amount before it is capped at the
		/// player's balance. Only the capped amount is taken from the balance and scaled into the
		/// jackpot. Example: a loss of 1000 with a jackpot coefficient of 0.5 adds 500 to the
		/// jackpot. Only 70% of that, 350 coins, flies on screen, and the display follows the
		/// pre-loss jackpot plus the coins landed so far. The completion callback then refreshes
		/// the display to the full stored value.
		/// </summary>
		public void ReportBankrot(long bet)
		{
			this._DevilCharacterAnimation.ShowDevil();
			long bankrotCreditsFromBet = this.GetBankrotCreditsFromBet(bet);
			long devilJackpot = UserModel.Instance.UserProfileVo.DevilJackpot;
			UserModel.Instance.UserProfileVo.DevilTotalBankrotCoins += bankrotCreditsFromBet;
			bool exceedsBalance = bankrotCreditsFromBet >= ProfileHelper.GetSoftCurrency();
			if (exceedsBalance)
			{
				bankrotCreditsFromBet = ProfileHelper.GetSoftCurrency();
			}
			long jackpotIncrease = (long)(bankrotCreditsFromBet * AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU);
			float animationDuration = 3.5f;
			// Only this 70% share is animated. The difference is shown by the final RefreshText in
			// the completion callback.
			long animatedCoins = (long)(jackpotIncrease * 0.7);
			ProfileHelper.AddSoftCurrency(-bankrotCreditsFromBet, string.Empty, false, animationDuration);
			ScreenHolder.Instance.DisableBackButton(true);
			CanvasScalerCustom.Instance.DisableMouseEvents(true);
			SoundManager.PlaySFX(SoundModel.Instance.SlotHell.DevilSmiech, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
			EffectHelper.Instance.ReplaceSoftCurrency(animatedCoins, animationDuration, false, this.PointA.transform.position, this.PointB.transform.position, delegate(long totalCount, long coinValue)
			{
				this.RefreshText(devilJackpot + totalCount, 0.8f);
			}, delegate()
			{
				this._DevilCharacterAnimation.HideDevil();
				ScreenHolder.Instance.DisableBackButton(false);
				CanvasScalerCustom.Instance.DisableMouseEvents(false);
				this.RefreshText(UserModel.Instance.UserProfileVo.DevilJackpot, 20f);
			});
			// The jackpot is increased and saved right after the flight starts, not when it ends.
			// The stored value is final while the animation is still running.
			UserModel.Instance.UserProfileVo.DevilJackpot += jackpotIncrease;
			UserModel.Instance.UserProfileVo.Save();
		}

		/// <summary>
		/// Brings this object to the front and blocks input. It then plays animation index 0 and,
		/// once that finishes, flies devilJackpot coins from PointB to PointA over 8 seconds. Each
		/// step credits its coin value to soft currency under the "DEVIL_JACKPOT" tag. When the
		/// flight ends, the devil's final animation runs, then input is restored and
		/// AnimationCompleted is invoked. The display counts down to 0 over the same 8 seconds.
		/// </summary>
		public void ShowJackpotAnimation(long devilJackpot, Action AnimationCompleted)
		{
			base.transform.SetAsLastSibling();
			CanvasScalerCustom.Instance.DisableMouseEvents(true);
			ScreenHolder.Instance.DisableBackButton(true);
			this._DevilCharacterAnimation.DevilFace.gameObject.SetActive(false);
			this._AnimationBasic.gameObject.SetActive(true);
			// The one-shot completion handler is subscribed before PlayOnIndex starts playback.
			this._AnimationBasic.SIGNAL_ANIMATION_COMPLETED.AddOnce(delegate()
			{
				this._AnimationBasic.gameObject.SetActive(false);
				this.BackgroundDuringJackpotCounting.SetActive(true);
				this.BackgroundAnimator.enabled = true;
				float countingDuration = 8f;
				EffectHelper.Instance.ReplaceSoftCurrency(devilJackpot, countingDuration, true, this.PointB.transform.position, this.PointA.transform.position, delegate(long totalCount, long coinValue)
				{
					ProfileHelper.AddSoftCurrency(coinValue, "DEVIL_JACKPOT", false, 0.4f);
				}, delegate()
				{
					this._DevilCharacterAnimation.ShowFinalAnimation(delegate
					{
						ScreenHolder.Instance.DisableBackButton(false);
						CanvasScalerCustom.Instance.DisableMouseEvents(false);
						this.BackgroundDuringJackpotCounting.SetActive(false);
						this.BackgroundAnimator.enabled = false;
						AnimationCompleted();
					});
				});
				UserModel.Instance.UserProfileVo.Save();
				this.RefreshText(0L, countingDuration);
			});
			this._AnimationBasic.PlayOnIndex(0, true);
		}

		/// <summary>
		/// Picks a random loss amount, sized so cumulative losses track an expected value derived
		/// from total bets and past losses. The expected value is widened by a factor that depends
		/// on HP. For example, with a spread of 1.5 and an HP max of 5, the slope is 0.125 and the
		/// offset 0.875. At HP 5 the factor is 1.5, giving the range [0.5E, 1.5E]; at HP 1 the
		/// factor is 1, giving [E, E]. That range is clamped into the bet-multiplier bounds, a
		/// random value is drawn, and the result is rounded to a whole number of minimum bets.
		/// </summary>
		public long GetBankrotCreditsFromBet(long bet)
		{
			// An HP max of 1 or less makes the slope's divisor zero. The exception is reported
			// through analytics, but the calculation continues.
			bool invalidHpMax = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX <= 1;
			if (invalidHpMax)
			{
				AnalyticsWrapper.TrackException(base.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "AllDefinitions.AllDefinitions.DEVIL_SLOT_DEVIL_HP_MAX <= 1", true);
			}
			long bankrotCredits = 0L;
			float rtpDifference = AllDefinitions.DevilSlot.DEVIL_RTP_ROZDIEL;
			long devilTotalBetCoins = UserModel.Instance.UserProfileVo.DevilTotalBetCoins;
			long devilTotalBankrotCoins = UserModel.Instance.UserProfileVo.DevilTotalBankrotCoins;
			float expectedBankrot = (rtpDifference - AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BETU_DO_JACKPOTU) / (1f + AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU) * devilTotalBetCoins - AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU / (1f + AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU) * devilTotalBankrotCoins;
			int devilHpMax = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
			int devilHPCurrent = UserModel.Instance.UserProfileVo.DevilHPCurrent;
			float hpSlope = (AllDefinitions.DevilSlot.DEVIL_ROZPTYL_BANKROTU - 1f) / (devilHpMax - 1);
			float hpOffset = 1f - hpSlope;
			long rangeMin = (long)(expectedBankrot * (2f - (hpSlope * devilHPCurrent + hpOffset)));
			long rangeMax = (long)(expectedBankrot * (hpSlope * devilHPCurrent + hpOffset));
			long betMin = (long)(AllDefinitions.DevilSlot.DEVIL_MIN_BANKROT_BET_MULTIPLIER * bet);
			long betMax = (long)(AllDefinitions.DevilSlot.DEVIL_MAX_BANKROT_BET_MULTIPLIER * bet);
			long intervalIntersectionMin = this.GetIntervalIntersectionMin(betMin, betMax, rangeMin, rangeMax);
			long intervalIntersectionMax = this.GetIntervalIntersectionMax(betMin, betMax, rangeMin, rangeMax);
			bankrotCredits = Randomizer.LongRandom(intervalIntersectionMin, intervalIntersectionMax);
			long minBet = ProfileHelper.BetInfo.MinBet;
			// Rounds to the nearest multiple of the minimum bet. Example: with a min bet of 100, a
			// draw of 1260 gives 12.6, which rounds to 13 and returns 1300.
			float minBetUnits = Mathf.Round(bankrotCredits / (float)minBet);
			long roundedCredits = (long)minBetUnits * minBet;
			return roundedCredits;
		}

		/// <summary>
		/// Clamps s2 into [s1, e1]. Example: for [100, 500] and a range starting at 300, it returns
		/// 300; a start of 600 gives 500, and a start of 10 gives 100.
		/// </summary>
		private long GetIntervalIntersectionMin(long s1, long e1, long s2, long e2)
		{
			long result = s1;
			bool startsAfter = s2 > e1;
			if (startsAfter)
			{
				result = e1;
			}
			else
			{
				bool startsInside = s2 >= s1 && s2 <= e1;
				if (startsInside)
				{
					result = s2;
				}
			}
			return result;
		}

		/// <summary>
		/// Clamps e2 into [s1, e1]. Example: for [100, 500], an end of 900 gives 500, 300 stays
		/// 300, and 50 gives 100. A range lying wholly outside the interval therefore collapses
		/// both bounds to the same endpoint.
		/// </summary>
		private long GetIntervalIntersectionMax(long s1, long e1, long s2, long e2)
		{
			long result = e1;
			bool endsBefore = e2 < s1;
			if (endsBefore)
			{
				result = s1;
			}
			else
			{
				bool endsInside = e2 >= s1 && e2 <= e1;
				if (endsInside)
				{
					result = e2;
				}
			}
			return result;
		}

		/// <summary>
		/// Adds the bet to the lifetime bet total, which later feeds the expected loss. It adds the
		/// HP-dependent share of the bet to the jackpot, saves, and counts the display to the new
		/// value over 20 seconds.
		/// </summary>
		public void ReportSpin(long bet)
		{
			UserModel.Instance.UserProfileVo.DevilTotalBetCoins += bet;
			UserModel.Instance.UserProfileVo.DevilJackpot += this.GetCoinstoJackpotFromBet(bet);
			UserModel.Instance.UserProfileVo.Save();
			this.RefreshText(UserModel.Instance.UserProfileVo.DevilJackpot, 20f);
		}

		/// <summary>
		/// The multiplier is linear in HP. It equals K·(2−N) at HP 1 and K·N at HP max, where K is
		/// the bet-to-jackpot coefficient and N the nonlinearity coefficient, so it averages K
		/// across the HP range. Example: with K = 0.02, N = 0.5 and HP max 5, HP 5 gives 0.01 and
		/// HP 1 gives 0.03. A bet of 1000 at HP 1 then adds 30.
		/// </summary>
		public long GetCoinstoJackpotFromBet(long bet)
		{
			long coins = 0L;
			int devilHpMax = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
			int devilHPCurrent = UserModel.Instance.UserProfileVo.DevilHPCurrent;
			float hpSlope = 2f * AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BETU_DO_JACKPOTU * ((1f - AllDefinitions.DevilSlot.DEVIL_KOEF_NELINEARNEHO_ZBIERANIA) / (1 - devilHpMax));
			float hpOffset = AllDefinitions.DevilSlot.DEVIL_KOEF_NELINEARNEHO_ZBIERANIA * AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BETU_DO_JACKPOTU - devilHpMax / (float)(1 - devilHpMax) * (1f - AllDefinitions.DevilSlot.DEVIL_KOEF_NELINEARNEHO_ZBIERANIA) * 2f * AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BETU_DO_JACKPOTU;
			float multiplier = hpSlope * devilHPCurrent + hpOffset;
			coins = (long)Mathf.Round(bet * multiplier);
			return coins;
		}

		private void RefreshText(long value, float duration)
		{
			this.Text.SetNumberWithAnimation(value, duration, 0f, null);
		}

		private void Update()
		{
		}

		/// <summary>
		/// PointA and PointB are the endpoints of the coin flights. Losses fly from A to B, and the
		/// payout flies from B to A.
		/// </summary>
		public GameObject PointA;

		public GameObject PointB;

		public TextHelper Text;

		public DevilCharacterAnimation _DevilCharacterAnimation;

		public AnimationBasic _AnimationBasic;

		public DynamicMaterialAnimator BackgroundAnimator;

		/// <summary>
		/// Active only while the jackpot payout is counting, together with BackgroundAnimator.
		/// </summary>
		public GameObject BackgroundDuringJackpotCounting;
	}
}
