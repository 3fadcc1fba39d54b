using System;
using System.Collections.Generic;


namespace Assets.Main.src.game.engines.lucky
{
    [Serializable]
    /// <summary>
    /// Vysledny vector win, ktory vysvetluje agreguje jeden riadok win v linii
    /// </summary>
    public class LuckyWinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        /// <summary>
        /// Created empty, so a new instance never has a null list.
        /// </summary>
        public List<LuckyValecItemScript> _items = new List<LuckyValecItemScript>();

        public float _betWinMultiplier;


        public int _wildCountFromStart;
    }
}
