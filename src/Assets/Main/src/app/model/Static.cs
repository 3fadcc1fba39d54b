using Assets.Main.src.app.screens.cityBuilder.defSlots;

namespace Assets.Main.src.app.model
{
    /// <summary>
    /// Ids shared by the effect helpers: currency dispatchers and the slot whose bets they use.
    /// </summary>
    public static class Static
    {
        public const string DEFAULT = CurrencyDispatcher.DEFAULT;
        public const string JOKER_FRIEND = CurrencyDispatcher.JOKER_FRIEND;
        public const string SLOT_DEF_MULTIPLAI = SlotsFactory.SlotDefMultiplay;
    }
}
