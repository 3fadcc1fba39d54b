/*
 * Drives the lucky-spin button from one TimeManager timer. Each frame, Update shows the spin
 * button while that timer has expired or is missing, and otherwise shows the respin panel with the
 * remaining time. A spin click restarts the timer, saves both models, replaces the reminder
 * notifications and opens LuckyWheelPopUpView. Reminders use a block of consecutive IDs whose base
 * is stored in the game state. CancelNotification must therefore see the same m_Times count as
 * CreateNewNotification did to remove the whole block.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.luckyWheel;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.components {
    public class LuckyWheelButtonScript : MonoBehaviour {

        public Button SpinButton;
        public Button RespinButton;
        public GameObject RespinContainer;
        public GameObject WheelContainer;
        public GameObject CoinStartPosition;
        public Text TimerRespinText;
        private const string LUCKY_SPIN_TIMER_ID = "LuckySpinTimerId";
        public const string DEAL_OF_FUN_TIMER_ID = "ZmazatLuckySpinTimerId";
        
        public static int STATE_SPIN = 0;
        public static int STATE_RESPIN = 1;
        public static int STATE_DEAL_OF_FUN = 2;

        public static LuckyWheelButtonScript Instance;

        private int m_LastState = -1;
        /// <summary>
        /// Hours between successive reminders after the first; CreateNewNotification adds them up.
        /// </summary>
        private List<long> m_Times;

        private void Awake() {
            LuckyWheelButtonScript.Instance = this;

            // Two gap schedules in hours; users in their first two sessions get the first,
            // shorter-starting one.
            List<long> timeCashFlow = new List<long>() { 3, 6, 24, 3, 24, 3, 24, 24, 36, 48 };
            List<long> timeNonCashFlow = new List<long>() { 5, 24, 5, 24, 5, 24, 24, 36, 48, 48 };
            if (timeCashFlow.Count != timeNonCashFlow.Count && timeNonCashFlow.Count == 10) {
                throw new IOException("Pice pocet musi sediet v definicii notifikacii");
            }

            if (UserModel.Instance.UserProfileVo.SessionCounter <= 2) {
                m_Times = timeCashFlow;
            } else {
                m_Times = timeNonCashFlow;
            }

            this.RefreshOnTimeManagerInit();

            SpinButton.onClick.AddListener(SpinButtonClick);
            RespinButton.onClick.AddListener(RespinButtonClick);
        }

        public void RefreshOnTimeManagerInit() {
            // Only a missing timer is created, and it goes straight through SetExpiredIfRunning;
            // an existing timer keeps its remaining time.
            if (!TimeManager.Instance.IsExist(LUCKY_SPIN_TIMER_ID)) {
                TimeManager.Instance.CreateTimer(LUCKY_SPIN_TIMER_ID, GetTimeToHourBonus());
                TimeManager.Instance.SetExpiredIfRunning(LUCKY_SPIN_TIMER_ID);
            }
        }

        public void SetReadyHourlyBonus() {
            TimeManager.Instance.SetExpiredIfRunning(LUCKY_SPIN_TIMER_ID);
        }

        /// <summary>
        /// Flags an automatic bet at start while the player's level is at or below
        /// ONBOARDING_COLLECT.
        /// </summary>
        public static void SetBet() {
            if (AllDefinitions.Onboarding.ONBOARDING_COLLECT >= UserModel.Instance.UserProfileVo.PlayerLevel) {
                GameModel.Instance._GameState.CanAutoSetbetOnStart = true;
            }
        }

        public Vector3 GetCoinPosition() {
            return this.CoinStartPosition.transform.position;
        }

        /// <summary>
        /// The timer restart and the notification rebuild happen before the popup opens.
        /// </summary>
        private void SpinButtonClick() {
            SetBet();
            AnalyticsWrapper.TrackSpin();
            this.SetNewTimer();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.ShowScreen<LuckyWheelPopUpView>(null);
        }

        private void RespinButtonClick() {
            GameActionListenerManager.Instance.ActionRespinButttonClick();
        }

        /// <summary>
        /// Restarts the countdown for GetTimeToHourBonus seconds, saves, then rebuilds the
        /// reminders.
        /// </summary>
        private void SetNewTimer() {
            TimeManager.Instance.CreateTimer(LUCKY_SPIN_TIMER_ID, this.GetTimeToHourBonus());
            UserModel.Instance.UserProfileVo.Save();

            this.CreateNewNotification();

            GameModel.Instance.Save();
        }

        /// <summary>
        /// Cancels the base ID and the m_Times.Count IDs after it, e.g. base 100 with 10 gaps
        /// cancels 100 to 110.
        /// </summary>
        public void CancelNotification() {
            NotificationWrapper.CancelNotification(GameModel.Instance._GameState.LastNotificationLuckySpinBonusId);

            for (int i = 1; i <= m_Times.Count; i++) {
                NotificationWrapper.CancelNotification(GameModel.Instance._GameState.LastNotificationLuckySpinBonusId + i);
            }
        }

        public void CreateNewNotification() {
            this.CancelNotification();

            string message = "Collect Your BIG Lucky Spin Bonus!";
            // Moving the base past the old block keeps new IDs from reusing cancelled ones: base
            // 100 with 10 gaps becomes 111, and 111 to 121 are scheduled.
            GameModel.Instance._GameState.LastNotificationLuckySpinBonusId += m_Times.Count + 1;

            long totalTime = (long)GetTimeToHourBonus();

            NotificationWrapper.Notification((int)totalTime, "Slots Casino", message, GameModel.Instance._GameState.LastNotificationLuckySpinBonusId, NotificationWrapper.Types.Wheel);

            // Delays accumulate: with a first delay of 14400 s and cash-flow gaps of 3 h and 6 h,
            // the next two reminders fire at 25200 s and 46800 s.
            for (int i = 1; i <= m_Times.Count; i++) {
                totalTime += m_Times[i - 1] * 60 * 60;
                NotificationWrapper.Notification((int)totalTime, "Slots Casino", message, GameModel.Instance._GameState.LastNotificationLuckySpinBonusId + i, NotificationWrapper.Types.Wheel);
            }
        }

        /// <summary>
        /// SetState only touches GameObjects when the state changes, but the countdown text is
        /// rewritten every frame while waiting.
        /// </summary>
        private void Update() {
            if (IsReady()) {
                this.SetState(STATE_SPIN);
            } else {
                this.SetState(STATE_RESPIN);
                this.TimerRespinText.text = string.Format("<color=#1B1B1B>{0} </color>", this.GetLuckyTimer());
            }
        }

        public string GetLuckyTimer() {
            return TimeManager.Instance.GetTimerInfoExpireteTimeFormat(LUCKY_SPIN_TIMER_ID, DateTimeHelper.FormatType.DIGITAL);
        }

        public static float GetLuckyTimerFloat() {
            return TimeManager.Instance.GetTimerInfoExpireteTimeFormatFloat(LUCKY_SPIN_TIMER_ID);
        }

        public string GetHourlyIncome() {
            return StringHelper.FormatCurrency(this.GetHourlyIncomeValue(),false);
        }

        /// <summary>
        /// A missing timer counts as ready, just like an expired one.
        /// </summary>
        public static bool IsReady() {
            return TimeManager.Instance.IsExpired(LUCKY_SPIN_TIMER_ID) || !TimeManager.Instance.IsExist(LUCKY_SPIN_TIMER_ID);
        }

        private long GetHourlyIncomeValue() {
            return ProfileHelper.GetIncomecHourlyCreditsBasic();
        }
        
        /// <summary>
        /// Only STATE_SPIN and STATE_RESPIN change visibility; any other value is just recorded.
        /// </summary>
        private void SetState(int state) {
            if (m_LastState != state) {
                if (state == LuckyWheelButtonScript.STATE_SPIN) {
                    this.SpinButton.gameObject.SetActive(true);
                    this.RespinContainer.gameObject.SetActive(false);
                    this.WheelContainer.gameObject.SetActive(true);
                } else if (state == LuckyWheelButtonScript.STATE_RESPIN) {
                    this.SpinButton.gameObject.SetActive(false);
                    this.RespinContainer.gameObject.SetActive(true);
                    this.WheelContainer.gameObject.SetActive(false);
                } 
                m_LastState = state;
            }
        }

        /// <summary>
        /// Returns -1 until the first Update.
        /// </summary>
        public int GetState() {
            return m_LastState;
        }

        /// <summary>
        /// Returns seconds; the joker friend override applies while IsJokerFriendActiveZone is
        /// true.
        /// </summary>
        private float GetTimeToHourBonus() {
            return JokerFriendScript.IsJokerFriendActiveZone() ? AllDefinitions.InAppPurchases.GetJokerFriendDefinition()._OverrideTimeForLuckyWheelSeconds : AllDefinitions.Economy.GetTimeForLuckyWheelSeconds();
        }
        
    }
}
