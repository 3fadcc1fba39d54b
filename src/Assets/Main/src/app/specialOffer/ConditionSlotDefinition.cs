
/*
 * Condition listing slot ids with a ConditionType, PREREQUISITE by default or LIMIT.
 */
namespace Assets.Main.src.app.specialOffer
{
	class ConditionSlotDefinition : Assets.Main.src.app.screens.specialOffer.condition.Condition
	{
		public enum ConditionType
		{
			PREREQUISITE,
			LIMIT
		}

        public string[] _SlotIds;
		public ConditionType _CondtionType;

		public ConditionSlotDefinition(string[] slotIds, ConditionType condtionType = ConditionType.PREREQUISITE)
		{
            _SlotIds = slotIds;
			_CondtionType = condtionType;
		}
	}
}
