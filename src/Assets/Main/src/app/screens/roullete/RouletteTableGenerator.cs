/*
 * Fills betOperations.betPlaces with clones of the template in a fixed order. The zero bets come
 * first. Then, for each number, come its straight bet and the splits, corner, street and six-line
 * that start at it. The columns, dozens and even-money bets come last. Every place goes through
 * Add, which names it, positions it at grid coordinates times cellSize, activates it and
 * initialises it with its numbers. Half-step coordinates put a place on the line between two
 * cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// Lays out the bet places of the table from a template: number n in column (n - 1) / 3 and
    /// row (n - 1) % 3 counted from the bottom, 0 to the left, the inside bets on the lines and
    /// corners between numbers, the columns to the right and the dozens and even-money bets below.
    /// </summary>
    public class RouletteTableGenerator : MonoBehaviour
    {
        public BetPlace betPlaceTemplate;
        /// <summary>
        /// A grid coordinate becomes a local position by multiplying it by this size: (5, 1)
        /// becomes (300, 80) with the default size.
        /// </summary>
        public Vector2 cellSize = new Vector2(60f, 80f);

        public void GenerateTable(BetOperations betOperations)
        {
            betPlaceTemplate.gameObject.SetActive(false);
            betOperations.betPlaces = new List<BetPlace>();

            // Zero sits one column left of column 0, in row 1, the middle of the three rows.
            Add(betOperations, new List<int> { 0 }, -1f, 1f);
            Add(betOperations, new List<int> { 0, 1 }, -0.5f, 0f);
            Add(betOperations, new List<int> { 0, 2 }, -0.5f, 1f);
            Add(betOperations, new List<int> { 0, 3 }, -0.5f, 2f);
            Add(betOperations, new List<int> { 0, 1, 2 }, -0.5f, 0.5f);
            Add(betOperations, new List<int> { 0, 2, 3 }, -0.5f, 1.5f);
            // Like the streets, this bet sits half a row below row 0.
            Add(betOperations, new List<int> { 0, 1, 2, 3 }, -0.5f, -0.5f);

            for (int n = 1; n <= 36; n++)
            {
                // For 17, column = 16 / 3 = 5 and row = 16 % 3 = 1.
                int column = (n - 1) / 3;
                int row = (n - 1) % 3;
                Add(betOperations, new List<int> { n }, column, row);
                // A number in row 2 ends its column, so 18 and 19 get no split.
                if (row < 2)
                    Add(betOperations, new List<int> { n, n + 1 }, column, row + 0.5f);
                // Column 11 holds 34 to 36, where n + 3 would go past 36.
                if (column < 11)
                    Add(betOperations, new List<int> { n, n + 3 }, column + 0.5f, row);
                if (row < 2 && column < 11)
                    Add(betOperations, new List<int> { n, n + 1, n + 3, n + 4 }, column + 0.5f, row + 0.5f);
                // Row 0 starts a column, so each column gets exactly one street and at most one
                // six-line.
                if (row == 0)
                {
                    Add(betOperations, new List<int> { n, n + 1, n + 2 }, column, -0.5f);
                    if (column < 11)
                        Add(betOperations, new List<int> { n, n + 1, n + 2, n + 3, n + 4, n + 5 }, column + 0.5f, -0.5f);
                }
            }

            Add(betOperations, RouletteDefinitions.firstLine, 12f, 0f, "column1");
            Add(betOperations, RouletteDefinitions.secondLine, 12f, 1f, "column2");
            Add(betOperations, RouletteDefinitions.thirdLine, 12f, 2f, "column3");
            // Each dozen spans four columns and sits at their centre: columns 0 to 3 centre at
            // 1.5.
            Add(betOperations, RouletteDefinitions.first12, 1.5f, -1.5f, "1st12");
            Add(betOperations, RouletteDefinitions.second12, 5.5f, -1.5f, "2nd12");
            Add(betOperations, RouletteDefinitions.third12, 9.5f, -1.5f, "3rd12");
            // Each even-money bet spans two columns, so the centres run 0.5, 2.5 and on to 10.5.
            Add(betOperations, RouletteDefinitions.first18, 0.5f, -2.5f, "1to18");
            Add(betOperations, RouletteDefinitions.even, 2.5f, -2.5f, "even");
            Add(betOperations, RouletteDefinitions.red, 4.5f, -2.5f, "red");
            Add(betOperations, RouletteDefinitions.black, 6.5f, -2.5f, "black");
            Add(betOperations, RouletteDefinitions.odd, 8.5f, -2.5f, "odd");
            Add(betOperations, RouletteDefinitions.second18, 10.5f, -2.5f, "19to36");
        }

        /// <summary>
        /// An inside bet is named by its numbers (e.g. 17, 17-18), an outside bet by its label.
        /// </summary>
        private void Add(BetOperations betOperations, List<int> connections, float column, float row, string label = null)
        {
            // An inside bet has no label, so [0, 1, 2, 3] is named "0-1-2-3".
            string text = label ?? string.Join("-", connections);
            var place = Instantiate(betPlaceTemplate, betPlaceTemplate.transform.parent);
            place.name = text;
            place.transform.localPosition = new Vector3(column * cellSize.x, row * cellSize.y, 0f);
            // The clone copies the template's inactive state, so it must be activated here.
            place.gameObject.SetActive(true);
            place.Init(text, connections);
            betOperations.betPlaces.Add(place);
        }
    }
}
