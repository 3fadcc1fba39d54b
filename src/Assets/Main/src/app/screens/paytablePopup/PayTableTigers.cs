/*
 * Fills a slot pay table with win amounts for a single bet. Seven categories each give a fixed bet
 * multiplier to every one of their entries. Categories 1–4 have three entries and categories 5–7
 * have four. The table also shows the shared jackpot sum and its counter.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableTigers : PayTable
    {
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
        public PayTableWinText Kategoria5_4;

        public PayTableWinText Kategoria6_1;
        public PayTableWinText Kategoria6_2;
        public PayTableWinText Kategoria6_3;
        public PayTableWinText Kategoria6_4;

        public PayTableWinText Kategoria7_1;
        public PayTableWinText Kategoria7_2;
        public PayTableWinText Kategoria7_3;
        public PayTableWinText Kategoria7_4;

        public UnityEngine.UI.Text JackPotText;
        public UnityEngine.UI.Text JackPotCounterText;
        
        public override void Init(string levelId)
        {
            // The default bet is the maximum bet allowed for the player's level on the current
            // slot. This call requires a current slots definition to be set.
            var bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            // While a level engine is running, its live bet replaces the default bet. The table
            // then matches the bet actually being played.
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }

            // For example, with a bet of 1000 these three entries show $500, $1,000 and $2,000.
            Kategoria1_1.SetValues(bet, 0.5f);
            Kategoria1_2.SetValues(bet, 1f);
            Kategoria1_3.SetValues(bet, 2f);
            
            Kategoria2_1.SetValues(bet, 0.5f);
            Kategoria2_2.SetValues(bet, 1f);
            Kategoria2_3.SetValues(bet, 2f);
            
            Kategoria3_1.SetValues(bet, 1f);
            Kategoria3_2.SetValues(bet, 2f);
            Kategoria3_3.SetValues(bet, 3f);
            
            Kategoria4_1.SetValues(bet, 1f);
            Kategoria4_2.SetValues(bet, 2f);
            Kategoria4_3.SetValues(bet, 3f);
            
            Kategoria5_1.SetValues(bet, 1f);
            Kategoria5_2.SetValues(bet, 2f);
            Kategoria5_3.SetValues(bet, 3f);
            Kategoria5_4.SetValues(bet, 4f);
            
            Kategoria6_1.SetValues(bet, 1f);
            // Fractional multipliers work as well: a bet of 1000 at 2.5 shows $2,500.
            Kategoria6_2.SetValues(bet, 2.5f);
            Kategoria6_3.SetValues(bet, 4f);
            Kategoria6_4.SetValues(bet, 6f);
            
            Kategoria7_1.SetValues(bet, 1f);
            Kategoria7_2.SetValues(bet, 3f);
            Kategoria7_3.SetValues(bet, 6f);
            Kategoria7_4.SetValues(bet, 8f);

            // The #,##0 format adds group separators and drops decimals. For example, 1234567
            // shows as "$1,234,567" under an English culture.
            JackPotText.text = $"${UserModel.Instance.UserProfileVo.TigersJackpot:#,##0}";
            // The counter is always shown against a fixed total of 20, for example "7/20".
            JackPotCounterText.text = UserModel.Instance.UserProfileVo.TigersJackpotCounter + @"/20";
        }
    }
}
