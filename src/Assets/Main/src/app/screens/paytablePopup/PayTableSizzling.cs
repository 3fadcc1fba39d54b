/*
 * Fills this pay table's twenty-five PayTableWinText labels from one bet. Init takes the
 * player-level maximum bet for the current slot, uses the running level engine's bet instead when
 * an engine exists, and calls SetValues on each label with a fixed factor. Ceresna has four labels
 * and the other seven groups have three each.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableSizzling : PayTable
    {
        /// <summary>
        /// Fields are wired in the prefab. Init sets them in a different order from this list, but
        /// any unassigned one still throws and stops the labels that come after it in Init.
        /// </summary>
        public PayTableWinText Ceresna1;
        public PayTableWinText Ceresna2;
        public PayTableWinText Ceresna3;
        public PayTableWinText Ceresna4;

        public PayTableWinText Hrozno1;
        public PayTableWinText Hrozno2;
        public PayTableWinText Hrozno3;

        public PayTableWinText Pomaranc1;
        public PayTableWinText Pomaranc2;
        public PayTableWinText Pomaranc3;

        public PayTableWinText Scatter1;
        public PayTableWinText Scatter2;
        public PayTableWinText Scatter3;

        public PayTableWinText Sedma1;
        public PayTableWinText Sedma2;
        public PayTableWinText Sedma3;

        public PayTableWinText Citron1;
        public PayTableWinText Citron2;
        public PayTableWinText Citron3;

        public PayTableWinText Slivka1;
        public PayTableWinText Slivka2;
        public PayTableWinText Slivka3;

        public PayTableWinText Melon1;
        public PayTableWinText Melon2;
        public PayTableWinText Melon3;

        public override void Init(string levelId)
        {
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }

            // Ceresna alone has four steps and is the only group starting at factor 1. Pomaranc,
            // Slivka and Citron share 4, 10 and 40.
            Ceresna1.SetValues(bet, 1);
            Ceresna2.SetValues(bet, 4);
            Ceresna3.SetValues(bet, 10);
            Ceresna4.SetValues(bet, 40);

            Pomaranc1.SetValues(bet, 4);
            Pomaranc2.SetValues(bet, 10);
            Pomaranc3.SetValues(bet, 40);

            Slivka1.SetValues(bet, 4);
            Slivka2.SetValues(bet, 10);
            Slivka3.SetValues(bet, 40);

            Citron1.SetValues(bet, 4);
            Citron2.SetValues(bet, 10);
            Citron3.SetValues(bet, 40);

            Scatter1.SetValues(bet, 2);
            Scatter2.SetValues(bet, 10);
            Scatter3.SetValues(bet, 50);

            Hrozno1.SetValues(bet, 10);
            Hrozno2.SetValues(bet, 40);
            Hrozno3.SetValues(bet, 100);

            Melon1.SetValues(bet, 10);
            Melon2.SetValues(bet, 40);
            Melon3.SetValues(bet, 100);

            // Sedma has the widest spread, from 20 to 1000; with a bet of 10 its top label
            // receives (10, 1000).
            Sedma1.SetValues(bet, 20);
            Sedma2.SetValues(bet, 200);
            Sedma3.SetValues(bet, 1000);
        }
    }
}
