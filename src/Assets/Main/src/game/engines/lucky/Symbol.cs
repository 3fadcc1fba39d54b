namespace Assets.Main.src.game.engines.lucky
{
    /// <summary>
    /// Lucky's symbols by picture, with the ids of LuckySymbols: seven line symbols (four low,
    /// three high), the Gift that pays from two, Wild and Scatter.
    /// </summary>
    public static class Symbol
    {
        public enum Type
        {
            Cyan = LuckySymbols.Symbol1,
            Biggest = LuckySymbols.Symbol2,
            Middle = LuckySymbols.Symbol3,
            Smallest = LuckySymbols.Symbol4,
            Clown_L = LuckySymbols.Symbol5,
            Clown_P = LuckySymbols.Symbol6,
            Watch = LuckySymbols.Symbol7,
            Gift = LuckySymbols.Symbol8,
            Wild = LuckySymbols.Wild,
            Scatter = LuckySymbols.Scatter
        }
    }
}
