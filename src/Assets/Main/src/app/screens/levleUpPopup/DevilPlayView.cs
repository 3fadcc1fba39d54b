/*
 * Runs a dice duel between the player and the devil in a popup. PlayerPlay decides both totals up
 * front, saves them and throws the player's dice; the totals are freshly rolled under win counters
 * and a balance, or read back from the profile. Each player die's SIGNAL_COMPLETED feeds
 * PlayerFinish, whose third call reveals the player total and schedules PlayDevil. The devil's
 * dice then feed DevilFinish, whose third call schedules ShowScore. ShowScore offers OK for a
 * decided game or Again for a draw, and GameCompletedClick closes the popup and reports the
 * outcome to the DevilEngine.
 */
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.model;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils;
using System;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app;
using System.Linq;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.game;
using Assets.Main.src.game.engines.devil;
using Assets.Main.src.app.screens.levelScreen;


namespace Assets.Main.src.app.screens.levleUpPopup
{
	[ScreenViewPath("DevilPlayPopUp")]
	public class DevilPlayView : ScreenView {
        public GameObject Fires;
        public Button CloseButton;
        public Button PlayButton;
        public Button AgainButton;
        public Button OkButton;

        public DiceMicroEngine[] _DicesPlayer;
        public DiceMicroEngine[] _DicesDevil;

        /// <summary>
        /// These count SIGNAL_COMPLETED reports in the current roll. PlayerPlay zeroes them so a
        /// replay after a draw can reach 3 again; without that reset the == 3 checks would never
        /// match a second time.
        /// </summary>
        int m_CountPlayerFinish;
        int m_CountDevilFinish;

        public GameObject DevilFace;
        public GameObject DevilDices;
        public GameObject PlayerDices;
        public GameObject PlayerWinAnimation;
        public GameObject DevilWinAnimation;
        public GameObject DrawAnimation;

        public GameObject MortalCombatPanel;

        public TextHelper PlayerScoreText;
        public TextHelper DevilScoreText;

        /// <summary>
        /// The totals are decided before any die moves. The dice only animate toward them, and
        /// every result branch compares these two.
        /// </summary>
        int m_DevilNumber;
        int m_PlayerNumber;

        public bool m_LoadGame;

        static bool FAST_MODE = false;

        /// <summary>
        /// Stores whether the next roll replays the totals saved in the profile, then puts the
        /// popup back to its pre-roll look.
        /// </summary>
        public void SetParams(bool loadGame) {
            m_LoadGame = loadGame;
            SetToDefault();
        }

        /// <summary>
        /// Hooks both dice sets and all four buttons; Close and OK share GameCompletedClick.
        /// </summary>
        protected override void Awake () {
            foreach (DiceMicroEngine engine in _DicesPlayer) {
                engine.SIGNAL_COMPLETED.AddListener(PlayerFinish);
            }
            foreach (DiceMicroEngine engine in _DicesDevil) {
                engine.SIGNAL_COMPLETED.AddListener(DevilFinish);
            }
			
            base.Awake ();

            CloseButton.onClick.AddListener (GameCompletedClick);
            PlayButton.onClick.AddListener (PlayButtonClick);
            AgainButton.onClick.AddListener (PlayAgainButtonClick);
            OkButton.onClick.AddListener (GameCompletedClick);
        }

        void PlayButtonClick() {
            
            PlayerPlay();
        }

        /// <summary>
        /// Clears m_LoadGame so a draw is re-rolled instead of replaying the same saved pair.
        /// </summary>
        void PlayAgainButtonClick()
        {
            m_LoadGame = false;
            PlayerPlay();
        }

        /// <summary>
        /// Picks an int in [startInclusive, endExlusive), giving each value the weight
        /// GetPropability(i) divided by the range's total, so the weights add to 1. Callers keep
        /// the range non-empty: every upper bound is 19 or a total drawn from 8 or higher.
        /// </summary>
        public int GetDiceRandom(int startInclusive, int endExlusive)
        {
            double totalSum = 0;
            for (int i = startInclusive; i < endExlusive; ++i)
            {
                totalSum += GetPropability(i);
            }

            List<ProbabilityItem<int>> list = new List<ProbabilityItem<int>>();
            for (int i = startInclusive; i < endExlusive; ++i)
            {
                list.Add(new ProbabilityItem<int>(GetPropability(i) / totalSum, i));
            }

            return Randomizer.RandomWithProbability(list.ToArray()).Value;
        }

        /// <summary>
        /// Bell-shaped weight 0.95^((10.5 - x)^2), symmetric around 10.5. For x = 10 or 11 it gives
        /// 0.95^0.25 ≈ 0.987, while x = 3 or 18 gives 0.95^56.25 ≈ 0.056, so middle totals come up
        /// about 18 times as often as the extremes.
        /// </summary>
        public double GetPropability(int x)
        {
            float power = Mathf.Pow(-x + 10.5f, 2f);
            return Mathf.Pow(0.95f, power);
        }

        void PlayerPlay() {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            m_CountPlayerFinish = 0;
            m_CountDevilFinish = 0;
            
            PlayButton.gameObject.SetActive(false);
            AgainButton.gameObject.SetActive(false);
            DevilFace.SetActive(false);
            PlayerDices.SetActive(true);
            DevilDices.SetActive(false);
            DevilWinAnimation.SetActive(false);
            PlayerWinAnimation.SetActive(false);
            DrawAnimation.SetActive(false);
            MortalCombatPanel.SetActive(false);
            m_CountDevilFinish = 0;
            m_CountPlayerFinish = 0;

            // A fresh roll fixes both totals here and saves them with the counters before any
            // animation, so a later roll with m_LoadGame true reads back the same outcome.
            if (!m_LoadGame)
            {
                string turn = "draw";

                // Onboarding: until DevilPlayerTotalWins reaches DEVIL_ONBOARDING_WINS, the player
                // always wins with a total in 8..18, and the devil is drawn from 3 up to one below
                // it. These forced games do not touch DevilBalanceWinNumber.
                if (AllDefinitions.DevilSlot.DEVIL_ONBOARDING_WINS > UserModel.Instance.UserProfileVo.DevilPlayerTotalWins)
                {
                    UserModel.Instance.UserProfileVo.DevilPlayerTotalWins++;
                    UserModel.Instance.UserProfileVo.DevilMiniGamePlayerNumber = m_PlayerNumber = GetDiceRandom(8, 19);
                    UserModel.Instance.UserProfileVo.DevilMiniGameDevilNumber = m_DevilNumber = GetDiceRandom(3, m_PlayerNumber);
                    turn = "player";
                }
                else if (UserModel.Instance.UserProfileVo.DevilDevilTotalWins == 0)
                {
                    // Reached once onboarding is done and the devil has never won: the devil is
                    // forced to win, mirroring the onboarding branch.
                    UserModel.Instance.UserProfileVo.DevilDevilTotalWins++;
                    UserModel.Instance.UserProfileVo.DevilMiniGameDevilNumber = m_DevilNumber = GetDiceRandom(8, 19);
                    UserModel.Instance.UserProfileVo.DevilMiniGamePlayerNumber = m_PlayerNumber = GetDiceRandom(3, m_DevilNumber);
                    turn = "devil";
                }
                else
                {
                    // DevilBalanceWinNumber goes up on a devil win and down on a player win below.
                    // Once its magnitude reaches DEVIL_BALANCE_WINS_NUMBER, the side behind is
                    // forced to win with a total in 10..18. A positive balance favours the player
                    // and a negative one the devil, and the forced win then moves the balance one
                    // step back toward zero.
                    if (Math.Abs(UserModel.Instance.UserProfileVo.DevilBalanceWinNumber) >= AllDefinitions.DevilSlot.DEVIL_BALANCE_WINS_NUMBER)
                    {
                        if (UserModel.Instance.UserProfileVo.DevilBalanceWinNumber > 0)
                        {
                            UserModel.Instance.UserProfileVo.DevilMiniGamePlayerNumber = m_PlayerNumber = GetDiceRandom(10, 19);
                            UserModel.Instance.UserProfileVo.DevilMiniGameDevilNumber = m_DevilNumber = GetDiceRandom(3, m_PlayerNumber);
                        }
                        else
                        {
                            UserModel.Instance.UserProfileVo.DevilMiniGameDevilNumber = m_DevilNumber = GetDiceRandom(10, 19);
                            UserModel.Instance.UserProfileVo.DevilMiniGamePlayerNumber = m_PlayerNumber = GetDiceRandom(3, m_DevilNumber);
                        }
                    }
                    else
                    {
                        // Within the balance limit both totals are independent draws from 3..18,
                        // so a draw is possible.
                        UserModel.Instance.UserProfileVo.DevilMiniGamePlayerNumber = m_PlayerNumber = GetDiceRandom(3, 19);
                        UserModel.Instance.UserProfileVo.DevilMiniGameDevilNumber = m_DevilNumber = GetDiceRandom(3, 19);
                    }


                    // Equal totals change no counter and leave turn as "draw".
                    if (m_DevilNumber > m_PlayerNumber)
                    {
                        UserModel.Instance.UserProfileVo.DevilDevilTotalWins++;
                        UserModel.Instance.UserProfileVo.DevilBalanceWinNumber++;
                        turn = "devil";
                    }
                    else if (m_DevilNumber < m_PlayerNumber)
                    {
                        UserModel.Instance.UserProfileVo.DevilPlayerTotalWins++;
                        UserModel.Instance.UserProfileVo.DevilBalanceWinNumber--;
                        turn = "player";
                    }
                }

                AnalyticsWrapper.TrackDevilFeatureGame(UserModel.Instance.UserProfileVo.DevilDevilTotalWins,
                    UserModel.Instance.UserProfileVo.DevilPlayerTotalWins,
                    turn,
                    UserModel.Instance.UserProfileVo.DevilHPCurrent);
                UserModel.Instance.UserProfileVo.Save();
            }
            else
            {
                // Replays the saved pair without touching any counter or analytics.
                m_DevilNumber = UserModel.Instance.UserProfileVo.DevilMiniGameDevilNumber;
                m_PlayerNumber = UserModel.Instance.UserProfileVo.DevilMiniGamePlayerNumber;
            }

            PlayerScoreText._clearZero = true;
            DevilScoreText._clearZero = true;
            
            PlayerScoreText.SetNumber(0);
            DevilScoreText.SetNumber(0);
            
            PlayerScoreText.gameObject.SetActive(false);
            DevilScoreText.gameObject.SetActive(false);

            // Parks the score panel at y 340 so PlayerFinish can slide it down to 220.
            MortalCombatPanel.transform.localPosition = new Vector3(0f, 340f, 0);

            // The player's dice start below the view at 3.2 scale, then fly to y 40 while
            // shrinking to normal size.
            PlayerDices.transform.localPosition = new Vector3(0, -600f, -90f);
            float total = FAST_MODE ? 1 : 3;
            PlayerDices.transform.localScale = new Vector3(3.2f, 3.2f, 3.2f);
            PlayerDices.transform.DOLocalMoveY(40f, 1.0f);
            PlayerDices.transform.DOScale(1.0f, 0.8f);
            Fires.transform.localPosition = new Vector3(-322f, -410.47f, 0f);

            // Each die i gets numbers[i] as its target, so the list needs an entry for every die
            // in _DicesPlayer. A spin lasts total plus up to 4 random seconds, which is 3 to 7 s
            // in normal mode, so the dice finish at different times.
            List<int> numbers = Randomizer.Random3Split(m_PlayerNumber);
            for (int i = 0; i < _DicesPlayer.Length; ++i)
            {
                _DicesPlayer[i].RotateNow(numbers[i], FAST_MODE ? 1.0f : total + UnityEngine.Random.value * 4.0f);
            }

            SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyThrow);

        }

        /// <summary>
        /// Runs once per player die, and only the third call goes on. It reveals the player total
        /// as the panel slides in, then after a 1 s delay moves the dice to (-280, 230) at 0.3
        /// scale before the devil rolls.
        /// </summary>
        void PlayerFinish() {
            m_CountPlayerFinish++;
            if (m_CountPlayerFinish == 3){
                MortalCombatPanel.SetActive(true);
                MortalCombatPanel.transform.DOLocalMoveY(220f, 0.5f).SetDelay(0.5f);
                PlayerScoreText.gameObject.SetActive(true);
                PlayerScoreText.SetNumberWithAnimation(m_PlayerNumber, 0.5f, 2.0f, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyCount);
                });

                PlayerDices.transform.DOLocalMoveX(-280f, 1.0f).SetDelay(1.0f);
                PlayerDices.transform.DOLocalMoveY(230f, 1.0f).SetDelay(1.0f);
                PlayerDices.transform.DOScale(0.3f, 1.0f).SetDelay(1.0f);

                PlayDevil();

            }
        }

        /// <summary>
        /// Waits 2 s, so the player's dice have finished their 1 s-delayed, 1 s move aside, then
        /// throws the devil's dice from below, growing them from zero scale.
        /// </summary>
        void PlayDevil() {
            CallBackManager.Instance.AddCallBack(2.0f, () => {
                DevilDices.SetActive(true);

                List<int> numbers = Randomizer.Random3Split(m_DevilNumber);
                float total = 3;
                DevilDices.transform.localPosition = new Vector3(0, -600f, -90f);
                DevilDices.transform.localScale = new Vector3(0f,0f, 3.2f);
                DevilDices.transform.DOLocalMoveY(40f, 1.0f);
                DevilDices.transform.DOScale(1.0f, 0.8f);
                for (int i = 0; i < _DicesDevil.Length; ++i){
                    _DicesDevil[i].RotateNow(numbers[i], FAST_MODE ? 1.0f : total + UnityEngine.Random.value * 4.0f);
                }

                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyThrow);

            });
        }

        /// <summary>
        /// Mirror of PlayerFinish for the devil's dice, which end at (280, 230). ShowScore follows
        /// 3.5 s later, after the delayed move has played out.
        /// </summary>
        void DevilFinish() {
            m_CountDevilFinish++;
            if (m_CountDevilFinish == 3){
                DevilScoreText.gameObject.SetActive(true);
                DevilScoreText.SetNumberWithAnimation(m_DevilNumber, 0.5f, 2.0f, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyCount);
                });

                DevilDices.transform.DOLocalMoveX(280f, 1.0f).SetDelay(1.0f);
                DevilDices.transform.DOLocalMoveY(230f, 1.0f).SetDelay(1.0f);
                DevilDices.transform.DOScale(0.3f, 1.0f).SetDelay(1.0f);

                CallBackManager.Instance.AddCallBack(3.5f, () =>
                {
                  ShowScore();
                });
            }
        }

        /// <summary>
        /// Picks the result animation and sound from the two totals. Only a draw shows AgainButton,
        /// which rolls again through PlayAgainButtonClick.
        /// </summary>
        void ShowScore()
        {
            if (m_DevilNumber > m_PlayerNumber)
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyLoose);
                DevilWinAnimation.SetActive(true);
                OkButton.gameObject.SetActive(true);
            }
            else if (m_DevilNumber < m_PlayerNumber)
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyWin);
                PlayerWinAnimation.SetActive(true);
                OkButton.gameObject.SetActive(true);
            }
            else
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.KockyDraw);
                DrawAnimation.SetActive(true);
                AgainButton.gameObject.SetActive(true);
			}
        }

        /// <summary>
        /// Restores the pre-roll look: devil face and Play button shown; dice, result animations,
        /// panel and OK/Again hidden. It also sets the fires to their resting height and resets
        /// every die.
        /// </summary>
        void SetToDefault()
        {
            DevilDices.SetActive(false);
            PlayerDices.SetActive(false);
            DevilFace.SetActive(true);
            PlayButton.gameObject.SetActive(true);
            OkButton.gameObject.SetActive(false);
            AgainButton.gameObject.SetActive(false);
            MortalCombatPanel.SetActive(false);

            DevilWinAnimation.SetActive(false);
            PlayerWinAnimation.SetActive(false);
            DrawAnimation.SetActive(false);

            Fires.transform.localPosition = new Vector3(-322, -383.5f, 0f);
            foreach (DiceMicroEngine engine in _DicesPlayer) {
                engine.SetToDefault();
            }

            foreach (DiceMicroEngine engine in _DicesDevil) {
                engine.SetToDefault();
            }
        }
        #region HANDLERS
        /// <summary>
        /// Shared by Close and OK. Restores the level soundtrack, then closes the popup and tells
        /// the DevilEngine whether the player won. With equal totals neither branch runs, so the
        /// popup stays open.
        /// </summary>
        void GameCompletedClick()
        {
			LevelScreenView.Instance.PlaySoundTrack();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            if (m_DevilNumber > m_PlayerNumber)
            {
                ScreenHolder.Instance.CloseLastPopup(true);
                (LevelEngine.Instance as DevilEngine).DevilGameComplete(false);
                DevilWinAnimation.SetActive(true);
                OkButton.gameObject.SetActive(true);
            }
            else if (m_DevilNumber < m_PlayerNumber)
            {
                ScreenHolder.Instance.CloseLastPopup(true);
                (LevelEngine.Instance as DevilEngine).DevilGameComplete(true);
                PlayerWinAnimation.SetActive(true);
                OkButton.gameObject.SetActive(true);
            }
		 }

		#endregion HANDLERS



		/// <summary>
		/// Starts the feature soundtrack and the Revenge effect on open; GameCompletedClick
		/// switches back to the level soundtrack.
		/// </summary>
		public override void FadeIn()
		{
            SoundManager.Play(SoundModel.Instance.SlotHell.FeatureSoundtrack, true, 1.5f);
            SoundManager.PlaySFX(SoundModel.Instance.SlotHell.Revenge);
		}

		void FadeInComplete()
		{
		}

		/// <summary>
		/// Returns false in every state; GameCompletedClick closes the popup itself with
		/// CloseLastPopup.
		/// </summary>
		public override bool CanClose()
		{
			return false;
		}
    }
}
