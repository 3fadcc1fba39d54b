/*
 * Shows the Devil pay table on two pages switched by two buttons, which Awake wires. Init fills
 * eight single-tier win texts with the chosen bet and a fixed factor each.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTableDevil : PayTable
	{
		public PayTableWinText Kategoria1_1;
		public PayTableWinText Kategoria2_1;
		public PayTableWinText Kategoria3_1;
		public PayTableWinText Kategoria4_1;
		public PayTableWinText Kategoria5_1;
		public PayTableWinText Kategoria6_1;
		public PayTableWinText Kategoria7_1;
		public PayTableWinText Kategoria8_1;

		public GameObject Page1;
		public GameObject Page2;

		public Button OpenPage1Button;
		public Button OpenPage2Button;

		/// <summary>
		/// The page buttons are wired here rather than in Init, so switching works as soon as the
		/// object wakes.
		/// </summary>
		private void Awake()
		{
			OpenPage1Button.onClick.AddListener(Page1Click);
			OpenPage2Button.onClick.AddListener(Page2Click);
		}

		private void Page2Click()
		{
			// Each handler shows one page and hides the other. Init never touches the pages, so
			// the page visible at first depends on their starting active state.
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
			// The level-maximum bet applies unless a running level engine supplies the bet in
			// play.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if (LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}

			// The factors rise as 1, 1, 2, 2, 3, 4, 5 and 10.
			Kategoria1_1.SetValues(bet, 1);
			Kategoria2_1.SetValues(bet, 1);
			Kategoria3_1.SetValues(bet, 2);
			Kategoria4_1.SetValues(bet, 2);
			Kategoria5_1.SetValues(bet, 3);
			Kategoria6_1.SetValues(bet, 4);
			Kategoria7_1.SetValues(bet, 5);
			Kategoria8_1.SetValues(bet, 10);
		}
	}
}
