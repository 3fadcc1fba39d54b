/*
 * Income timer settings read by IncomeControler: timer length _Time, whether income is ready right
 * after building, and _CollectCoef, which divides CurrentIncome at collection.
 */
namespace Assets.Main.src.app.screens.cityBuilder.def
{
    public class InComeBuildingDefinition : ABuildingDefinition
    {
        public static long MINIMUM_MULITPLIER_INCOME = 10;

        public float _Time;
        public bool _ReadyOnBuild;
        public bool _RewardOnlyUserClick;
        /// <summary>
        /// The constructor always overwrites this initializer; its own default is 4.
        /// </summary>
        public float _CollectCoef = 1;
        /// <summary>
        /// Timer ids are this prefix followed by the building's uniq id.
        /// </summary>
        public static string PREFIX_TIME_ID = "timedCustomCome-";

        public InComeBuildingDefinition(string BuildingDefinitionId, float time,bool readyOnBuild, bool rewardOnlyUserClick, float collectCoef = 4) : base(BuildingDefinitionId)
        {
            _BuildingDefinitionId = BuildingDefinitionId;
            _Time = time;
            _ReadyOnBuild = readyOnBuild;
            _RewardOnlyUserClick = rewardOnlyUserClick;
            _CollectCoef = collectCoef;
        }
    }
}
