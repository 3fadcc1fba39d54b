using System.Collections.Generic;
using Assets.Main.src.game.engines.goldRoyal;

namespace Assets.Main.src.game.engines.jokerPlus2
{
    /// <summary>
    /// Gold Royal's reel cell is this cell under a new skin: the same symbol ids (JokerPlus2Symbols
    /// and GoldRoyalSymbols agree, joker 9), the same win frame, flares and x2 marker, and the
    /// Joker Plus 2 sounds.
    /// </summary>
    public class JokerPlus2ValecItemScript : GoldRoyalValecItemScript
    {
    }

    public class JokerPlus2WinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public int _jokerCount;
        public List<JokerPlus2ValecItemScript> _items = new List<JokerPlus2ValecItemScript>();
    }
}
