/*
 * Fills this pay table's twenty-three PayTableWinText labels from one bet. Init takes the
 * player-level maximum bet for the current slot, uses the running level engine's bet instead when
 * an engine exists, and calls SetValues on each label with a fixed factor. Categories 1 to 5 have
 * three labels each, and categories 6 and 7 have four.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableHunters : PayTable
    {
        /// <summary>
        /// Labels are wired in the prefab. If one is unassigned, Init throws at its call and leaves
        /// the labels after it unset.
        /// </summary>
        public PayTableWinText Kategoria1_1;
        public PayTableWinText Kategoria1_2;
        public PayTableWinText Kategoria1_3;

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
        public PayTableWinText Kategoria6_4;
        
        public PayTableWinText Kategoria7_1;
        public PayTableWinText Kategoria7_2;
        public PayTableWinText Kategoria7_3;
        public PayTableWinText Kategoria7_4;

        public override void Init(string levelId)
        {
            // This lookup runs even when the engine bet replaces it, so LevelScreenView.Instance
            // and its _CurrentSlotsDefinition must already be set.
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }
            // Factors climb within each category; with a bet of 100 these three labels receive
            // (100, 0.5f), (100, 1) and (100, 2).
            Kategoria1_1.SetValues(bet, 0.5f);
            Kategoria1_2.SetValues(bet, 1);
            Kategoria1_3.SetValues(bet, 2);

            Kategoria2_1.SetValues(bet, 0.5f);
            Kategoria2_2.SetValues(bet, 1);
            Kategoria2_3.SetValues(bet, 2);
            
            Kategoria3_1.SetValues(bet, 1);
            Kategoria3_2.SetValues(bet, 2);
            Kategoria3_3.SetValues(bet, 3);

            Kategoria4_1.SetValues(bet, 2);
            Kategoria4_2.SetValues(bet, 3);
            Kategoria4_3.SetValues(bet, 4);

            Kategoria5_1.SetValues(bet, 3);
            Kategoria5_2.SetValues(bet, 5);
            Kategoria5_3.SetValues(bet, 6);
            
            Kategoria6_1.SetValues(bet, 3);
            Kategoria6_2.SetValues(bet, 4);
            Kategoria6_3.SetValues(bet, 6);
            Kategoria6_4.SetValues(bet, 8);
            
            // Category 7 holds the largest factors in the table, from 5 up to 20.
            Kategoria7_1.SetValues(bet, 5);
            Kategoria7_2.SetValues(bet, 10);
            Kategoria7_3.SetValues(bet, 15);
            Kategoria7_4.SetValues(bet, 20);
        }
    }
}
