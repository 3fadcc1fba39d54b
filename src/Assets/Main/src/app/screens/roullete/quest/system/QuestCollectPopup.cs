/*
 * Shows the reward popup for a roulette quest in one of two layouts: the larger one for the last
 * reward and the small one otherwise. ShowWin computes the reward from the bet, flies the popup in
 * from the reward icon and locks the top and bottom buttons. Claim opens the gift and counts the
 * value up, after which Collect and a rewarded-ad Double appear. Every path ends in Finish, which
 * passes the final amount to BrainScript, flies coins, saves the quest data and, after the popup
 * shrinks, runs the end callback. isLastPopup is set by ShowWin and picks the label and count
 * duration used throughout, so it must be set before any helper reads it.
 */
namespace Assets.Main.src.app.screens.roullete.quest.system
{
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.screens.components;
    using External_Assets.Utils;
    using DG.Tweening;
    using model;
    using UnityEngine;
    using UnityEngine.UI;

    public class QuestCollectPopup : MonoBehaviour
    {
        [Header("Last Win Popup")]
        [SerializeField] private GameObject lastWinPopup = null;
        [SerializeField] private GameObject lastWinPopupGiftClossed = null;
        [SerializeField] private GameObject lastWinPopupGiftOpenned = null;
        [SerializeField] private TextHelper lastWinValue = null;
        
        [Header("Small Win Popup")]
        [SerializeField] private GameObject smallWinPopup = null;
        [SerializeField] private GameObject smallWinPopupGiftClossed = null;
        [SerializeField] private GameObject smallWinPopupGiftOpenned = null;
        [SerializeField] private TextHelper smallWinValue = null;
        
        [SerializeField] private Button collectButton = null;
        [SerializeField] private Button claimButton = null;
        [SerializeField] private Transform popupHolder = null;
        [SerializeField] private Image blackBackground = null;
        [SerializeField] private Button doubleButton = null;
        [SerializeField] private Text doubleButtonText = null;

        private System.Action onEndShowWin;
        /// <summary>
        /// Holds the amount paid on Finish; Double overwrites it with the boosted value, so Finish
        /// pays whichever value was set last.
        /// </summary>
        private long totalWin = 0;

        private bool isLastPopup;
        
        /// <summary>
        /// Seconds the claimed amount takes to count up on the last-reward layout; the small layout
        /// uses smallWinValueDuration.
        /// </summary>
        [SerializeField]
        private float lastWinValueDuration = 8.0f;
        
        [SerializeField]
        private float smallWinValueDuration = 4.0f;

        private void Awake()
        {
            doubleButton.onClick.AddListener(DoubleClick);
        }

        private void Start()
        {
            // Claim hides itself, so it runs once per popup. Collect and Double become visible
            // only after the count-up duration has passed.
            claimButton.onClick.AddListener(delegate {
                claimButton.gameObject.SetActive(false);
                GetWinValueTextHelper().SetNumberWithAnimation(totalWin, GetWinValueDuration());

                DOTween.Sequence().AppendInterval(GetWinValueDuration()).OnComplete(delegate {
                    collectButton.gameObject.SetActive(true);
                    doubleButton.gameObject.SetActive(true);
                });

                if (isLastPopup)
                {
                    lastWinPopupGiftClossed.SetActive(false);
                    lastWinPopupGiftOpenned.SetActive(true);
                } 
                else
                {
                    smallWinPopupGiftClossed.SetActive(false);
                    smallWinPopupGiftOpenned.SetActive(true);
                }
            });

            collectButton.onClick.AddListener(delegate {
                Finish();
                collectButton.gameObject.SetActive(false);
            });
        }

        public void Init()
        {
            gameObject.SetActive(false);
            blackBackground.color = new Color(0, 0, 0, 0);
            popupHolder.localScale = Vector3.zero;
            lastWinValue.SetPrefix("$");
            smallWinValue.SetPrefix("$");
        }

        /// <summary>
        /// Hides Double at once so a second tap cannot start another ad. On failure nothing else
        /// changes and Collect stays available.
        /// </summary>
        private void DoubleClick()
        {
            doubleButton.gameObject.SetActive(false);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick($"{this.GetType().Name}/{System.Reflection.MethodBase.GetCurrentMethod().Name}");

            AdsHelper.Instance.RewardedVideo.Show(delegate (bool succes) {

                if (succes)
                {
                    // totalWin is replaced, not added to, so Finish credits only the boosted
                    // amount. Collect is hidden and Finish runs one second after the quick
                    // 0.2-second count.
                    totalWin = GetDoubleReward();
                    GetWinValueTextHelper().SetNumberWithAnimation(totalWin, 0.2f);
                    collectButton.gameObject.SetActive(false);

                    DOTween.Sequence().AppendInterval(1f).OnComplete(delegate {
                        Finish();
                    });
                }

            }, "POSITION_MEGA_WIN", 1.2f);
        }
        
        /// <summary>
        /// Returns 1.2 times totalWin, passed through RoundToSignificantDigits with 2 digits and
        /// truncated to long; a totalWin of 1000 gives 1200.
        /// </summary>
        private long GetDoubleReward()
        {
            return (long)MathHelper.RoundToSignificantDigits(totalWin * 1.2f, 2);
        }

        public void ShowWin(long totalBet, RouletteQuestSystemReward reward, Vector3 rewardPosition, System.Action onEndShowWin, bool isLastPopup)
        {
            // The cast truncates: a total bet of 1000 with percentageReward 0.15 gives 150.
            this.totalWin = (long) (totalBet * reward.percentageReward);
            this.onEndShowWin = onEndShowWin;
            this.isLastPopup = isLastPopup;

            GetWinValueTextHelper()._clearZero = true;

            claimButton.gameObject.SetActive(true);
            doubleButton.gameObject.SetActive(false);
            // The Double label shows the boosted figure before the player claims.
            doubleButtonText.text = $"{GetDoubleReward()}";

            blackBackground.DOFade(.7f, .5f);
            // The bottom buttons are disabled both right away below and again when this scale-in
            // completes.
            popupHolder.DOScale(1, 1).SetEase(Ease.InOutExpo).OnComplete(delegate {
                RouletteEngine.Roulette.BottomButtonsInteractable(false);
            });
            // The holder jumps to the reward icon's position and moves to the world origin during
            // the same second it scales up.
            popupHolder.position = rewardPosition;
            popupHolder.DOMove(Vector3.zero, 1f);

            SetupPopup(isLastPopup);
            ListaTopScript.Instace.SetButtonsInteractable(false);
            RouletteEngine.Roulette.BottomButtonsInteractable(false);
        }

        /// <summary>
        /// Turns off every element of both layouts, then shows only the chosen layout's popup,
        /// closed gift and value label; the opened gift appears on Claim.
        /// </summary>
        public void SetupPopup(bool isLastPopup)
        {
            GetWinValueTextHelper().SetNumber(0);
            claimButton.gameObject.SetActive(true);
            collectButton.gameObject.SetActive(false);
            
            lastWinPopup.SetActive(false);
            lastWinPopupGiftClossed.SetActive(false);
            lastWinPopupGiftOpenned.SetActive(false);
            lastWinValue.gameObject.SetActive(false);
            smallWinPopup.SetActive(false);
            smallWinPopupGiftClossed.SetActive(false);
            smallWinPopupGiftOpenned.SetActive(false);
            smallWinValue.gameObject.SetActive(false);

            if (isLastPopup)
            {
                lastWinPopup.SetActive(true);
                lastWinPopupGiftClossed.SetActive(true);
                lastWinValue.gameObject.SetActive(true);
            }
            else
            {
                smallWinPopup.SetActive(true);
                smallWinPopupGiftClossed.SetActive(true);
                smallWinValue.gameObject.SetActive(true);
            }

            gameObject.SetActive(true);
        }


        private void Finish()
        {
            BrainScript.Instance.TrackFreeAddCredit(this.totalWin, null);
            AddCurrencyWinAnimation(totalWin);
            GetWinValueTextHelper().SetNumberWithAnimation(0, .4f);

            claimButton.gameObject.SetActive(false);
            doubleButton.gameObject.SetActive(false);
            // The close tweens share RouletteQuestSystem.TweenId with the coin sequence, so
            // DOTween calls by that id reach all of them together.
            blackBackground.DOFade(0, .5f).SetId(RouletteQuestSystem.TweenId);

            popupHolder.DOScale(0, 1).SetEase(Ease.InOutExpo).OnComplete(delegate {
                gameObject.SetActive(false);
                this.onEndShowWin?.Invoke();
                if(this.isLastPopup)
                {
                    // Only the last reward resets the quest system, and only after the end
                    // callback has run.
                    RouletteEngine.Roulette.rouletteQuestSystem.ResetToDefaults();
                }
                
            }).SetId(RouletteQuestSystem.TweenId);

            // Quest data is saved at once, before the shrink tween ends and before ResetToDefaults
            // runs for the last popup, so the state saved here is the one before the reset.
            RouletteDefinitions.SaveQuests(RouletteEngine.Roulette.rouletteQuestSystem.data);
        }

        private void AddCurrencyWinAnimation(long win)
        {
            // Top and bottom buttons come back on only when this sequence completes, after a
            // two-second interval appended after the coin callbacks, not when the popup closes.
            var seq = DOTween.Sequence().SetId(RouletteQuestSystem.TweenId);
            seq.InsertCallback(0, () =>
            {
                EffectHelper.Instance.AddSoftCurrencyAnimated(win, GetWinValueTextHelper().transform.position, ListaTopScript.Instace.GetCoinPosition());
            });

            seq.InsertCallback(0.1f, () =>
            {
                win = 0;
            });
            
            seq.AppendInterval(2.0f);
            seq.OnComplete(() =>
            {
                ListaTopScript.Instace.SetButtonsInteractable(true);
                RouletteEngine.Roulette.BottomButtonsInteractable(true);
            });
        }

        /// <summary>
        /// Both helpers choose by isLastPopup, so they follow whichever layout ShowWin last
        /// selected.
        /// </summary>
        private TextHelper GetWinValueTextHelper()
        {
            return isLastPopup ? lastWinValue : smallWinValue;
        }

        private float GetWinValueDuration()
        {
            return isLastPopup ? lastWinValueDuration : smallWinValueDuration;
        }
    }
}
