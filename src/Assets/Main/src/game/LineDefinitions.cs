/*
 * Maps a line-set enum and a grid width to a new list of LineDefinitionVo. Each entry is built
 * from a list of integers with one value per position across the width. GetLineDefinition hands
 * each set to its own private builder: most sets are written out entry by entry, while the 27 and
 * 81 sets are generated by nested loops. Every call builds a new list, so a caller can change the
 * result without affecting later calls. An unsupported set or width returns an empty list rather
 * than throwing, and logs an error; width errors are logged only while EnableLog is true.
 */
using Assets.Main.src.game.common;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Main.src.game
{
    public static class LineDefinitions
    {
        /// <summary>
        /// Gates only the width errors inside the builders; the unknown-enum error in
        /// GetLineDefinition is logged whatever this flag holds. It is a mutable static, so
        /// changing it affects every caller.
        /// </summary>
        public static bool EnableLog = true;

        /// <summary>
        /// Entry order matters: WinCounter.CheckLines uses each entry's list index as the win's
        /// line number, so reordering entries renumbers the lines. Width must be one the chosen set
        /// supports, e.g. 3 for Lines27 and 4 for Lines81; any other width gives an empty list.
        /// </summary>
        public static List<LineDefinitionVo> GetLineDefinition(ELinesDefinitions def, int width)
        {
            switch (def)
            {
                // None is an accepted choice, not an error, so it returns an empty list without
                // logging.
                case ELinesDefinitions.None:
                    return new List<LineDefinitionVo>();

                case ELinesDefinitions.Lines5:
                    return Get5Lines(width);

                case ELinesDefinitions.Lines10:
                    return Get10Lines(width);

                case ELinesDefinitions.Lines11:
                    return Get11Lines(width);
                
                case ELinesDefinitions.Lines20:
                    return Get20Lines(width);

                case ELinesDefinitions.Lines21:
                    return Get21Lines(width);

                case ELinesDefinitions.Lines27:
                    return Get27Lines(width);

                case ELinesDefinitions.Lines81:
                    return Get81Lines(width);

                // Reached for enum values with no builder; it logs unconditionally and returns an
                // empty list so callers can still iterate.
                default:
                    Debug.LogError($"Line defintion not supported -> {def}");
                    return new List<LineDefinitionVo>();
            }
        }

        /// <summary>
        /// The only builder that accepts two widths, 3 and 5. Both widths give the same five shapes
        /// in the same order, and each 5-wide shape mirrors its 3-wide form, e.g. {2,1,0} becomes
        /// {2,1,0,1,2}.
        /// </summary>
        private static List<LineDefinitionVo> Get5Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 3)
            {
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 2 }));
            }
            else if(width == 5)
            {
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 0, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 2, 1, 0 }));
            } 
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            return definitions;
        }

        /// <summary>
        /// Width 5 only. The first five entries repeat the 5-wide Lines5 set in the same order, so
        /// line numbers 0 to 4 mean the same shapes in both sets.
        /// </summary>
        private static List<LineDefinitionVo> Get10Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 5)
            {
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 0, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 0, 0, 0, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 2, 2, 2, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 1, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 1, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 1, 1, 2 }));
            }
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            return definitions;
        }

        /// <summary>
        /// Same as the Lines10 set plus one extra entry, {2,1,1,1,0}, appended at index 10, so the
        /// earlier line numbers keep their shapes.
        /// </summary>
        private static List<LineDefinitionVo> Get11Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 5)
            {
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 0, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 0, 0, 0, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 2, 2, 2, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 1, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 1, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 1, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 1, 1, 0 }));
            }
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            return definitions;
        }

        /// <summary>
        /// Width 5 only. Unlike the other written-out sets, this one does not start with the Lines5
        /// shapes, and its values run from 0 to 3. Under WinCounter's index of column × rows +
        /// value, a value of 3 needs a grid of at least four rows to stay inside its own column.
        /// </summary>
        private static List<LineDefinitionVo> Get20Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 5)
            {
                // Entries are listed in descending lexical order, so index 0 is all 3s and index
                // 19 is all 0s.
                definitions.Add(new LineDefinitionVo(new List<int> { 3, 3, 3, 3, 3 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 3, 3, 2, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 3, 2, 2, 2, 3 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 3, 2, 1, 2, 3 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 3, 3, 3, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 3, 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 1, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 1, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 0, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 2, 3, 2, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 2, 2, 2, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 2, 3, 3 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 0, 1, 2, 3 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 0, 0, 0, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 1, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 1, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0, 0, 0 }));
            }
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            return definitions;
        }

        /// <summary>
        /// Width 5 only. The first eleven entries match the Lines11 set in order. The ten added
        /// shapes take indices 11 to 20, ending with the zigzags {0,1,0,1,0} and {2,1,2,1,2}.
        /// </summary>
        private static List<LineDefinitionVo> Get21Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 5)
            {
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 1, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 0, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 0, 0, 0, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 2, 2, 2, 1 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 1, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 1, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 1, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 1, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 1, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 1, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 1, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 1, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 2, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 1, 1, 1, 0, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 2, 2, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 0, 0, 1, 2 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 0, 1, 0, 1, 0 }));
                definitions.Add(new LineDefinitionVo(new List<int> { 2, 1, 2, 1, 2 }));
            }
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            return definitions;
        }

        /// <summary>
        /// Width 3 only. Builds every combination of the values 0, 1 and 2 over three positions, 3
        /// × 3 × 3 = 27 entries.
        /// </summary>
        private static List<LineDefinitionVo> Get27Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 3)
            {
                // Every loop counts down, so entries come out in descending order with the last
                // position changing fastest. The index is (2-i)*9 + (2-j)*3 + (2-k): {2,2,2} is 0,
                // {2,1,2} is 3, {1,0,2} is 9+6+0 = 15, and {0,0,0} is 26.
                for (int i = 2; i >= 0; i--)
                {
                    for (int j = 2; j >= 0; j--)
                    {
                        for (int k = 2; k >= 0; k--)
                        {
                            definitions.Add(new LineDefinitionVo(new List<int> { i, j, k }));
                        }
                    }
                }
            }
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            return definitions;
        }

        /// <summary>
        /// Width 4 only. The same full enumeration over four positions gives 3^4 = 81 entries,
        /// still using only the values 0 to 2.
        /// </summary>
        private static List<LineDefinitionVo> Get81Lines(int width)
        {
            var definitions = new List<LineDefinitionVo>();
            if (width == 4)
            {
                // The index is (2-i)*27 + (2-j)*9 + (2-k)*3 + (2-l); e.g. {2,2,2,0} is index 2 and
                // {0,0,0,0} is 54+18+6+2 = 80.
                for (int i = 2; i >= 0; i--)
                {
                    for (int j = 2; j >= 0; j--)
                    {
                        for (int k = 2; k >= 0; k--)
                        {
                            for (int l = 2; l >= 0; l--)
                            {
                                definitions.Add(new LineDefinitionVo(new List<int> { i, j, k, l }));
                            }
                        }
                    }
                }
            }
            else if (EnableLog) Debug.LogError("Unsupported Lines width");

            // If the width check failed, this list is empty, so WinCounter.CheckLines has no lines
            // to evaluate.
            return definitions;
        }
    }
}
