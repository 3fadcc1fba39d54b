/*
 * Plain data holder with public fields and no behavior, describing a spend check for an id or a
 * building definition.
 */
namespace Assets.Main.src.app
{
    public class CanSpendInfo
    {
        public bool _IsIdDefinition;
        public string _Id;
        public string _BuildingDefinitionId;
        public long _ExtraCurrency1;
        public long _CountLeft;
        public bool _RecountCourse;
        public int _BuildingLevel;
        public long _Course;
    }
}
