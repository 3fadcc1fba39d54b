using Assets.Main.src.app.screens.cityBuilder.defSlots;

namespace Assets.Main.src.app.components.cloudData.editableData
{
    /// <summary>
    /// Slot definition ids, the keys of the per-slot stats and bets.
    /// </summary>
    public static class SlotsDefinitions
    {
        public const string SlotDefAngel = SlotsFactory.SlotDefAngel;
    }
}
