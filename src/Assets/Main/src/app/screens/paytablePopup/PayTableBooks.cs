/*
 * Fills the Books pay table by giving each symbol's win text the chosen bet and a fixed factor.
 * JQDesina, AK and Kniha have three tiers each, and Scarabeus, Vtak, Sfinga and Typek have four.
 * With a bet of 1000, Kniha3 receives 1000 and 50.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTableBooks : PayTable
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
			// The bet is chosen as in PayTableAngel: the level maximum, unless a level engine is
			// running.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if (LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}
			
			// The lowest tiers pass 0.5f, so SetValues must take a fractional factor.
			JQDesina1.SetValues(bet, 0.5f);
			JQDesina2.SetValues(bet, 1);
			JQDesina3.SetValues(bet, 3);
			AK1.SetValues(bet, 0.5f);
			AK2.SetValues(bet, 2);
			AK3.SetValues(bet, 5);
			// Scarabeus and Vtak use identical factors: 0.5, 1, 3 and 10.
			Scarabeus1.SetValues(bet, 0.5f);
			Scarabeus2.SetValues(bet, 1);
			Scarabeus3.SetValues(bet, 3);
			Scarabeus4.SetValues(bet, 10);
			
			Vtak1.SetValues(bet, 0.5f);
			Vtak2.SetValues(bet, 1);
			Vtak3.SetValues(bet, 3);
			Vtak4.SetValues(bet, 10);
			
			Sfinga1.SetValues(bet, 0.5f);
			Sfinga2.SetValues(bet, 2);
			Sfinga3.SetValues(bet, 5);
			Sfinga4.SetValues(bet, 15);
			
			// Typek has the highest four-tier top factor at 20. Only Kniha3, at 50, is higher.
			Typek1.SetValues(bet, 1);
			Typek2.SetValues(bet, 3);
			Typek3.SetValues(bet, 10);
			Typek4.SetValues(bet, 20);
			
			Kniha1.SetValues(bet, 2);
			Kniha2.SetValues(bet, 20);
			Kniha3.SetValues(bet, 50);
		}
	}
}
