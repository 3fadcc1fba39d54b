/*
 * Grid helpers for the book feature: CreatePrototype expands every column holding the feature
 * symbol into a full column of it, GetWinLines then scores each pay line of that expanded grid for
 * the feature symbol alone, and IsStartingPrototype tests whether a prototype triggers the
 * feature. Grids are flat lists in column-major order, so cell (column, row) sits at column * rows
 * + row.
 */
using System.Collections.Generic;
using Assets.Main.src.game.common;
using static Assets.Main.src.game.common.WinPrototypes;
using UnityEngine;

namespace Assets.Main.src.game.engines.books
{
	public static class BooksFeatureGameUtils
	{
		public static void GetWinLines(Vector2IntSer size, WinPrototypeVo prototype, int featuredSymbol, List<LineDefinitionVo> linesList, List<SymbolPayTable> payTable, List<WinLineVo> winLines)
		{
			// Clears the output list first, so results from an earlier call are dropped.
			winLines.Clear();
			for (int i = 0; i < linesList.Count; ++i)
			{
				WinLineVo line = new WinLineVo();
				line._winningPositions = new List<Vector2Int>();

				for (int j = 0; j < size.x; ++j)
				{
					int y = linesList[i].Path[j];

					int index = j * size.y + y;

					int symbolType = prototype.SymbolTypes[index];

					// Matching positions need not be adjacent; the pay table decides whether the
					// collected positions pay.
					if (symbolType != featuredSymbol)
					{
						continue;
					}

					line._winningPositions.Add(new Vector2Int(j, y));
				}

				line._lineNumber = i;
				line._symbolType = featuredSymbol;

				float lineWinMultiplier = WinCounter.CountLineMultiplier(line,  payTable, null);

				// Lines scoring zero or less are not returned.
				if (lineWinMultiplier <= 0)
				{
					continue;
				}

				line._betWinMultiplier = lineWinMultiplier;

				winLines.Add(line);
			}
		}

		/// <summary>
		/// Fills newPrototype with symbols from original prototype. Symbols in columns with the featured symbol are changed to featured symbols.
		/// </summary>
		/// <param name="size">Size of the grid</param>
		/// <param name="originalPrototype">Original prototype</param>
		/// <param name="featuredSymbolType">Featured symbol type</param>
		/// <param name="newPrototype">Prototype that receives the symbols</param>
		/// <returns>Number of columns containing the featured symbol</returns>
		public static int CreatePrototype(Vector2IntSer size, WinPrototypeVo originalPrototype, int featuredSymbolType, WinPrototypeVo newPrototype)
		{
			int featuredCount = 0;
			// The bet win is reset, so only the symbol layout carries over from the source
			// prototype.
			newPrototype.BetWinMultiplier = 0;

			newPrototype.SymbolTypes.Clear();
			for (int x = 0; x < size.x; ++x)
			{
				bool hasFeatured = false;

				for (int y = 0; y < size.y; ++y)
				{
					int index = x * size.y + y;

					int symbolType = originalPrototype.SymbolTypes[index];
					newPrototype.SymbolTypes.Add(symbolType);

					if (featuredSymbolType == symbolType)
					{
						hasFeatured = true;
					}
				}
				// For example, on a 5x3 grid with the symbol in columns 1 and 3, all six cells of
				// those columns become the symbol and 2 is returned.
				if (hasFeatured)
				{
					for (int y = 0; y < size.y; ++y)
					{
						int index = x * size.y + y;

						newPrototype.SymbolTypes[index] = featuredSymbolType;
					}

					++featuredCount;
				}
			}

			return featuredCount;
		}

		public static bool IsStartingPrototype(WinPrototypeVo winPrototype, int featureSymbol, int minOccurance)
		{
			// Compares the prototype's parameter keyed by the symbol type with the minimum;
			// prototypes without the parameter give whatever GetParameter returns.
			float featureCount = winPrototype.GetParameter(featureSymbol);
			return featureCount >= minOccurance;
		}
	}
}
