/*
 * Fills this pay table's fourteen labels, two per symbol. Init resolves one bet and passes it,
 * with a fixed factor, to each PayTableWinText through SetValues. The bet is the player's maximum
 * for the current slot, replaced by the running level engine's bet when one exists.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableJewellery : PayTable
    {
        public PayTableWinText Ceresna1;
        public PayTableWinText Ceresna2;
        public PayTableWinText Citron1;
        public PayTableWinText Citron2;
        public PayTableWinText Pomaranc1;
        public PayTableWinText Pomaranc2;
        public PayTableWinText Slivka1;
        public PayTableWinText Slivka2;
        public PayTableWinText Hrozno1;
        public PayTableWinText Hrozno2;
        public PayTableWinText Melon1;
        public PayTableWinText Melon2;
        public PayTableWinText Sedma1;
        public PayTableWinText Sedma2;

        public override void Init(string levelId)
        {
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            // When an engine exists, its Bet replaces the level-based maximum, so the labels
            // follow the current stake.
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }
            
            // Ceresna, Citron, Pomaranc and Slivka use the pair 1 and 2, Hrozno and Melon use 2
            // and 4, and Sedma uses 5 and 10. PayTableMultiplay81 holds the same numbers in its
            // own copy, so editing one does not change the other.
            Ceresna1.SetValues(bet, 1);
            Ceresna2.SetValues(bet, 2);

            Citron1.SetValues(bet, 1);
            Citron2.SetValues(bet, 2);

            Pomaranc1.SetValues(bet, 1);
            Pomaranc2.SetValues(bet, 2);

            Slivka1.SetValues(bet, 1);
            Slivka2.SetValues(bet, 2);

            Hrozno1.SetValues(bet, 2);
            Hrozno2.SetValues(bet, 4);

            Melon1.SetValues(bet, 2);
            Melon2.SetValues(bet, 4);

            Sedma1.SetValues(bet, 5);
            Sedma2.SetValues(bet, 10);
        }
    }
}
