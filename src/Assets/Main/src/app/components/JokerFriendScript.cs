/*
 * Drives the joker-friend widget. Two TimeManager timers, polled every frame in Update, decide
 * whether the active view, the purchase teaser or nothing is shown. The non-active timer is
 * started longer than the active one, so the teaser shows for the remaining span after the active
 * timer ends. While active, spin, respin and hourly-bonus events each pay a bonus scaled from
 * hourly credits through EffectHelper's sine coin animation. The definition is loaded in Awake, so
 * Activate depends on Awake having run.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.Main.src.app.utils.graphics;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils.time;

namespace Assets.Main.src.app.components {
    public class JokerFriendScript : MonoBehaviour, IInspectable {

        public Button JokerActiveButton;
        public Button NonActiveButton;
        public GameObject ActiveContainer;
        public GameObject NonActiveContainer;
        public GameObject CoinStartPosition;
        public GameObject Particles;
        public AnimationBasic AnimationBasic;
        public Text TimerText;
        /// <summary>
        /// Loaded in Awake; supplies the active span, the extra teaser span and the collect
        /// multiplier.
        /// </summary>
        private JokerFriendDefinition m_Definition;

        /// <summary>
        /// Timer ids in TimeManager; the static zone checks use them, so other code can query the
        /// state without an instance.
        /// </summary>
        public const string JOKER_FRIED_ACTIVE_TIME_ID = "JokerFriendActiveTimerId";
        public const string JOKER_FRIED_NON_ACTIVE_TIME_ID = "JokerFriendNonActiveTimerId";

        public static JokerFriendScript Instance;


        private void Awake() {
            m_Definition = AllDefinitions.InAppPurchases.GetJokerFriendDefinition();


            Instance = this;
            JokerActiveButton.onClick.AddListener(JokerActiveClick);
            NonActiveButton.onClick.AddListener(JokerNonActiveClick);
            AnimationBasic.SIGNAL_ANIMATION_COMPLETED.AddListener(AnimationCompleted);
            // Index 0 is the idle loop; every completed animation returns to it, including the
            // index 1 played for a payout.
            AnimationBasic.PlayOnIndex(0, true);
        }

        private void AnimationCompleted() {
            AnimationBasic.PlayOnIndex(0, true);
        }

        public Vector3 GetCoinPosition() {
            return CoinStartPosition.transform.position;
        }

        private void JokerActiveClick() {
            ScreenHolder.Instance.ShowScreen<JokerFriendInfoView>();
        }

        private void JokerNonActiveClick() {
            ScreenHolder.Instance.ShowScreen<specialOffer.SpecialOfferJokerFriendView>();
        }

        /// <summary>
        /// Active is tested first, so while both timers run the active view wins and the text shows
        /// the active timer's expiry.
        /// </summary>
        void Update() {

            if (IsJokerFriendActiveZone()) {
                TimerText.text = TimeManager.Instance.GetTimerInfoExpireteTimeFormat(JOKER_FRIED_ACTIVE_TIME_ID);
                ActiveContainer.SetActive(true);
                NonActiveContainer.SetActive(false);
            }
            else if (IsJokerFriendDeactiveZone()) {
                ActiveContainer.SetActive(false);
                NonActiveContainer.SetActive(true);
            }
            else {
                ActiveContainer.SetActive(false);
                NonActiveContainer.SetActive(false);
            }
        }

        public static bool IsJokerFriendActiveZone() {
            return TimeManager.Instance.IsRunning(JOKER_FRIED_ACTIVE_TIME_ID);
        }

        public static bool IsJokerFriendDeactiveZone() {
            return TimeManager.Instance.IsRunning(JOKER_FRIED_NON_ACTIVE_TIME_ID);
        }

        /// <summary>
        /// Only the active timer is checked, at the moment of the event; the payout follows 2.5s
        /// after animation 1 starts.
        /// </summary>
        private void TryCreateJokerEffect() {
            if (IsJokerFriendActiveZone()) {
                AnimationBasic.PlayOnIndex(1, true);
                CallBackManager.Instance.AddCallBack(2.5f, delegate () {

                    // Switching off and then on re-enables the particle object even if it was
                    // already active.
                    Particles.SetActive(false);
                    Particles.SetActive(true);

                    // Hourly credits times the collect multiplier, truncated toward zero by the
                    // cast.
                    long freeCoins = (long)(ProfileHelper.GetIncomecHourlyCreditsBasic() * m_Definition._CollectMultiplier);

                    BrainScript.Instance.TrackFreeAddCredit(freeCoins);

                    // The callback restores the idle animation and hides the particles;
                    // AddSoftCurrencyAnimatedSine schedules it with the last coin's launch.
                    EffectHelper.Instance.AddSoftCurrencyAnimatedSine(freeCoins, GetCoinPosition(), ListaTopScript.Instace.GetCoinPosition(), Static.JOKER_FRIEND, 1, delegate () {
                        AnimationBasic.PlayOnIndex(0, true);
                        Particles.SetActive(false);
                    });

                });
            }
        }

        public void ActionAfterReSpin() {
            TryCreateJokerEffect();
        }

        public void ActionAfterSpin() {
            TryCreateJokerEffect();
        }

        public void ActionCollectHourlyBonus() {
            TryCreateJokerEffect();
        }

        [ShowAsButton]
        public void Activate() {
            // The teaser timer spans active time plus the after-time, so with active 10 and after
            // 5 the active view shows from 0 to 10 and the teaser from 10 to 15.
            TimeManager.Instance.CreateTimer(JOKER_FRIED_ACTIVE_TIME_ID, m_Definition._ActiveTime);
            TimeManager.Instance.CreateTimer(JOKER_FRIED_NON_ACTIVE_TIME_ID, m_Definition._ActiveTime + m_Definition._DeactiveTimeAfter);

            LuckyWheelButtonScript.Instance.SetReadyHourlyBonus();
        }

        [ShowAsButton]
        public void Deactivate() {
            TimeManager.Instance.SetExpiredIfRunning(JOKER_FRIED_ACTIVE_TIME_ID);
            TimeManager.Instance.SetExpiredIfRunning(JOKER_FRIED_NON_ACTIVE_TIME_ID);
        }

        [ShowAsButton]
        public void FreeActivation() {
            // The free-activation counter is incremented and saved before the timers start.
            UserModel.Instance.UserProfileVo.JokerFriendFreeActivations++;
            UserModel.Instance.UserProfileVo.Save();

            TimeManager.Instance.CreateTimer(
                JOKER_FRIED_ACTIVE_TIME_ID,
                AllDefinitions.Economy.GetTimeForJokerFriendFree()
            );

            // Twice the free span, so the teaser lasts as long as the active period: a span of T
            // gives active 0–T and teaser T–2T.
            TimeManager.Instance.CreateTimer(
                JOKER_FRIED_NON_ACTIVE_TIME_ID, 
                AllDefinitions.Economy.GetTimeForJokerFriendFree() * 2
            );

            LuckyWheelButtonScript.Instance.SetReadyHourlyBonus();
        }
    }
}
