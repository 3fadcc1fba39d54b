/*
 * A serializable record of one winning line: its number, its symbol code, the bet multiplier, the
 * cells involved and a joker multiplier that defaults to 1.
 */
namespace Assets.Main.src.game.engines.Social
{
    using System.Collections.Generic;

    [System.Serializable]
    public class SocialWinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public List<SocialValecItemScript> _items = new List<SocialValecItemScript>();
        public float _jokerMultiplier = 1;
    }
}
