/*
 * Defines the integer codes for the eight plain symbols and the wild, a readable name for each
 * code, and a cyclic successor that steps through the codes.
 */
using UnityEngine;





namespace Assets.Main.src.game.engines.goldRoyal
{
    public static class GoldRoyalSymbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Symbol8 = 8;
        public const int Wild = 9;

        /// <summary>
        /// Any code outside 1 to 9 falls through to the default text instead of throwing.
        /// </summary>
        public static string GetSymbolString(int symbol)
        {
            switch (symbol)
            {
                case 1: return "Symbol1";
                case 2: return "Symbol2";
                case 3: return "Symbol3";
                case 4: return "Symbol4";
                case 5: return "Symbol5";
                case 6: return "Symbol6";
                case 7: return "Symbol7";
                case 8: return "Symbol8";
                case 9: return "Wild";
                default: return "invalid symbol";
            }
        }

        /// <summary>
        /// Wraps after Wild, so 9 gives 1 and 3 gives 4; anything above 9 also gives 1, while 0 or
        /// negative codes just increase by one.
        /// </summary>
        public static int GetNextSymbol(int symbol)
        {
            var nextSymbol = symbol + 1;
            if (nextSymbol > GoldRoyalSymbols.Wild)
            {
                nextSymbol = GoldRoyalSymbols.Symbol1;
            }
            return nextSymbol;
        }


    }
}
