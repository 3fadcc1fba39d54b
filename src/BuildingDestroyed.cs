/// <summary>
/// Holds a building definition id and two flags, free repair and replace-if-destroyed, all set once
/// by the constructor.
/// </summary>
public class BuildingDestroyed
{
    public string _BuildingDefinitionId;
    public bool _FreeRepair;
    public bool _CanReplaceIfDestroyed;

    public BuildingDestroyed(string buildingDefinitionID, bool freeRepair, bool canReplaceIfDestroyed)
    {
        _BuildingDefinitionId = buildingDefinitionID;
        _FreeRepair = freeRepair;
        _CanReplaceIfDestroyed = canReplaceIfDestroyed;
    }
}
