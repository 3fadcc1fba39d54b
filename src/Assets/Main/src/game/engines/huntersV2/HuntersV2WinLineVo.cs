/*
 * Serializable record of one winning line: its line number (-1 for scatter), the symbol, the bet
 * multiplier, the wild count and the reel items involved.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.huntersV2
{
    [Serializable]
    public class HuntersV2WinLineVo
    {
        public const int LINE_NUMBER_SCATTER = -1;

        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public int _wildCount;
        public List<HuntersV2ValecItemScript> _items = new List<HuntersV2ValecItemScript>();
    }
}
