/*
 * Defines the PayTable base, whose Init does nothing, and the Angel subclass that fills sixteen
 * win texts. Init picks a bet and hands each PayTableWinText that bet with a fixed factor. Each
 * second-column factor is five times the first-column factor, from 1→5 up to 25→125.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTable : MonoBehaviour
	{
		public virtual void Init(string levelId) { }
	}

	public class PayTableAngel: PayTable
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
			// The default bet is the maximum allowed for the player's level on the current slot. A
			// running level engine overrides it with the bet in play. LevelScreenView.Instance
			// must exist when Init runs, because it is dereferenced without a check.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if (LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}
			
			Kategoria1_1.SetValues(bet, 1);
			Kategoria2_1.SetValues(bet, 2);
			Kategoria3_1.SetValues(bet, 3);
			Kategoria4_1.SetValues(bet, 4);
			Kategoria5_1.SetValues(bet, 5);
			Kategoria6_1.SetValues(bet, 8);
			Kategoria7_1.SetValues(bet, 12);
			Kategoria8_1.SetValues(bet, 25);
			
			// Each _2 factor is five times the matching _1 factor; for example, Kategoria6 goes
			// from 8 to 40.
			Kategoria1_2.SetValues(bet, 5);
			Kategoria2_2.SetValues(bet, 10);
			Kategoria3_2.SetValues(bet, 15);
			Kategoria4_2.SetValues(bet, 20);
			Kategoria5_2.SetValues(bet, 25);
			Kategoria6_2.SetValues(bet, 40);
			Kategoria7_2.SetValues(bet, 60);
			Kategoria8_2.SetValues(bet, 125);
		}
	}
}
