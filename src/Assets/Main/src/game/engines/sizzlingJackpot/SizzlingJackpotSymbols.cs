/*
 * Integer codes for the reel symbols: 1 to 7 for regular symbols, 8 for Wild and -1 to -3 for the
 * three jackpot symbols, with a name lookup and a cyclic successor.
 */
using UnityEngine;

namespace Assets.Main.src.game.engines.sizzlingJackpot
{
    public static class SizzlingJackpotSymbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Wild = 8;
        public const int JackpotSymbol1 = -1;
        public const int JackpotSymbol2 = -2;
        public const int JackpotSymbol3 = -3;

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

                case Wild:
                    return "Wild";

                case JackpotSymbol1:
                    return "JackpotSymbol1";

                case JackpotSymbol2:
                    return "JackpotSymbol2";

                case JackpotSymbol3:
                    return "JackpotSymbol3";

            }

            // Any code not listed above, such as 0 or 9, gets this text.
            return "invalid symbol";
        }

        public static int GetNextSymbol(int symbol)
        {
            int next = symbol + 1;

            // The cycle runs Symbol7, Wild, then JackpotSymbol3 (-3), -2, -1 and back to Symbol1.
            // For 8, next is 9 and becomes -3; for -1, next is 0 and becomes 1 below. Codes above
            // 8 also map to -3, while codes below -3 just go up by one, for example -5 to -4.
            if (next > SizzlingJackpotSymbols.Wild)
            {
                next = SizzlingJackpotSymbols.JackpotSymbol3;
            }

            if (next == 0)
            {
                next = Symbol1;
            }

            return next;
        }
    }
}
