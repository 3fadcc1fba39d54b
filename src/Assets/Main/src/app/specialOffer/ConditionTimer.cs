/*
 * Condition naming a timer id and a running state to compare it with.
 */
using UnityEngine;

namespace Assets.Main.src.app.specialOffer
{
	class ConditionTimer : Assets.Main.src.app.screens.specialOffer.condition.Condition
	{
		public string _TimerId;
		public bool _IsTimerRunning;


		public ConditionTimer(string timerId, bool isTimerRunning)
		{
			_TimerId = timerId;
			_IsTimerRunning = isTimerRunning;
			
		}
	}
}
