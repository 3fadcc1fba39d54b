/*
 * Condition holding building definition ids and a ConditionType: all built, none built, or any
 * still left to build.
 */
namespace Assets.Main.src.app.screens.specialOffer.condition
{
	public class ConditionBuilding : Condition
	{
		public string[] BuildingsDefinitionIds;
		public ConditionType CondtionType;

		public ConditionBuilding(ConditionType condtionType, params string[] buildingsDefinitionIds)
		{
			BuildingsDefinitionIds = buildingsDefinitionIds;
			CondtionType = condtionType;
		}

		public enum ConditionType
		{
			AllBuilded,
			AllNotBuilded,
			AnyBuildingLeftToBuild
		}
	}
}
