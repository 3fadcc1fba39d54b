/*
 * Runs the big-win celebration popup. Init resets the close state and starts a timed count-up, and
 * in auto-test or auto-spin mode it schedules Skip and Collect through CallBackManager. Each
 * frame, Update computes t = elapsed / m_TotalTime. While t <= 1 it randomly launches pooled
 * fireballs into the panel; after that it calls AnimationCompleted once, which reveals the Collect
 * and Double buttons. m_CanCloseStep gates both the back button and CanClose: SKIP, then COLLECT,
 * then DONE. Collect is the one exit; it closes popups and reports the win back to the level
 * engine.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;

using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.app.model;
using Assets.Main.src.game;
using System.Reflection;
using Assets.Main.src.app.definitions;

namespace Assets.Main.src.app.screens.winPopup
{
    [ScreenViewPath("BigWinPopup")]
    public class BigWinPopupView : ScreenView
    {
        /// <summary>
        /// Length in seconds of the count-up and fireball phase, since it is compared against
        /// Time.time deltas.
        /// </summary>
        private float m_TotalTime = 4;
        public GameObject Panel;
        public TextHelper CoinsText;
        public TextHelper CoinsTextFinal;
        public AnimationBasic Animations;
        public Button SkipButton;
        public Button CollectButton;
        public Button DoubleButton;
        public Text DoubleButtonText;

        public GameObject[] FireballPrefabs;
        /// <summary>
        /// Idle fireballs ready for reuse, parented under _Pool and inactive.
        /// </summary>
        private List<GameObject> m_Pool;
        /// <summary>
        /// Fireballs currently flying; each is moved back to m_Pool when its move tween completes.
        /// </summary>
        private List<GameObject> m_OnStage;

        public DynamicMaterial LeftLight, RightLight, WinLight;
        public GameObject _Pool;

        /// <summary>
        /// Time.time when the count-up began; Skip zeroes it so that t jumps past 1.
        /// </summary>
        private float m_StarTime;
        /// <summary>
        /// True while the count-up runs, which makes Update call AnimationCompleted only once.
        /// </summary>
        private bool m_Start = false;
        /// <summary>
        /// Set after a successful rewarded video so that Collect does not show an interstitial on
        /// top of it.
        /// </summary>
        private bool m_doubleRewardFromVideo = false;
        private CloseStep m_CanCloseStep;

        /// <summary>
        /// SKIP while counting, COLLECT once the buttons are shown, DONE after Collect.
        /// </summary>
        enum CloseStep
        {
            SKIP,
            COLLECT,
            DONE
        }

        public BigWinPopupView()
        {
        }

        public override void Init()
        {
            // Reset before anything else so a reused popup starts again at SKIP with no doubled
            // reward.
            m_doubleRewardFromVideo = false;
            m_CanCloseStep = CloseStep.SKIP;

            base.Init();
            WinLight.Init();
            LeftLight.Init();
            RightLight.Init();
            StartAnimation();
            if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                // Auto-test mode presses Skip and then Collect without input.
                CallBackManager.Instance.AddCallBack(2, Skip);
                CallBackManager.Instance.AddCallBack(3.5f, Collect);
            }
            else if(LevelEngine.Instance.IsWaitingToStartAutoSpin)
            {
                // During auto-spin the popup collects by itself unless a button press removes this
                // callback first.
                CallBackManager.Instance.AddCallBack(13, Collect);
            }            
        }

        public override void RenderBackground(bool normal = false, uint color = 2576980479)
        {
            // The color argument is ignored; the base always gets this fixed color, while normal
            // is passed through.
            base.RenderBackground(normal, 1358977791);
        }

        protected override void Awake()
        {
            // The pools are created here rather than in Init, so they exist before any fireball is
            // requested.
            m_Pool = new List<GameObject>();
            m_OnStage = new List<GameObject>();
            base.Awake();

            CollectButton.onClick.AddListener(Collect);
            SkipButton.onClick.AddListener(Skip);
            DoubleButton.onClick.AddListener(Double);
        }

        private void Skip()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            // In auto-test mode the scheduled Collect must still fire after Skip, so it is kept.
            if (!LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
                CallBackManager.Instance.RemoveCallBack(Collect);
            // With a zero start time, t becomes Time.time / m_TotalTime. It exceeds 1 once the
            // game has run longer than m_TotalTime, and the next Update then completes the
            // animation.
            m_StarTime = 0;
        }

        private void Collect()
        {
            // Stops any playing effects, such as the looping win music, before the click sound.
            SoundManager.StopSFX();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            // Removes the scheduled auto-collect so it can't run a second time after a manual
            // collect.
            CallBackManager.Instance.RemoveCallBack(Collect);
            // Set before the popups are closed so that CanClose reports true from here on.
            m_CanCloseStep = CloseStep.DONE;
            ScreenHolder.Instance.CloseAllPopups();
            if (!LevelScreenView.Instance.CurrentLevelEngine.IsNullOrDestroyed())
            {
                LevelScreenView.Instance.CurrentLevelEngine.BigWinComplete();
            }
            if (!m_doubleRewardFromVideo)
            {
                // Skipped when the player has just watched a rewarded video for the double.
                AdsHelper.Instance.Interstitial.Show("POSITION_BIG_WIN");
            }
        }

        private void Double()
        {
            DoubleButton.gameObject.SetActive(false);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            // The auto-collect is cancelled so it can't close the popup while the video plays. If
            // the video fails, the popup waits for a manual Collect.
            CallBackManager.Instance.RemoveCallBack(Collect);
            AdsHelper.Instance.RewardedVideo.Show(delegate (bool succes) {
                if (succes)
                {
                    m_doubleRewardFromVideo = true;
                    // Replaces the engine's TotalWin with the doubled figure before Collect
                    // reports it through BigWinComplete.
                    LevelScreenView.Instance.CurrentLevelEngine.TotalWin = GetDoubleReward();
                    Collect();
                }
                
            }, "POSITION_BIG_WIN", AllDefinitions.Advertisements.BIG_WIN_DOUBLE);
        }

        private long GetDoubleReward()
        {
            // Multiplies TotalWin by BIG_WIN_DOUBLE, passes the result with 2 to
            // RoundToSignificantDigits and truncates to long. The Double button label uses the
            // same method, so the label matches the payout.
            return (long)MathHelper.RoundToSignificantDigits(LevelScreenView.Instance.CurrentLevelEngine.TotalWin * AllDefinitions.Advertisements.BIG_WIN_DOUBLE, 2);
        }

        public override void FadeIn()
        {
            
            // This slot's fanfare is replaced by its own music and voiceover in StartAnimation.
            if (LevelScreenView.Instance._CurrentSlotsDefinition._SlotId != "SlotDefDevil")
            {
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.BigWinFanfare);
            }            

            Panel.transform.localPosition = new Vector3(0, 0, -90f);
            // The panel starts at zero scale and pops to full size over 0.4 s, with OutBack
            // overshooting slightly.
            Panel.transform.localScale = new Vector3(0, 0, 0);

            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack);
        }

        private void StartAnimation()
        {
            if (LevelScreenView.Instance._CurrentSlotsDefinition._SlotId == "SlotDefDevil")
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.BigWinMusic, true);
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.BigWinVoiceover);
            }   
         
            long totalWin = LevelScreenView.Instance.CurrentLevelEngine.TotalWin;
            LeftLight.gameObject.SetActive(true);
            RightLight.gameObject.SetActive(true);
            CollectButton.gameObject.SetActive(false);
            SkipButton.gameObject.SetActive(false);
            DoubleButton.gameObject.SetActive(false);

            CoinsTextFinal.SetPrefix("$");
            CoinsTextFinal.SetNumber(totalWin);
            // The final-value text is filled in but kept hidden; CoinsText does the visible count.
            CoinsTextFinal.gameObject.SetActive(false);
            CoinsText.SetPrefix("$");
            CoinsText.SetNumber(0);
            // Counts from 0 to totalWin over m_TotalTime while the text grows from 0.7 to 1.4 over
            // the same time.
            CoinsText.SetNumberWithAnimation(totalWin, m_TotalTime);
            CoinsText.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            CoinsText.gameObject.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), m_TotalTime).SetEase(Ease.Linear);
            m_StarTime = Time.time;
            m_Start = true;

            Animations.PlayOnIndex(0, true);
        }

        private void AnimationCompleted()
        {
            LevelScreenView.Instance.PlaySoundTrack();
            long totalWin = LevelScreenView.Instance.CurrentLevelEngine.TotalWin;
            // Stops the count and scale tweens and snaps both to their end values, so an early
            // Skip shows the same final state.
            CoinsText.StopTweeen();
            CoinsText.SetNumber(totalWin);
            CoinsText.gameObject.transform.DOKill(false);
            CoinsText.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            CollectButton.gameObject.SetActive(true);
            // Double is offered only when a rewarded video is ready to play.
            DoubleButton.gameObject.SetActive(AdsHelper.Instance.RewardedVideo.IsReady());
            DoubleButtonText.text = StringHelper.FormatCurrency(GetDoubleReward());

            SkipButton.gameObject.SetActive(false);

            Animations.PlayOnIndex(1, true);

            WinLight.SetAlpha(1);

            SetAllFireballToPool();
            // The back button now collects instead of skipping.
            m_CanCloseStep = CloseStep.COLLECT;
        }

        protected override void Update()
        {
            float t = (Time.time - m_StarTime) / m_TotalTime;
            if (t <= 1f)
            {
                // Two independent draws, so the chance of a spawn per frame is t * 0.7. At t = 0.5
                // that is 0.35, rising to 0.7 at the end.
                if (UnityEngine.Random.value <= t && UnityEngine.Random.value > 0.3f)
                {
                    CreateFireBall(t);
                }
            }
            else if (m_Start)
            {
                m_Start = false;
                AnimationCompleted();
            }

            if (m_Start)
            {
                float whiteAlpha = WinLight._Color.a;
                // WinLight fades by a tenth of its alpha per frame, and each landing fireball
                // resets it to 1.
                whiteAlpha += (0 - WinLight._Color.a) / 10f;
                WinLight.SetAlpha(whiteAlpha);
            }

            // Both side lights take RightLight's alpha, so they decay in step even after random
            // flashes.
            float alpha = RightLight._Color.a;
            alpha += (0 - RightLight._Color.a) / 10f;
            LeftLight.SetAlpha(alpha);
            RightLight.SetAlpha(alpha);
        }

        private void SetAllFireballToPool()
        {
            // Kills each flight tween without completing it, so the OnComplete handlers don't run
            // for these fireballs.
            m_OnStage.ForEach(x =>
            {
                x.transform.SetParent(_Pool.transform);
                x.transform.DOKill(false);
            });
            m_OnStage = new List<GameObject>();
        }

        private void CreateFireBall(float t)
        {

            // When the side lights have faded to half or below, each one gets a fresh random
            // flash.
            if (RightLight._Color.a <= 0.5f)
            {
                LeftLight.SetAlpha(UnityEngine.Random.value);
                RightLight.SetAlpha(UnityEngine.Random.value);
            }

            var fireball = GetFireBallFromPool();
            Vector2 pos = Randomizer.OutsideCirclePos(550, 600);
            fireball.SetActive(true);
            fireball.transform.SetParent(Panel.transform);
            fireball.transform.localPosition = new Vector3(pos.x, pos.y, 0);
            fireball.transform.rotation = MathHelper.RotationFromVectors(new Vector3(0, 0, 0), fireball.transform.position, 90f);
            // Flight time shrinks as t grows: 0.9 s at t = 0 and 0.4 s at t = 1, toward a point
            // just below the panel center.
            fireball.transform.DOLocalMove(new Vector3(0, -35, 0), 0.4f + (1f - t) * 0.5f, false).SetEase(Ease.Linear).OnComplete(
                    () =>
                    {
                        var index = m_OnStage.IndexOf(fireball);
                        m_OnStage.RemoveAt(index);
                        m_Pool.Add(fireball);
                        fireball.transform.SetParent(_Pool.transform);
                        fireball.SetActive(false);
                        WinLight.SetAlpha(1);
                    }
                );
        }

        private GameObject GetFireBallFromPool()
        {
            // Grows the pool by one instance of a random prefab only when it is empty.
            if (m_Pool.Count == 0)
            {
                GameObject fireball = GameObject.Instantiate(Randomizer.RandomFromArray(FireballPrefabs));
                fireball.SetActive(false);
                fireball.transform.SetParent(_Pool.transform, false);
                m_Pool.Add(fireball);
            }
            GameObject toReturn = m_Pool[0];
            m_Pool.RemoveAt(0);
            // The caller gets the fireball inactive and must activate and position it.
            m_OnStage.Add(toReturn);
            return toReturn;
        }

        public override bool CanClose()
        {
            return m_CanCloseStep == CloseStep.DONE;
        }

        public override void NavigationBackClicked()
        {
            // Back acts as Skip during the count-up and as Collect once the buttons are shown; in
            // DONE it does nothing.
            if(m_CanCloseStep == CloseStep.SKIP)
                Skip();
            if (m_CanCloseStep == CloseStep.COLLECT)
                Collect();
        }
    }
}
