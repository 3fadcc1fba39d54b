/*
 * Serializable record of one winning line: its number, its cells, the paid symbol code, the bet
 * win multiplier and the count of wilds on it.
 */
using Assets.Main.src.game.engines.sizzlingJackpot;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.sizzlingJackpot
{
    [System.Serializable]
    public class SizzlingJackpotWinLineVo
    {
        public int _lineNumber;
        public List<SizzlingJackpotValecItemScript> _items = new List<SizzlingJackpotValecItemScript>();
        public int _symbolType;
        public float _betWinMultiplier;
        public int _wildCount;
    }
}
