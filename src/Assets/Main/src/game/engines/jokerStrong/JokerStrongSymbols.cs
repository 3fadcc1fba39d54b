/*
 * Integer ids for the nine symbols this slot uses, plus a readable name for each id.
 */
namespace Assets.Main.src.game.engines.jokerStrong
{
    public static class JokerStrongSymbols
    {
        //symboly
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Scatter = 8;
        /// <summary>
        /// Joker has the highest id. Other scripts use it both as a default and as the type an item
        /// is turned into.
        /// </summary>
        public const int Joker = 9;

        //Id symobolu ako string
        public static string GetSymbolString(int symbol)
        {
            switch (symbol)
            {
                case JokerStrongSymbols.Symbol1: return "Symbol1";
                case JokerStrongSymbols.Symbol2: return "Symbol2";
                case JokerStrongSymbols.Symbol3: return "Symbol3";
                case JokerStrongSymbols.Symbol4: return "Symbol4";
                case JokerStrongSymbols.Symbol5: return "Symbol5";
                case JokerStrongSymbols.Symbol6: return "Symbol6";
                case JokerStrongSymbols.Symbol7: return "Symbol7";
                case JokerStrongSymbols.Scatter: return "Scatter";
                case JokerStrongSymbols.Joker: return "Joker";
                // Any unknown id, such as 0 or 10, returns this text instead of throwing.
                default: return "invalid symbol";
            }
        }
    }
}
