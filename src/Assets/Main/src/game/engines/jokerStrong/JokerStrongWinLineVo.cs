/*
 * One winning line: its line number, or a negative id for PLNKA, scatter and joker wins, together
 * with its symbol, bet multiplier, joker count, cells and joker index.
 */
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.jokerStrong
{
    [System.Serializable]
    public class JokerStrongWinLineVo
    {
        public const int LINE_NUMBER_PLNKA = -1;
        public const int LINE_NUMBER_SCATTER = -2;
        public const int LINE_NUMBER_JOKER = -3;
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public int _jokerCount;
        public List<JokerStrongValecItemScript> _items = new List<JokerStrongValecItemScript>();
        /// <summary>
        /// A value of -1 means no joker index is set.
        /// </summary>
        public int _jokerIndex = -1;
    }
}
