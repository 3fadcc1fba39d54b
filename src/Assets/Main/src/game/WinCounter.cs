/*
 * Turns one filled symbol grid into win records, adding scatter wins first and then payline wins.
 * The grid size is stored once through Init and read by every check, so Init must run before
 * CalculateWin. SymbolTypes is read column by column, with cell (column, row) at column × rows +
 * row. Each payline is scored by its opening symbol and, when it opens with wilds, also by its
 * first non-wild symbol; the better result is kept. Results are appended to the caller's list,
 * which is not cleared here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.Main.src.game.common;

namespace Assets.Main.src.game
{
    public static class WinCounter
    {
        /// <summary>
        /// x is the number of columns a line crosses and y the number of rows per column. It is
        /// shared static state, so one size applies to all callers until Init runs again.
        /// </summary>
        private static Vector2IntSer m_Size;

        public static void Init(Vector2IntSer size)
        {
            m_Size = size;
        }

        /// <summary>
        /// Scatter records are added before line records, so they come first in the list.
        /// </summary>
        public static void CalculateWin(WinPrototypeVo winPrototype, List<LineDefinitionVo> lines, List<SymbolPayTable> paytable, List<WinLineVo> vyherneKombinacie)
        {
            CheckScatter(winPrototype, paytable, vyherneKombinacie);
            CheckLines(winPrototype, lines, paytable, vyherneKombinacie);
        }

        private static void CheckScatter(WinPrototypeVo prototype, List<SymbolPayTable> paytable, List<WinLineVo> vyherneKombinacie)
        {
            // Each scatter pay table is checked on its own and can add one record, so two scatter
            // types can both pay on the same grid.
            var scatterTables = paytable.Where(x => x.IsType(ESymbolType.Scatter)).ToList();
            if (scatterTables == null)
                return;

            foreach (var scatter in scatterTables)
            {
                if (scatter.ScatterOccurances == null)
                    continue;

                if (scatter.ScatterOccurances.Count == 0)
                    continue;

                var item = scatter.ItemType;
                var winningPositions = new List<Vector2Int>();
                // Scatters pay anywhere, so every cell is scanned instead of following a line.
                for (var i = 0; i < m_Size.x; i++)
                {
                    for (var j = 0; j < m_Size.y; j++)
                    {
                        var index = i * m_Size.y + j;
                        var symbol = prototype.SymbolTypes[index];

                        if (symbol == item)
                            winningPositions.Add(new Vector2Int(i, j));
                    }
                }

                // Picks the highest tier the count reaches, not an exact match: with tiers for 3
                // and 5 and 4 found, the tier for 3 pays. Below the lowest tier, FirstOrDefault
                // gives null and nothing is recorded.
                var scatterOcurance = scatter.ScatterOccurances
                    .Where(payTable => payTable.Count <= winningPositions.Count)
                    .OrderByDescending(payTable => payTable.Count)
                    .FirstOrDefault();

                if (scatterOcurance != null)
                {
                    // Every matching cell is stored as a winning position, even beyond the paid
                    // tier's count.
                    var vyhernaKombinacia = new WinLineVo
                    {
                        _lineNumber = -1,
                        _symbolType = item,
                        _winningPositions = winningPositions,
                        _betWinMultiplier = scatterOcurance.Win
                    };

                    vyherneKombinacie.Add(vyhernaKombinacia);
                }
            }
        }

        private static void CheckLines(WinPrototypeVo winPrototype, List<LineDefinitionVo> lines, List<SymbolPayTable> payTables, List<WinLineVo> vyherneKombinacie)
        {
            var jokerPayTables = payTables.Where(x => x.IsType(ESymbolType.Wild)).ToList();
            for (var i = 0; i < lines.Count; i++)
            {
                // firstOccurance ends up as the column-0 symbol. break2Occurance is the first
                // non-wild symbol met scanning left to right, or stays -1 when the whole line is
                // wilds; if column 0 is not wild, the two are equal.
                var firstOccurance = -1;
                var break2Occurance = -1;
                var line = lines[i];
                for (var u = 0; u < m_Size.x; u++)
                {
                    var index = u * m_Size.y + line.Path[u];
                    var itemType = winPrototype.SymbolTypes[index];

                    if (u == 0)
                        firstOccurance = itemType;

                    var jokerInList = jokerPayTables.Exists(payTable => payTable.ItemType == itemType);
                    if (!jokerInList)
                    {
                        break2Occurance = itemType;
                        break;
                    }
                }

                var win = GetWinLine(firstOccurance, winPrototype, line, payTables);

                // Only a line that opens with wilds is scored a second time. With W, W, A, A, B it
                // gets a 2-cell run for W and a 4-cell run for A, because wilds substitute. The
                // higher multiplier is kept, and a tie keeps the wild result.
                if (break2Occurance >= 0 && firstOccurance != break2Occurance)
                {
                    var winBreak2 = GetWinLine(break2Occurance, winPrototype, line, payTables);
                    if (winBreak2._betWinMultiplier > win._betWinMultiplier)
                        win = winBreak2;
                }

                win._lineNumber = i;
                // A line with no paying tier is skipped, leaving a gap in the recorded line
                // numbers rather than a zero record.
                if (win._betWinMultiplier <= 0)
                    continue;

                vyherneKombinacie.Add(win);
            }
        }

        /// <summary>
        /// Builds a candidate win for one symbol on one line; CheckLines sets _lineNumber
        /// afterwards.
        /// </summary>
        private static WinLineVo GetWinLine(int symbolType, WinPrototypeVo winPrototype, LineDefinitionVo line, List<SymbolPayTable> payTables)
        {
            WinLineVo winLine = new WinLineVo();
            winLine._symbolType = symbolType;
            var jokerPayTables = payTables.Where(x => x.IsType(ESymbolType.Wild)).ToList();

            LineWinData computedData = ComputeLineWinData(symbolType, winPrototype, jokerPayTables, line);
            winLine._winningPositions = computedData.WinningPositions;

            var mul = CountLineMultiplier(winLine, payTables, computedData.JokerOccurances);
            winLine._betWinMultiplier = mul;
            return winLine;
        }

        /// <summary>
        /// Result of one scan: the cells that matched and how many times each wild type appeared
        /// among them.
        /// </summary>
        private struct LineWinData
        {
            public List<Vector2Int> WinningPositions;
            public Dictionary<int, int> JokerOccurances;
        }

        /// <summary>
        /// Scans from column 0 and stops at the first cell that is neither the target nor any wild,
        /// so only a run starting at column 0 counts. A mismatch in column 1 gives one position
        /// even if columns 2 to 4 match. A wild counts toward the run even when the target is a
        /// different wild type.
        /// </summary>
        private static LineWinData ComputeLineWinData(int symbolType, WinPrototypeVo winPrototype, List<SymbolPayTable> jokerPayTables, LineDefinitionVo line)
        {
            LineWinData data;
            data.WinningPositions = new List<Vector2Int>();
            data.JokerOccurances = new Dictionary<int, int>(jokerPayTables.Count);
            for (var u = 0; u < m_Size.x; u++)
            {
                var index = u * m_Size.y + line.Path[u];
                var itemType = winPrototype.SymbolTypes[index];
                bool isJoker = jokerPayTables.Exists(payTable => payTable.ItemType == itemType);
                if (itemType == symbolType || isJoker)
                {
                    if (isJoker)
                    {
                        if (data.JokerOccurances.ContainsKey(itemType))
                            data.JokerOccurances[itemType]++;
                        else
                            data.JokerOccurances[itemType] = 1;
                    }
                    data.WinningPositions.Add(new Vector2Int(u, line.Path[u]));
                }
                else
                    break;
            }

            return data;
        }

        public static float CountLineMultiplier(WinLineVo winLine, List<SymbolPayTable> payTables, Dictionary<int, int> jokerOccureances)
        {
            var jokerPayTables = payTables.Where(x => x.IsType(ESymbolType.Wild)).ToList();

            // Expects a pay table for every symbol passed in; List.Find returns null otherwise,
            // and the ClassicOccurances access then throws.
            SymbolPayTable symbolPayTable = payTables.Find(payTable => payTable.ItemType == winLine._symbolType);
            var occurace = symbolPayTable.ClassicOccurances.Where(payTable => payTable.Count <= winLine._winningPositions.Count)
                .OrderByDescending(payTable => payTable.Count).FirstOrDefault();
            if (occurace == null)
            {
                var J_payTable = jokerPayTables.Find(pt => pt.ItemType == winLine._symbolType);
                if (J_payTable != null)
                {
                    // A wild-only run with no classic tier pays only when it spans every column.
                    // It then returns the largest Win among the last ClassicOccurances entries of
                    // the Classic tables, and wild multipliers are not applied. First() throws if
                    // no Classic table exists.
                    if (winLine._winningPositions.Count == m_Size.x)
                    {
                        var bestJokerPaytable = payTables.Where(x => x.IsType(ESymbolType.Classic)).OrderByDescending(x => x.ClassicOccurances[x.ClassicOccurances.Count - 1].Win).First();
                        return bestJokerPaytable.ClassicOccurances[bestJokerPaytable.ClassicOccurances.Count - 1].Win;
                    }
                
                    return 0f;
                }

                return 0f;
            }

            float multiplier = occurace != null ? occurace.Win : 0;
            if (jokerOccureances != null)
            {
                // A wild type's multiplier applies only on an exact count match. A tier win of 10
                // with one wild type seen twice and a WildMulitpliers entry of Count 2, Win 3
                // gives 30; with no Count 2 entry it stays 10. Multipliers for several wild types
                // are multiplied together.
                foreach (KeyValuePair<int, int> jokerOccurance in jokerOccureances)
                {
                    SymbolPayTable jokerPT = jokerPayTables.Find(pt => pt.ItemType == jokerOccurance.Key);
                    if(jokerPT.WildMulitpliers.Count == 0)
                        continue;
                    
                    var multiplierOccurace = jokerPT.WildMulitpliers
                        .Find(o => o.Count == jokerOccurance.Value);
                    if (multiplierOccurace == null)
                        continue;

                    multiplier *= multiplierOccurace.Win;
                }
            }

            return multiplier;

        }
    }
}
