/*
 * Holds one winning line: its line number, symbol type, bet win multiplier and the reel items that
 * form it.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.devil
{
	[Serializable]
	public class DevilWinLineVo
	{
		public const int DEVIL_LINE = -1;

		public int _lineNumber;

		public int _symbolType;

		public float _betWinMultiplier;

		public List<DevilValecItemScript> _items = new List<DevilValecItemScript>();
	}
}
