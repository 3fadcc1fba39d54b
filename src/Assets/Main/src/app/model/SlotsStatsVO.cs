/*
 * Stores per-slot counters, keyed by SlotId, for spins, game opens, and free-spin counts, bets and
 * wins. The Header attribute groups the free-spin fields in the inspector.
 */
using System;

namespace Assets.Main.src.app.model
{
	[Serializable]
	public class SlotsStatsVO
	{
		public string SlotId;
		public long Spins;
		public long OpenGame;
		public long OpenGameOnceInSession;
		[UnityEngine.Header("Free Spins")]
		public int FreeSpins;
		public long FreeSpinBet;
		public long FreeSpinTotalWin;
	}

}
