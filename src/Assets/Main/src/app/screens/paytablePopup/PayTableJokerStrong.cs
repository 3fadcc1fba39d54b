/*
 * Fills this pay table's twenty-five PayTableWinText labels from one bet. Init takes the
 * player-level maximum bet for the current slot, swaps in the running level engine's bet when an
 * engine exists, and calls SetValues on each label with a fixed factor. Category 1 has four labels
 * and categories 2 to 8 have three each.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableJokerStrong : PayTable
    {
        /// <summary>
        /// Labels are wired in the prefab. An unassigned one makes Init throw at its call and
        /// leaves the later labels unset.
        /// </summary>
        public PayTableWinText Kategoria1_1;
        public PayTableWinText Kategoria1_2;
        public PayTableWinText Kategoria1_3;
        public PayTableWinText Kategoria1_4;

        public PayTableWinText Kategoria2_1;
        public PayTableWinText Kategoria2_2;
        public PayTableWinText Kategoria2_3;

        public PayTableWinText Kategoria3_1;
        public PayTableWinText Kategoria3_2;
        public PayTableWinText Kategoria3_3;

        public PayTableWinText Kategoria4_1;
        public PayTableWinText Kategoria4_2;
        public PayTableWinText Kategoria4_3;

        public PayTableWinText Kategoria5_1;
        public PayTableWinText Kategoria5_2;
        public PayTableWinText Kategoria5_3;

        public PayTableWinText Kategoria6_1;
        public PayTableWinText Kategoria6_2;
        public PayTableWinText Kategoria6_3;

        public PayTableWinText Kategoria7_1;
        public PayTableWinText Kategoria7_2;
        public PayTableWinText Kategoria7_3;

        public PayTableWinText Kategoria8_1;
        public PayTableWinText Kategoria8_2;
        public PayTableWinText Kategoria8_3;

        public override void Init(string levelId)
        {
            // This lookup needs LevelScreenView.Instance and its _CurrentSlotsDefinition to be
            // set, even when the engine bet below overrides its result.
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }

            // Category 1 adds a lowest step of 1 before the 2, 5, 10 run that categories 2 to 4
            // also use.
            Kategoria1_1.SetValues(bet, 1);
            Kategoria1_2.SetValues(bet, 2);
            Kategoria1_3.SetValues(bet, 5);
            Kategoria1_4.SetValues(bet, 10);

            Kategoria2_1.SetValues(bet, 2);
            Kategoria2_2.SetValues(bet, 5);
            Kategoria2_3.SetValues(bet, 10);

            Kategoria3_1.SetValues(bet, 2);
            Kategoria3_2.SetValues(bet, 5);
            Kategoria3_3.SetValues(bet, 10);

            Kategoria4_1.SetValues(bet, 2);
            Kategoria4_2.SetValues(bet, 5);
            Kategoria4_3.SetValues(bet, 10);

            Kategoria5_1.SetValues(bet, 5);
            Kategoria5_2.SetValues(bet, 10);
            Kategoria5_3.SetValues(bet, 20);

            Kategoria6_1.SetValues(bet, 5);
            Kategoria6_2.SetValues(bet, 10);
            Kategoria6_3.SetValues(bet, 20);

            // Category 7 holds the largest factors in this table, topping out at 100. Category 8
            // drops back to 2, 10 and 20, so the categories are not ordered by size.
            Kategoria7_1.SetValues(bet, 10);
            Kategoria7_2.SetValues(bet, 40);
            Kategoria7_3.SetValues(bet, 100);

            Kategoria8_1.SetValues(bet, 2);
            Kategoria8_2.SetValues(bet, 10);
            Kategoria8_3.SetValues(bet, 20);
        }
    }
}
