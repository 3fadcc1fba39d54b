/*
 * Uses the same fields and bet choice as PayTableBooks but with steeper top tiers. Every symbol's
 * first tier, and Kniha2, keeps its PayTableBooks factor. The higher tiers grow; for example,
 * Typek4 rises from 20 to 500 and Kniha3 from 50 to 200.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTableBooksNew : PayTable
	{
		public PayTableWinText JQDesina1;
		public PayTableWinText JQDesina2;
		public PayTableWinText JQDesina3;
		public PayTableWinText AK1;
		public PayTableWinText AK2;
		public PayTableWinText AK3;
		public PayTableWinText Scarabeus1;
		public PayTableWinText Scarabeus2;
		public PayTableWinText Scarabeus3;
		public PayTableWinText Scarabeus4;
		public PayTableWinText Vtak1;
		public PayTableWinText Vtak2;
		public PayTableWinText Vtak3;
		public PayTableWinText Vtak4;
		public PayTableWinText Sfinga1;
		public PayTableWinText Sfinga2;
		public PayTableWinText Sfinga3;
		public PayTableWinText Sfinga4;
		public PayTableWinText Typek1;
		public PayTableWinText Typek2;
		public PayTableWinText Typek3;
		public PayTableWinText Typek4;
		public PayTableWinText Kniha1;
		public PayTableWinText Kniha2;
		public PayTableWinText Kniha3;

		public override void Init(string levelId)
		{
			// The level-maximum bet applies unless a running level engine supplies the bet in
			// play.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if (LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}

			JQDesina1.SetValues(bet, 0.5f);
			JQDesina2.SetValues(bet, 2.5f);
			JQDesina3.SetValues(bet, 10);
			AK1.SetValues(bet, 0.5f);
			AK2.SetValues(bet, 4);
			AK3.SetValues(bet, 15);
			// Scarabeus and Vtak again share identical factors, now 0.5, 3, 10 and 75.
			Scarabeus1.SetValues(bet, 0.5f);
			Scarabeus2.SetValues(bet, 3);
			Scarabeus3.SetValues(bet, 10);
			Scarabeus4.SetValues(bet, 75);

			Vtak1.SetValues(bet, 0.5f);
			Vtak2.SetValues(bet, 3);
			Vtak3.SetValues(bet, 10);
			Vtak4.SetValues(bet, 75);

			// Sfinga's factors grow from 0.5 to 200, the steepest rise after Typek.
			Sfinga1.SetValues(bet, 0.5f);
			Sfinga2.SetValues(bet, 4);
			Sfinga3.SetValues(bet, 40);
			Sfinga4.SetValues(bet, 200);

			Typek1.SetValues(bet, 1);
			Typek2.SetValues(bet, 10);
			Typek3.SetValues(bet, 100);
			Typek4.SetValues(bet, 500);

			Kniha1.SetValues(bet, 2);
			Kniha2.SetValues(bet, 20);
			Kniha3.SetValues(bet, 200);
		}
	}
}
