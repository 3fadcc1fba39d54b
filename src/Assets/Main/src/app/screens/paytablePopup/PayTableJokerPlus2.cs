/*
 * Fills this pay table's sixteen PayTableWinText labels, two per category across eight categories,
 * each with a fixed factor against one bet. The bet defaults to the player-level maximum for the
 * current slot and is replaced by the running level engine's bet when there is one.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableJokerPlus2 : PayTable
    {
        /// <summary>
        /// Every label must be assigned in the prefab, because Init dereferences each one without a
        /// null check and stops at the first missing one.
        /// </summary>
        public PayTableWinText Kategoria1_1;
        public PayTableWinText Kategoria1_2;

        public PayTableWinText Kategoria2_1;
        public PayTableWinText Kategoria2_2;

        public PayTableWinText Kategoria3_1;
        public PayTableWinText Kategoria3_2;

        public PayTableWinText Kategoria4_1;
        public PayTableWinText Kategoria4_2;

        public PayTableWinText Kategoria5_1;
        public PayTableWinText Kategoria5_2;

        public PayTableWinText Kategoria6_1;
        public PayTableWinText Kategoria6_2;

        public PayTableWinText Kategoria7_1;
        public PayTableWinText Kategoria7_2;

        public PayTableWinText Kategoria8_1;
        public PayTableWinText Kategoria8_2;

        public override void Init(string levelId)
        {
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }

            // In every category the second factor is 1.5 times the first. Categories 1 to 4 share
            // 1 and 1.5f, 5 and 6 share 4 and 6, then come 6 and 9, and finally 20 and 30; with a
            // bet of 10 the first pair receives (10, 1) and (10, 1.5f).
            Kategoria1_1.SetValues(bet, 1);
            Kategoria1_2.SetValues(bet, 1.5f);

            Kategoria2_1.SetValues(bet, 1);
            Kategoria2_2.SetValues(bet, 1.5f);

            Kategoria3_1.SetValues(bet, 1);
            Kategoria3_2.SetValues(bet, 1.5f);

            Kategoria4_1.SetValues(bet, 1);
            Kategoria4_2.SetValues(bet, 1.5f);

            Kategoria5_1.SetValues(bet, 4);
            Kategoria5_2.SetValues(bet, 6);

            Kategoria6_1.SetValues(bet, 4);
            Kategoria6_2.SetValues(bet, 6);

            Kategoria7_1.SetValues(bet, 6);
            Kategoria7_2.SetValues(bet, 9);

            Kategoria8_1.SetValues(bet, 20);
            Kategoria8_2.SetValues(bet, 30);
        }
    }
}
