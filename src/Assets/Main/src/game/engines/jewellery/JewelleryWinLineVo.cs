using System;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.jewellery
{
    /// <summary>
    /// One win line: its symbol, its win multiplier and the cells it covers.
    /// </summary>
    [Serializable]
    public class JewelleryWinLineVo
    {
        public int _lineNumber = 0;	            // poradove cislo valivky (0 -4)
        public int _symbolType = 0;				// typ symbolu
        public float _betWinMultiplier = 0;		// vyherny nasobok celeho lajnu
        public List<JewelleryValecItemScript> _items = new List<JewelleryValecItemScript>();	// herne entity ktore su v lajne

        /// <summary>
        /// For a bonus win, this also holds how many bonus symbols there are.
        /// </summary>
        public int _bonusCount = 0;             // pri bonuse aj pocet symbolov
    }
}
