/*
 * Wheel engine for the jackpot popup. The landing id is drawn by weighted random from
 * _DefitionList, with each definition's _Probability as its weight. Spin plays the spin sound and
 * raises the alpha goal to 1. SpinCompleted drops the goal back to 0 after the base class has
 * finished.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.kolesoStastia
{

    public class JackpotWheel : WheelEngine
    {

        private float m_GoalAlpha;
        private float m_CurrentAlpha;

        public List<JackpotWheelDefinition> _DefitionList;

        public JackpotWheel()
        {
        }

        // Use this for initialization
        void Start()
        {
            m_GoalAlpha = m_CurrentAlpha = 0;
        }

        public void OpenAnimation()
        {
        }

        private void FadeInCompletedWheelHot()
        {
        }

        public override void Spin()
        {
            SoundManager.PlaySFX(gameObject, SoundModel.Instance.CommonSounds.HotWheelSpin, false, 0.0f, float.MaxValue, float.MaxValue, null, SoundDuckingSetting.DoNotDuck, 0.0f);
            m_GoalAlpha = 1f;
            m_CurrentAlpha = 0;
            base.Spin();
        }

        // Update is called once per frame
        void Update()
        {
            // Eases a tenth of the remaining gap each frame: from 0 toward 1 it goes 0.1, 0.19,
            // 0.271.
            m_CurrentAlpha += (m_GoalAlpha - m_CurrentAlpha) / 10;
        }

        /// <summary>
        /// One probability item per definition. The drawn value is the definition's _Id, which the
        /// popup later looks up again.
        /// </summary>
        protected override int GetRandomId()
        {
            List<JackpotWheelDefinition> storage = _DefitionList;

            List<ProbabilityItem<int>> list = new List<ProbabilityItem<int>>();

            for (int i = 0; i < storage.Count; ++i)
            {
                JackpotWheelDefinition definition = storage[i];
                list.Add(new ProbabilityItem<int>()
                {
                    Probability = definition._Probability,
                    Value = definition._Id
                });
            }
            ProbabilityItem<int> randomWithProbability = Randomizer.RandomWithProbability<int>(list.ToArray());

            return randomWithProbability.Value;
        }

        protected override void SpinCompleted()
        {
            // Base completion runs first, then the alpha goal falls back to 0.
            base.SpinCompleted();

            m_GoalAlpha = 0f;
        }

    }
}
