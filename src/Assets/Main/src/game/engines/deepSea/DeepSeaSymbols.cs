/*
 * Defines the integer ids of the deep-sea reel symbols: nine regular symbols numbered 1 to 9 and
 * the scatter as 10. An enum names the same values, alongside a lookup that returns a name string
 * and a cyclic successor. The enum members are defined from the constants, so both always carry
 * the same numbers. The constants are the case labels of the item script's sprite and sound
 * switches.
 */
using System;

namespace Assets.Main.src.game.engines.deepSea
{
    public static class DeepSeaSymbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Symbol8 = 8;
        public const int Symbol9 = 9;

        public const int Scatter = 10;

        /// <summary>
        /// The same ids by picture: six low and middle items, the big item, the viper, the shell
        /// treasure that pays from two, and the scatter. Empty (0) is no symbol.
        /// </summary>
        public enum Type
        {
            Empty = 0,
            LowItem1 = Symbol1,
            LowItem2 = Symbol2,
            LowItem3 = Symbol3,
            MiddleItem1 = Symbol4,
            MiddleItem2 = Symbol5,
            MiddleItem3 = Symbol6,
            BigItem1 = Symbol7,
            Viper = Symbol8,
            ShellTresure = Symbol9,
            ScatterItem = Scatter
        }

        /// <summary>
        /// Any id outside 1 to 10, including 0 for Empty, returns the text "invalid symbol".
        /// </summary>
        public static String GetSymbolString(int symbol)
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
                case Symbol9:
                    return "Symbol9";
                case Scatter:
                    return "Scatter";
                default:
                    return "invalid symbol";
            }
        }

        /// <summary>
        /// Cycles through the ids: 3 gives 4, and 10 (Scatter) wraps to 1. Only values above
        /// Scatter wrap, so 0 gives 1 and a negative value just rises by one.
        /// </summary>
        public static int GetNextSymbol(int symbol)
        {
            int nextSymbol = symbol + 1;
            if (nextSymbol > DeepSeaSymbols.Scatter)
            {
                nextSymbol = DeepSeaSymbols.Symbol1;
            }
            return nextSymbol;
        }
    }
}
