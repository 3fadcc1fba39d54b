/*
 * Fills this pay table's fourteen labels, two per symbol, and switches between two pages. Init
 * resolves one bet, either the player-level maximum for the current slot or the running level
 * engine's bet when an engine exists, and passes it with a fixed factor to each PayTableWinText.
 * Awake hooks the page buttons to handlers that activate one page and deactivate the other.
 */
using Facebook.Unity;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableSocial : PayTable
    {
        /// <summary>
        /// All labels must be assigned in the prefab, or Init throws at the first missing one and
        /// the labels after it stay unset.
        /// </summary>
        public PayTableWinText A1;
        public PayTableWinText A2;

        public PayTableWinText J1;
        public PayTableWinText J2;

        public PayTableWinText K1;
        public PayTableWinText K2;

        public PayTableWinText Q1;
        public PayTableWinText Q2;

        public PayTableWinText BlueD1;
        public PayTableWinText BlueD2;

        public PayTableWinText PinkD1;
        public PayTableWinText PinkD2;

        public PayTableWinText Sedma1;
        public PayTableWinText Sedma2;

        /// <summary>
        /// The starting page is whatever the prefab leaves active; only the two button handlers
        /// change it.
        /// </summary>
        public GameObject Page1;
        public GameObject Page2;

        public Button OpenPage1Button;
        public Button OpenPage2Button;

        private void Awake()
        {
            // Listeners are registered once per component in Awake, so each click runs its handler
            // a single time.
            OpenPage1Button.onClick.AddListener(Page1Click);
            OpenPage2Button.onClick.AddListener(Page2Click);
        }

        private void Page2Click()
        {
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

            // A, J, K and Q share factors 1 and 2, BlueD and PinkD share 2 and 4, and Sedma uses 5
            // and 10; with a bet of 20, A1 receives (20, 1).
            A1.SetValues(bet, 1);
            A2.SetValues(bet, 2);

            J1.SetValues(bet, 1);
            J2.SetValues(bet, 2);

            K1.SetValues(bet, 1);
            K2.SetValues(bet, 2);

            Q1.SetValues(bet, 1);
            Q2.SetValues(bet, 2);

            BlueD1.SetValues(bet, 2);
            BlueD2.SetValues(bet, 4);

            PinkD1.SetValues(bet, 2);
            PinkD2.SetValues(bet, 4);

            Sedma1.SetValues(bet, 5);
            Sedma2.SetValues(bet, 10);
        }
    }
}
