/*
 * Serializable record of one winning line: its item scripts, line number, symbol type, bet
 * multiplier and wild count.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.hunters {
	[Serializable]
	public class HuntersWinLineVo {
		public const int LINE_NUMBER_SCATTER = -1;
		
		public List<HuntersValecItemScript> _items = new List<HuntersValecItemScript>();
		public int _lineNumber;
		public int _symbolType;
		public float _betWinMultiplier;
		public int _wildCount;
	}
}
