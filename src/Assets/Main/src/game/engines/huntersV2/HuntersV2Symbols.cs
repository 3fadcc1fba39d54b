/*
 * Integer codes 1 to 12 for the slot symbols, with helpers that give a symbol's name and the next
 * code in a loop.
 */
namespace Assets.Main.src.game.engines.huntersV2
{
    public static class HuntersV2Symbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Vtak = 7;
        public const int Byvol = 8;
        public const int Pes = 9;
        public const int Pistolnik = 10;
        public const int Wild = 11;
        public const int Scatter = 12;

        /// <summary>
        /// Gives the constant's own name for codes 1 to 12 and "invalid symbol" for any other
        /// value, for example 0 or 13.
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
                case Vtak:
                    return "Vtak";
                case Byvol:
                    return "Byvol";
                case Pes:
                    return "Pes";
                case Pistolnik:
                    return "Pistolnik";
                case Wild:
                    return "Wild";
                case Scatter:
                    return "Scatter";
                default:
                    return "invalid symbol";
            }
        }

        /// <summary>
        /// Steps to the next code and wraps past Scatter: 5 gives 6, and 12 gives 13, which is
        /// above 12, so it becomes 1. Only values above 12 wrap; for example, 0 gives 1 and -3
        /// gives -2.
        /// </summary>
        public static int GetNextSymbol(int symbol)
        {
            var nextSymbol = symbol + 1;
            if (nextSymbol > Scatter)
            {
                //recyklace
                nextSymbol = Symbol1;
            }

            return nextSymbol;
        }
    }
}
