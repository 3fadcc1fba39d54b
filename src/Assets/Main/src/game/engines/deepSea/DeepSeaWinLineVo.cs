/*
 * Holds one winning payline's number, symbol id, bet multiplier and the reel items that form it;
 * the item list starts out empty.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.deepSea
{
    [Serializable]
    public class DeepSeaWinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public List<DeepSeaValecItemScript> _items = new List<DeepSeaValecItemScript>();
    }
}
