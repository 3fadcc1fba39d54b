/*
 * Fills the ChipRunner pay table in two parts. Nine symbol texts get the chosen bet with a fixed
 * factor. Twelve wheel texts show the bet times whole-number multipliers as short dollar amounts.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.paytablePopup
{
	public class PayTableChipRunner : PayTable
	{
		public PayTableWinText Ceresna;
		public PayTableWinText Hruska;
		public PayTableWinText Zvonec;
		public PayTableWinText Sedma;
		public PayTableWinText BlueChip;
		public PayTableWinText RedChip;
		public PayTableWinText Slivka;
		public PayTableWinText Melon;
		public PayTableWinText Bar;

		public List<Text> KolesoTexts = new List<Text>();

		/// <summary>
		/// Holds the wheel multipliers by position. Entry i is written to KolesoTexts[i], so that
		/// list needs at least twelve entries or the loop throws.
		/// </summary>
		private List<int> _multipliers = new List<int>()
		{
			40,10,20,30,5,15,30,15,5,30,20,10
		};
		
		public override void Init(string levelId)
		{
			// The level-maximum bet applies unless a running level engine supplies the bet in
			// play.
			long bet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			if(LevelScreenView.Instance.CurrentLevelEngine != null)
			{
				bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
			}
			
			Ceresna.SetValues(bet, 8);
			Hruska.SetValues(bet, 12);
			Zvonec.SetValues(bet, 16);
			Sedma.SetValues(bet, 60);

			BlueChip.SetValues(bet, 2);
			RedChip.SetValues(bet, 2);
			Slivka.SetValues(bet, 8);
			Melon.SetValues(bet, 20);
			Bar.SetValues(bet, 40);
			
			for (int i = 0; i < _multipliers.Count; i++)
			{
				// For example, a bet of 1000 at index 0 gives 40000, which is shortened by
				// FormatNumberToShortString and prefixed with "$".
				long wonCoins = bet * _multipliers[i];
				KolesoTexts[i].text = string.Format("${0}",  StringHelper.FormatNumberToShortString(wonCoins));
			}
		}
	}
}
