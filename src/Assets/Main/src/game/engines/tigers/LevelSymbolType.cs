namespace Assets.Main.src.game.engines.tigers
{
    /// <summary>
    /// Tigers' symbols by picture, with the ids of TigersSymbols: eight line symbols from SEVEN,
    /// WILD, the bonus TIGER and the three scatter tigers. The paw names are the scatter tigers as
    /// the feature tiers turn them wild.
    /// </summary>
    public static class LevelSymbolType
    {
        public const int SEVEN = TigersSymbols.Symbol1;
        public const int LUCK_OR_BAR = TigersSymbols.Symbol2;
        public const int WINE = TigersSymbols.Symbol3;
        public const int ORANGE = TigersSymbols.Symbol4;
        public const int CHERRY = TigersSymbols.Symbol5;
        public const int BELL = TigersSymbols.Symbol6;
        public const int GLASSES = TigersSymbols.Symbol7;
        public const int RING = TigersSymbols.Symbol8;
        public const int WILD = TigersSymbols.Wild;
        public const int TIGER = TigersSymbols.Bonus;
        public const int TIGER_SCATTER_1 = TigersSymbols.Tiger1;
        public const int TIGER_SCATTER_2 = TigersSymbols.Tiger2;
        public const int TIGER_SCATTER_3 = TigersSymbols.Tiger3;
        public const int TIGER_PAW = TIGER_SCATTER_1;
        public const int TIGER_PAW_ON_FIRE = TIGER_SCATTER_2;
        public const int TIGER_PAW_SCATTER_3 = TIGER_SCATTER_3;
    }
}
