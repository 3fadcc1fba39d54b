/*
 * Defines the integer ids of the ten reel symbols and turns an id into its name. The eight plain
 * symbols are numbered 1 to 8, followed by Wild as 9 and Scatter as 10.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;
using DG.Tweening;
using Assets.Main.src.app.components;

namespace Assets.Main.src.game.engines.lucky
{
    public static class LuckySymbols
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
        public const int Scatter = 10;

        public static string GetSymbolString(int symbol)
        {
            switch(symbol)
            {
                case Symbol1: return "Symbol1";
                case Symbol2: return "Symbol2";
                case Symbol3: return "Symbol3";
                case Symbol4: return "Symbol4";
                case Symbol5: return "Symbol5";
                case Symbol6: return "Symbol6";
                case Symbol7: return "Symbol7";
                case Symbol8: return "Symbol8";
                case Wild: return "Wild";
                case Scatter: return "Scatter";
            }

            // Any other id, including 0, falls through to this text instead of throwing.
            return "invalid symbol";
        }
    }
}
