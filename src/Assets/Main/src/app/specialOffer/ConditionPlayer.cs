/*
 * Condition pairing a level with one of the Compare operators.
 */
using Assets.Main.src.app.screens.specialOffer.condition;
using UnityEngine;

namespace Assets.Main.src.app.specialOffer
{
	class ConditionPlayer : Condition
	{
		public enum Compare
		{
			GREAT,
			LESS,
			EQUALS,
			GREAT_EQ,
			LESS_EQ
		}

		public int _Level;
		public Compare _Compare;

		public ConditionPlayer(int level, Compare compare)
		{
			_Level = level;
			_Compare = compare;
		}
	}
}
