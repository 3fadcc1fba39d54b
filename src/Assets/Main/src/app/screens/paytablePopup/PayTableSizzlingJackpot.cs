/*
 * Fills this pay table's twenty-five labels and lets the player flip between two pages. Init
 * resolves one bet, either the player-level maximum for the current slot or the running level
 * engine's bet when an engine exists, and calls SetValues on each PayTableWinText with a fixed
 * factor. Awake wires the two buttons to handlers that show one page GameObject and hide the
 * other.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableSizzlingJackpot : PayTable
    {
        /// <summary>
        /// Every label must be assigned in the prefab, since Init calls each one without a null
        /// check.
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

        /// <summary>
        /// Nothing here sets the starting page, so whichever of Page1 and Page2 is active in the
        /// prefab shows first. If both are active, both show until a button is pressed.
        /// </summary>
        public GameObject Page1;
        public GameObject Page2;

        public Button OpenPage1Button;
        public Button OpenPage2Button;

        private void Awake()
        {
            // The listeners are added once, when Unity wakes this component, and stay for its
            // lifetime.
            OpenPage1Button.onClick.AddListener(Page1Click);
            OpenPage2Button.onClick.AddListener(Page2Click);
        }

        private void Page2Click()
        {
            // Each handler sets both pages, so after either click exactly one page is active,
            // whatever the prefab started with.
            Page1.SetActive(false);
            Page2.SetActive(true);
        }

        private void Page1Click()
        {
            Page1.SetActive(true);
            Page2.SetActive(false);
        }

        public override void Init(string levelId)
        {
            long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            }

            // No factor here exceeds PayTableSizzling's for the same label; Sedma, for example,
            // tops out at 100 instead of 1000.
            Ceresna1.SetValues(bet, 1);
            Ceresna2.SetValues(bet, 2);
            Ceresna3.SetValues(bet, 5);
            Ceresna4.SetValues(bet, 10);

            Hrozno1.SetValues(bet, 5);
            Hrozno2.SetValues(bet, 10);
            Hrozno3.SetValues(bet, 20);

            Pomaranc1.SetValues(bet, 2);
            Pomaranc2.SetValues(bet, 5);
            Pomaranc3.SetValues(bet, 10);

            Scatter1.SetValues(bet, 2);
            Scatter2.SetValues(bet, 10);
            Scatter3.SetValues(bet, 20);

            Sedma1.SetValues(bet, 10);
            Sedma2.SetValues(bet, 40);
            Sedma3.SetValues(bet, 100);

            Citron1.SetValues(bet, 2);
            Citron2.SetValues(bet, 5);
            Citron3.SetValues(bet, 10);

            Slivka1.SetValues(bet, 2);
            Slivka2.SetValues(bet, 5);
            Slivka3.SetValues(bet, 10);

            Melon1.SetValues(bet, 5);
            Melon2.SetValues(bet, 10);
            Melon3.SetValues(bet, 20);
        }
    }
}
