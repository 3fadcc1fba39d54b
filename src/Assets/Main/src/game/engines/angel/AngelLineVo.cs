/*
 * Serializable profile record of one symbol's collected line numbers. The parameterless
 * constructor keeps the default empty list.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;

namespace Assets.Main.src.game.engines.angel
{
    [Serializable]
    public class AngelLineVo
    {
        public int SymbolType;

        public List<int> CollectedLines = new List<int>();

        public AngelLineVo()
        {
        }

        /// <summary>
        /// A null list is replaced with an empty one so CollectedLines is never null; a non-null
        /// list is kept as passed, not copied.
        /// </summary>
        public AngelLineVo(int symbolType, List<int> collectedLines)
        {
            SymbolType = symbolType;
            CollectedLines = collectedLines;

            if (collectedLines.IsNullOrDestroyed())
                CollectedLines = new List<int>();
        }
    }
}
