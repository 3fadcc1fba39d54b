/*
 * Animates a roulette spin so the ball settles on a chosen number, playing rolling, bouncing and
 * falling sounds along the way, and reports that number when the main tween ends. Init must supply
 * the ball-and-wheel motion presets and the completion callback before Spin, because Spin picks a
 * random preset from that list. Spin sets the spinning flag and the dispatch guard, and
 * SpinCompleted clears them once, so a new spin is refused until the current one finishes.
 */
namespace Assets.Main.src.app.screens.roullete
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using DG.Tweening;
    using External_Assets.Utils.time;
    using kolesoStastia;
    using Main.src.app.model;

    public class RouletteWheel : WheelEngine
    {
        [Header("Defaults")]
        public Transform rouletteWheel;
        public RectTransform ball;

        public int LastNumber { private set; get; }
        private List<RouletteBallAndWheelSettingsSO> ballSettings;
        private Action<int> spinOnComplete;

        protected override void Awake()
        {
            m_isSpining = false;
            SetSettings(RouletteDefinitions.rouletteNumbers, 6, 0.0025f, Ease.OutCubic);
        }

        public void Init(List<RouletteBallAndWheelSettingsSO> ballSettings, Action<int> spinOnComplete)
        {
            this.ballSettings = ballSettings;
            this.spinOnComplete = spinOnComplete;
        }

        /// <summary>
        /// Calls made while a spin is running are ignored, so the requested number is dropped
        /// rather than queued.
        /// </summary>
        public void Spin(int finalNumber)
        {
            if (m_isSpining)
                return;

            LastNumber = finalNumber;

            RouletteBallAndWheelSettingsSO ballSetting = GetRandomBallMotion();

            m_isSpining = true;
            float rotationOffset = 360f / _Ids.Count;
            m_SelectedIdByIndex = _Ids.IndexOf(finalNumber);
            // The turn is whole revolutions minus the chosen pocket's offset: with 37 ids and
            // m_timesRotation 6, offset is 360/37 ≈ 9.73°, and index 10 gives 2160 − 97.3 ≈
            // 2062.7°.
            float rotations = _Ids.Count * m_timesRotation * rotationOffset - m_SelectedIdByIndex * rotationOffset;

            if (ShiftCount)
            {
                // The random jitter is at most 0.4 of a pocket width either way, which stays
                // inside the pocket's half width of 0.5.
                float shiftCount = UnityEngine.Random.Range(-rotationOffset/2.5f, rotationOffset/2.5f);
                rotations += shiftCount;
            }

            // Duration scales with the angle, so longer turns take proportionally longer; the
            // sound switches below fire at 80% and 95% of it.
            float rotationTime = rotations * m_RotationTimeCoef * ballSetting.speedCoef;

            m_MinimalTimeDispatch = 3;
            m_DisplatchCompleted = false;

            SoundManager.PlaySFX(gameObject, SoundModel.Instance.rouleteSounds.ballThrowRolling, false);

            CallBackManager.Instance.AddCallBack(rotationTime * 0.8f, () =>
            {
                SoundManager.StopSFXObject(gameObject);
                SoundManager.PlaySFX(gameObject, SoundModel.Instance.rouleteSounds.ballBouncing, false);
            });

            CallBackManager.Instance.AddCallBack(rotationTime * 0.95f, () =>
            {
                SoundManager.StopSFXObject(gameObject);
                SoundManager.PlaySFX(gameObject, SoundModel.Instance.rouleteSounds.ballFall, false);
            });

            Vector3 startPos = BodyWheel.transform.localPosition;
            startPos.y = ballSetting.startYPosition;
            ball.localPosition = startPos;

            // Only this tween's completion calls SpinCompleted. The ball and outer-wheel tweens
            // run alongside it, and the outer wheel turns the opposite way for wheelDuration extra
            // seconds.
            BodyWheel.transform.DOLocalRotate(new Vector3(0, 0, -rotations), rotationTime, RotateMode.FastBeyond360)
                .SetEase(ballSetting.movement)
                .OnComplete(SpinCompleted)
                .OnUpdate(UpdateTween);

            ball.DOLocalMoveY(ballSetting.endYPosition, rotationTime).SetEase(ballSetting.movementY);
            ball.DOLocalRotate(Vector3.forward * rotations * ballSetting.rotationSpeedCoef, rotationTime, RotateMode.FastBeyond360).SetEase(ballSetting.rotation);
            rouletteWheel.DOLocalRotate(new Vector3(0, 0, rotations), rotationTime + ballSetting.wheelDuration, RotateMode.FastBeyond360).SetEase(ballSetting.wheelMovement);
        }

        protected override void SpinCompleted()
        {
            // The guard makes the callback fire once per spin even if SpinCompleted is reached
            // more than once.
            if (!m_DisplatchCompleted)
            {
                m_DisplatchCompleted = true;
                SoundManager.StopSFXObject(gameObject);
                SoundManager.StopSFXObject(gameObject.transform.parent.gameObject);
                m_isSpining = false;
                spinOnComplete?.Invoke(LastNumber);
            }
        }

        private RouletteBallAndWheelSettingsSO GetRandomBallMotion()
        {
            // Unity's integer Random.Range excludes the upper bound, so any index from 0 to Count
            // − 1 can be picked.
            var index = UnityEngine.Random.Range(0, ballSettings.Count);
            return ballSettings[index];
        }
    }
}
