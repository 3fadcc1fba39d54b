/*
 * Fills this pay table's fourteen labels. Init resolves one bet, either the player-level maximum
 * for the current slot or the running engine's bet if an engine exists, and passes it to each
 * PayTableWinText with a fixed factor. Categories 1 and 2 have three labels each, and categories 3
 * and 4 have four.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableLuckyLuck : PayTable
    {
        /// <summary>
        /// Every field needs an assignment in the prefab, or Init throws at that field's call and
        /// the labels after it stay unset.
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
        public PayTableWinText Kategoria3_4;

        public PayTableWinText Kategoria4_1;
        public PayTableWinText Kategoria4_2;
        public PayTableWinText Kategoria4_3;
        public PayTableWinText Kategoria4_4;

        public override void Init(string levelId)
        {
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }

            // Factors here run from 0.1f to 2. Category 2 doubles category 1 step for step: 0.2,
            // 0.4 and 0.8 against 0.1, 0.2 and 0.4.
            Kategoria1_1.SetValues(bet, 0.1f);
            Kategoria1_2.SetValues(bet, 0.2f);
            Kategoria1_3.SetValues(bet, 0.4f);

            Kategoria2_1.SetValues(bet, 0.2f);
            Kategoria2_2.SetValues(bet, 0.4f);
            Kategoria2_3.SetValues(bet, 0.8f);

            Kategoria3_1.SetValues(bet, 0.1f);
            Kategoria3_2.SetValues(bet, 0.3f);
            Kategoria3_3.SetValues(bet, 0.6f);
            Kategoria3_4.SetValues(bet, 1.5f);

            Kategoria4_1.SetValues(bet, 0.2f);
            Kategoria4_2.SetValues(bet, 0.5f);
            Kategoria4_3.SetValues(bet, 1);
            Kategoria4_4.SetValues(bet, 2);
        }
    }
}
