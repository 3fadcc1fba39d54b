/*
 * Huge-win version of the inherited win popup flow, with a longer and larger celebration.
 * Fireballs keep spawning until t reaches 1.2, and the counter runs for m_TotalTime + 1 seconds.
 * The coin text grows to 1.7 instead of 1.4, and completion also starts a falling-coins particle
 * effect. Button, close-step and collect behaviour comes from the base classes through the
 * inherited fields and methods used here.
 */
using DG.Tweening;
using System;

using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;

using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.app.model;
using Assets.Main.src.game;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.definitions;

namespace Assets.Main.src.app.screens.winPopup
{
    [ScreenViewPath("HugeWinPopup")]
    public class HugeWinPopupView : MegaWinPopupView
    {
        public HugeWinPopupView()
        {
        }

        protected override void Update()
        {
            float t = (Time.time - m_StarTime) / m_TotalTime;
            // The spawn phase runs past m_TotalTime: with m_TotalTime at 4, completion comes at
            // 4.8 s, before the 5 s count-up ends.
            if (t <= 1.2f)
            {
                if (UnityEngine.Random.value <= t && UnityEngine.Random.value > 0.3f)
                {
                    CreateFireBall(t);
                }
            }
            else if (m_Start)
            {
                m_Start = false;
                // Runs once, because m_Start is cleared first.
                AnimationCompleted();
            }

            if (m_Start)
            {
                float whiteAlpha = WinLight._Color.a;
                // WinLight decays by a tenth of its alpha per frame only while the count-up runs.
                whiteAlpha += (0 - WinLight._Color.a) / 10f;
                WinLight.SetAlpha(whiteAlpha);
            }

            // Side lights share RightLight's decayed alpha every frame, including after
            // completion.
            float alpha = RightLight._Color.a;
            alpha += (0 - RightLight._Color.a) / 10f;
            LeftLight.SetAlpha(alpha);
            RightLight.SetAlpha(alpha);
        }

        protected override void StartAnimation()
        {
            long totalWin = LevelScreenView.Instance.CurrentLevelEngine.TotalWin;
            LeftLight.gameObject.SetActive(true);
            RightLight.gameObject.SetActive(true);
            CollectButton.gameObject.SetActive(false);
            SkipButton.gameObject.SetActive(false);
            DoubleButton.gameObject.SetActive(false);

            CoinsTextFinal.SetPrefix("$");
            CoinsTextFinal.SetNumber(totalWin);
            CoinsTextFinal.gameObject.SetActive(false);
            CoinsText.SetPrefix("$");
            CoinsText.SetNumber(0);
            // The extra second means AnimationCompleted normally interrupts the count and snaps
            // the number to totalWin.
            CoinsText.SetNumberWithAnimation(totalWin, m_TotalTime + 1);
            CoinsText.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            // The scale tween is still m_TotalTime long, so the text reaches 1.7 before the
            // counter finishes.
            CoinsText.gameObject.transform.DOScale(new Vector3(1.7f, 1.7f, 1.7f), m_TotalTime).SetEase(Ease.Linear);
            m_StarTime = Time.time;
            m_Start = true;

            Animations.PlayOnIndex(0, true);
        }

        protected override void AnimationCompleted()
        {
            LevelScreenView.Instance.PlaySoundTrack();
            long totalWin = LevelScreenView.Instance.CurrentLevelEngine.TotalWin;
            CoinsText.StopTweeen();
            CoinsText.SetNumber(totalWin);
            CoinsText.gameObject.transform.DOKill(false);
            // Matches the count-up's end scale, so skipping early gives the same final look.
            CoinsText.gameObject.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            DoubleButton.gameObject.SetActive(AdsHelper.Instance.RewardedVideo.IsReady());
            DoubleButtonText.text = StringHelper.FormatCurrency(GetDoubleReward());
            CollectButton.gameObject.SetActive(true);
            SkipButton.gameObject.SetActive(false);

            // The falling-coins particles are what this popup adds over the base completion step.
            EffectHelper.Instance.ShowParticlesCoinsFall();

            Animations.PlayOnIndex(1, true);

            WinLight.SetAlpha(1);

            SetAllFireballToPool();
            // From here the back button collects.
            m_CanCloseStep = CloseStep.COLLECT;
        }
    }
}
