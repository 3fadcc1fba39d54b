/*
 * Serializable record of one winning line: its number, symbol type, bet multiplier and the angel
 * items that form it.
 */
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.angel
{
    [System.Serializable]
    public class AngelWinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public List<AngelValecItemScript> _items = new List<AngelValecItemScript>();
    }
}
