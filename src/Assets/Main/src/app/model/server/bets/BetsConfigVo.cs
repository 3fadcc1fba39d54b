/*
 * Holds Level, MinBet and MaxBet as a serializable triple. The empty constructor leaves all three
 * at 0.
 */
using System;

namespace Assets.Main.src.app.model.server.bets
{
	[Serializable]
	public class BetsConfigVo
	{
		public long Level;

		public long MinBet;

		public long MaxBet;

		public BetsConfigVo()
		{
		}

		public BetsConfigVo(long level, long minBet, long maxBet)
		{
			Level = level;
			MinBet = minBet;
			MaxBet = maxBet;
		}
	}
}
