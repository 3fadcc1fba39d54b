/*
 * Fills the GoldRoyal pay table: sixteen win texts in eight categories of two tiers. Each text
 * gets the chosen bet and a fixed factor. Each _2 factor is 1.5 times its _1 factor, for example
 * 20→30 in category 8.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTableGoldRoyal: PayTable
	{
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
			// The level-maximum bet applies unless a running level engine supplies the bet in
			// play.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if (LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}
			
			// Categories 1–4 share factors 1 and 1.5, and categories 5 and 6 share 4 and 6.
			// Category 7 uses 6 and 9, and category 8 uses 20 and 30.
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
