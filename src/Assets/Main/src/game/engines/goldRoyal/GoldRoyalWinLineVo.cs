/*
 * Serializable record of one winning line: the cells to animate, line number, symbol code, bet-win
 * multiplier and joker count.
 */
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.goldRoyal
{
    [System.Serializable]
    public class GoldRoyalWinLineVo
    {
        public List<GoldRoyalValecItemScript> _items = new List<GoldRoyalValecItemScript>();
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public int _jokerCount;
    }
}
