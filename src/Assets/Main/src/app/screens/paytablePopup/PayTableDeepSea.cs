/*
 * Fills the DeepSea pay table: 23 win texts in seven categories. Categories 1–5 have three tiers
 * and categories 6–7 have four. Init picks the bet the same way as the other pay tables, then
 * passes each text that bet and a fixed factor.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTableDeepSea: PayTable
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
		
		public PayTableWinText Kategoria6_1;
		public PayTableWinText Kategoria6_2;
		public PayTableWinText Kategoria6_3;
		public PayTableWinText Kategoria6_4;
		
		public PayTableWinText Kategoria7_1;
		public PayTableWinText Kategoria7_2;
		public PayTableWinText Kategoria7_3;
		public PayTableWinText Kategoria7_4;

		public override void Init(string levelId)
		{
			// The level-maximum bet applies unless a running level engine supplies the bet in
			// play.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if (LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}

			Kategoria1_1.SetValues(bet, 0.5f);
			Kategoria1_2.SetValues(bet, 1);
			Kategoria1_3.SetValues(bet, 3);
			
			Kategoria2_1.SetValues(bet, 0.5f);
			Kategoria2_2.SetValues(bet, 2);
			Kategoria2_3.SetValues(bet, 5);
			
			// Categories 3 and 4 use the same factors, 1, 3 and 10.
			Kategoria3_1.SetValues(bet, 1);
			Kategoria3_2.SetValues(bet, 3);
			Kategoria3_3.SetValues(bet, 10);
			
			Kategoria4_1.SetValues(bet, 1);
			Kategoria4_2.SetValues(bet, 3);
			Kategoria4_3.SetValues(bet, 10);
			
			Kategoria5_1.SetValues(bet, 2);
			Kategoria5_2.SetValues(bet, 5);
			Kategoria5_3.SetValues(bet, 15);
			
			// Category 6 repeats 1, 3 and 10 and adds a fourth tier at 20. Category 7 tops out at
			// 30.
			Kategoria6_1.SetValues(bet, 1);
			Kategoria6_2.SetValues(bet, 3);
			Kategoria6_3.SetValues(bet, 10);
			Kategoria6_4.SetValues(bet, 20);
			
			Kategoria7_1.SetValues(bet, 2);
			Kategoria7_2.SetValues(bet, 5);
			Kategoria7_3.SetValues(bet, 20);
			Kategoria7_4.SetValues(bet, 30);
		}
	}
}
