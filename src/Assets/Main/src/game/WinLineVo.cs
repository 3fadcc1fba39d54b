/*
 * Holds one win result: line index, symbol, positions and bet multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Main.src.game
{
    [System.Serializable]
    public class WinLineVo
    {
        /// <summary>
        /// The same value CheckScatter writes as a scatter's line number.
        /// </summary>
        public const int LINE_NUMBER_SCATTER = -1;
        public int _lineNumber;
        public List<Vector2Int> _winningPositions;
        public int _symbolType;
        public float _betWinMultiplier;
        public int _jokerMultiplier = 1;   
    }
}
