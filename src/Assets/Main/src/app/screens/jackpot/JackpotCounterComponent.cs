/*
 * Shows a live jackpot value for one jackpot id, slot id and bet, read from JackpotManazer.
 * Nothing happens until SetJackpotId supplies an id. When enabled, the text jumps below the value
 * and counts up, and every second it animates to the current value over the definition's update
 * time.
 */
using Assets.External_Assets.Utils;
using UnityEngine;
using Assets.External_Assets.Utils.time;

namespace Assets.Main.src.app.screens.jackpot
{
    public class JackpotCounterComponent : MonoBehaviour
    {
        public TextHelper _JackPotText;

        private string m_JackpotId;
        private string m_slotId;
        private long m_bet;

        private float m_CurrentTime = UPDATE_TIME;
        private const float UPDATE_TIME = 1f;

        public void SetJackpotId(string jackpotId, string slotId, long bet)
        {
            m_JackpotId = jackpotId;
            m_slotId = slotId;
            m_bet = bet;
        }

        public bool TrySpeedRefresh()
        {
            long targetValue = (long)JackpotManazer.Instance.GetJackpot(m_JackpotId, m_slotId, m_bet);
            // This is the relative gap between the shown and target values. For example, 900 shown
            // against 1000 gives 0.1, which triggers a one-second catch-up and returns true; gaps
            // under 10% either way return false.
            double value = 1-_JackPotText._currentNumber/(double)targetValue;
            if(value >=0.1 || value <= -0.1)
            {
	            CallBackManager.Instance.AddCallBack(2f, delegate {
		            _JackPotText._OverrideDurationUpdate = true;
	            }, 0);
	            // The duration override is turned off for the quick animation and turned back on
	            // by the callback two seconds later.
	            _JackPotText._OverrideDurationUpdate = false;
	            _JackPotText.SetNumberWithAnimation(targetValue, 1f);
	            return true;
            }
            return false;
        }

        void OnEnable()
		{
			AnimateStartJackpot();
		}

		void Update()
		{
			if(m_JackpotId == null)
			{
				return;
			}

			m_CurrentTime = m_CurrentTime - Time.deltaTime;
			if(m_CurrentTime < 0f)
			{
				var jackpotDefinition = JackpotManazer.Instance.GetJackpotDefinition(m_JackpotId);
				_JackPotText.SetNumberWithAnimation((long)JackpotManazer.Instance.GetJackpot(m_JackpotId, m_slotId, m_bet), jackpotDefinition._UpdateTime);
				m_CurrentTime = UPDATE_TIME;
			}
		}

		private void AnimateStartJackpot()
		{
			if(m_JackpotId == null)
			{
				return;
			}

			var jackpotDefinition =  JackpotManazer.Instance.GetJackpotDefinition(m_JackpotId);
			// The count starts at the target minus ten times the update value times the bet, then
			// rises to the target over twice the update time.
			_JackPotText.SetNumber((long)((double)JackpotManazer.Instance.GetJackpot(m_JackpotId, m_slotId, m_bet) - jackpotDefinition._UpdateValue*m_bet*10));
			_JackPotText.SetNumberWithAnimation((long)JackpotManazer.Instance.GetJackpot(m_JackpotId, m_slotId, m_bet), jackpotDefinition._UpdateTime*2f);
		}
    }
}
