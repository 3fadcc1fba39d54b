/*
 * Condition with no data; only its type can be matched.
 */
using Assets.Main.src.app.screens.specialOffer.condition;

namespace Assets.Main.src.app.specialOffer
{
	class ConditionCrossPromo : Condition
	{
		public ConditionCrossPromo()
		{
		
		}
	}
    
}
