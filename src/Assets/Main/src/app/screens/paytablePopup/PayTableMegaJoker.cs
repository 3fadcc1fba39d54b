/*
 * Fills this pay table's fifteen labels, three per category across five categories, by calling
 * SetValues on each PayTableWinText with one bet and a fixed factor. The bet is the player-level
 * maximum for the current slot, or the running level engine's bet when an engine exists.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableMegaJoker : PayTable
    {
        /// <summary>
        /// These are assigned in the prefab. Init has no null checks, so each one must be set.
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
        

        public override void Init(string levelId)
        {
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }
            // Both the lowest and highest factor grow from category to category, from 0.1f to 0.5f
            // in the first up to 2 to 5 in the fifth; with a bet of 50 the first label receives
            // (50, 0.1f).
            Kategoria1_1.SetValues(bet, 0.1f);
            Kategoria1_2.SetValues(bet, 0.2f);
            Kategoria1_3.SetValues(bet, 0.5f);

            Kategoria2_1.SetValues(bet, 0.2f);
            Kategoria2_2.SetValues(bet, 0.5f);
            Kategoria2_3.SetValues(bet, 1);

            Kategoria3_1.SetValues(bet, 0.4f);
            Kategoria3_2.SetValues(bet, 1);
            Kategoria3_3.SetValues(bet, 2);

            Kategoria4_1.SetValues(bet, 1);
            Kategoria4_2.SetValues(bet, 2);
            Kategoria4_3.SetValues(bet, 4);
            
            Kategoria5_1.SetValues(bet, 2);
            Kategoria5_2.SetValues(bet, 3);
            Kategoria5_3.SetValues(bet, 5);
        }
    }
}
