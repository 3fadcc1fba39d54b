/*
 * Defines the eight angel symbol ids, 1 to 8. Other components index their lists with symbol - 1.
 */
namespace Assets.Main.src.game.engines.angel
{
    public static class AngelSymbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Symbol8 = 8;

        /// <summary>
        /// Maps an id to its constant's name; any value outside 1 to 8 gives "invalid symbol".
        /// </summary>
        public static string GetSymbolString(int symbol)
        {
            switch (symbol)
            {
                case Symbol1:
                    return "Symbol1";
                case Symbol2:
                    return "Symbol2";
                case Symbol3:
                    return "Symbol3";
                case Symbol4:
                    return "Symbol4";
                case Symbol5:
                    return "Symbol5";
                case Symbol6:
                    return "Symbol6";
                case Symbol7:
                    return "Symbol7";
                case Symbol8:
                    return "Symbol8";
                default:
                    return "invalid symbol";
            }
        }

        /// <summary>
        /// Steps to the next id and wraps after Symbol8: 3 gives 4 and 8 gives 1. Values below 1
        /// are only incremented, so 0 gives 1 and -5 gives -4.
        /// </summary>
        public static int GetNextSymbol(int symbol)
        {
            var currentSymbol = symbol + 1;
            if (currentSymbol > Symbol8) currentSymbol = Symbol1;
            return currentSymbol;
        }
    }
}
