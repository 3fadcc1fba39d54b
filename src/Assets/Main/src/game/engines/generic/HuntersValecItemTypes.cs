using Assets.Main.src.game.engines.hunters;

namespace Assets.Main.src.game.engines.generic
{
    /// <summary>
    /// Hunters' symbols by the fruit-machine names its pay table uses, with the ids of
    /// HuntersSymbols: six low symbols below WATERMELON, four high ones, then JOKER and BONUS.
    /// </summary>
    public enum HuntersValecItemTypes
    {
        LEMON = HuntersSymbols.Symbol1,
        CHERRY = HuntersSymbols.Symbol2,
        PLUM = HuntersSymbols.Symbol3,
        GRAPE = HuntersSymbols.Symbol4,
        ORANGE = HuntersSymbols.Symbol5,
        BELL = HuntersSymbols.Symbol6,
        WATERMELON = HuntersSymbols.Vtak,
        GREEN_HORSE = HuntersSymbols.Byvol,
        DIAMOND = HuntersSymbols.Pes,
        SEVEN = HuntersSymbols.Pistolnik,
        JOKER = HuntersSymbols.Wild,
        BONUS = HuntersSymbols.Scatter
    }
}
