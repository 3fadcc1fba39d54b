/*
 * Settings for fireworks buildings: a type tag, plus the Synchronization and TimeInterval that
 * FireworksControler copies into each building's VO to schedule replays.
 */
namespace Assets.Main.src.app.screens.cityBuilder.def
{
    public class FireworksBuildingDefinition : ABuildingDefinition
    {
        public static string TYPE_A = "coins";
        public static string TYPE_B = "GameA";
        public string _Type;
        /// <summary>
        /// A building fires on ticks where tick mod _TimeInterval plus one equals this value, so it
        /// must lie in 1.._TimeInterval.
        /// </summary>
        public int _Synchronization;
        public int _TimeInterval;

        public FireworksBuildingDefinition(string BuildingDefinitionId, string type, int synchronization, int TimeInterval) : base(BuildingDefinitionId)
        {
            _BuildingDefinitionId = BuildingDefinitionId;
            _Type = type;
            _Synchronization = synchronization;
            _TimeInterval = TimeInterval;
        }
    }
}
