namespace Assets.Main.src.app.components.cloudData.editableData
{
    /// <summary>
    /// Level ids under which WinPrototypes keeps each slot's prototypes.
    /// </summary>
    public static class WinPrototypesPath
    {
        public const string AngelSlot = Prefabs.LevelAngel;
    }
}
