/*
 * Runs the timed shop bonus that grants free coins and then waits out a cooldown. Awake reads the
 * cooldown, makes sure a TimeManager timer exists for it and wires both buttons to one collect
 * handler. Update polls the timer every frame and shows or hides the collect container only when
 * the ready state changes. Collecting plays particles, animates the coin grant, records the credit
 * with BrainScript as free, counts and saves the collection, and restarts the timer.
 * BrainScript.Instance and the screen objects it uses must exist before a click.
 */
namespace Assets.Main.src.app.components
{
	using Assets.External_Assets.Utils;
	using Assets.External_Assets.Utils.time.timeManager;
	using Assets.Main.src.app.definitions;
	using Assets.Main.src.app.model;
	using Assets.Main.src.app.model.user;
	using Assets.Main.src.app.screens.components;
	using System.Reflection;
	using UnityEngine;
	using UnityEngine.UI;

	public class DailyShopBonusScript : MonoBehaviour
	{
		/// <summary>
		/// Cooldown length in seconds from the economy definitions; it is read in Awake before the
		/// timer is created.
		/// </summary>
		private float LUCKY_TIME;

		public Button CollectButton;

		public Button CollectGiftButton;

		public static int STATE_WAIT = 1;

		/// <summary>
		/// Left at its default of 0, while STATE_WAIT is 1.
		/// </summary>
		public static int STATE_COLLECT;

		public GameObject CoinStartPosition;

		public GameObject CollectContainer;

		public Text CoinsCollectText;

		public static DailyShopBonusScript Instance;

		public ParticleSystem Particle;

		/// <summary>
		/// Starts at -1, which matches neither state, so the first SetState call always updates the
		/// container.
		/// </summary>
		private int m_LastState = -1;

		private const string DAILY_SHOP_BONUS_TIMER_ID = "DailyShopBonusTimerId";

		private void Awake()
		{
			Instance = this;

			this.LUCKY_TIME = AllDefinitions.Economy.GetShopDailyBonusSeconds();

			this.RefreshOnTimeManagerInit();

			this.CollectButton.onClick.AddListener(this.CollectButtonClick);
			this.CollectGiftButton.onClick.AddListener(this.CollectButtonClick);
		}

		/// <summary>
		/// Creates the timer only if it is absent, so calling this again never resets a cooldown
		/// that is already running.
		/// </summary>
		public void RefreshOnTimeManagerInit()
		{
			if (!TimeManager.Instance.IsExist(DAILY_SHOP_BONUS_TIMER_ID))
			{
				TimeManager.Instance.CreateTimer(DAILY_SHOP_BONUS_TIMER_ID, LUCKY_TIME);
				// Applied straight after creation, so the first bonus does not have to wait out a
				// full cooldown.
				TimeManager.Instance.SetExpiredIfRunning(DAILY_SHOP_BONUS_TIMER_ID);
			}
			RefreshProgress(false);
		}

		/// <summary>
		/// Both buttons use this handler, and the container's visibility is what limits clicks to
		/// the ready state.
		/// </summary>
		private void CollectButtonClick()
		{
			Particle.Emit(new ParticleSystem.EmitParams(), 50);
			LuckyWheelButtonScript.SetBet();
			EffectHelper.Instance.AddSoftCurrencyAnimated(
				GetDailyBonusShopIncomeValue(),
				GetCoinPosition(),
				ListaTopScript.Instace.GetCoinPosition());

			BrainScript.Instance.TrackFreeAddCredit(GetDailyBonusShopIncomeValue());

			// Saved before the timer restarts, so the collection count is stored along with the
			// new cooldown.
			UserModel.Instance.UserProfileVo.ShopBonusCollected++;
			UserModel.Instance.UserProfileVo.Save();
			SetNewTimer();

			SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
			AnalyticsWrapper.TrackShopBonus();
		}

		public Vector3 GetCoinPosition()
		{
			return CoinStartPosition.transform.position;
		}

		/// <summary>
		/// CreateTimer replaces the existing timer with a fresh full cooldown, so IsReady turns
		/// false from the next frame.
		/// </summary>
		private void SetNewTimer()
		{
			TimeManager.Instance.CreateTimer(DAILY_SHOP_BONUS_TIMER_ID, LUCKY_TIME);
			UserModel.Instance.UserProfileVo.Save();
			RefreshProgress(true);
			GameModel.Instance.Save();
		}

		/// <summary>
		/// The text is rewritten every frame, while SetState changes the container only when
		/// readiness flips.
		/// </summary>
		private void Update()
		{
			CoinsCollectText.text = GetDailyIncome();

			if (IsReady())
			{
				SetState(STATE_COLLECT);
			}
			else
			{
				SetState(STATE_WAIT);
			}
		}

		public string GetTimer()
		{
			return TimeManager.Instance.GetTimerInfoExpireteTimeFormat(DAILY_SHOP_BONUS_TIMER_ID, DateTimeHelper.FormatType.DIGITAL);
		}

		public static float GetTimerFloat()
		{
			return TimeManager.Instance.GetTimerInfoExpireteTimeFormatFloat(DAILY_SHOP_BONUS_TIMER_ID);
		}

		public string GetDailyIncome()
		{
			return StringHelper.FormatCurrency(GetDailyBonusShopIncomeValue());
		}

		/// <summary>
		/// A missing timer also counts as ready; being static lets other screens check readiness
		/// without an instance.
		/// </summary>
		public static bool IsReady()
		{
			return TimeManager.Instance.IsExpired(DAILY_SHOP_BONUS_TIMER_ID) || !TimeManager.Instance.IsExist(DAILY_SHOP_BONUS_TIMER_ID);
		}

		private long GetDailyBonusShopIncomeValue()
		{
			return ProfileHelper.GetIncomecDailyBonussBasic();
		}

		/// <summary>
		/// Only changes the container when the state differs from the last one; any other value is
		/// recorded without touching the UI.
		/// </summary>
		private void SetState(int state)
		{
			if (m_LastState != state)
			{
				if (state == STATE_COLLECT)
				{
					CollectContainer.SetActive(true);
				}
				else if (state == STATE_WAIT)
				{
					CollectContainer.SetActive(false);
				}

				m_LastState = state;
			}
		}

		public int GetState()
		{
			return m_LastState;
		}

		private void RefreshProgress(bool animate)
		{
		}
	}
}
