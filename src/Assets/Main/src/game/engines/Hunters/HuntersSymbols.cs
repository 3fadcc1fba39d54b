/*
 * Integer ids for the twelve Hunters reel symbols, numbered 1 to 12 with Scatter last, plus
 * helpers to name an id and step to the next one.
 */
using System;

namespace Assets.Main.src.game.engines.hunters {
	public static class HuntersSymbols {
		public const int Symbol1 = 1;
		public const int Symbol2 = 2;
		public const int Symbol3 = 3;
		public const int Symbol4 = 4;
		public const int Symbol5 = 5;
		public const int Symbol6 = 6;
		public const int Vtak = 7;
		public const int Byvol = 8;
		public const int Pes = 9;
		public const int Pistolnik = 10;
		public const int Wild = 11;
		public const int Scatter = 12;

		public static String GetSymbolString(int symbol) {
			switch (symbol) {
				case Symbol1:
					return "Symbol1";
				case Symbol2:
					return "Symbol2";
				case Symbol3:
					return "Symbol3";
				case Symbol4:
					return "Symbol4";
				case Symbol5:
					return "Symbol5";
				case Symbol6:
					return "Symbol6";
				case Vtak:
					return "Vtak";
				case Byvol:
					return "Byvol";
				case Pes:
					return "Pes";
				case Pistolnik:
					return "Pistolnik";
				case Wild:
					return "Wild";
				case Scatter:
					return "Scatter";
			}
			// Ids outside 1 to 12 fall through to this fixed text.
			return "invalid symbol";
		}

		public static int GetNextSymbol(int symbol) {
			// Stepping wraps around after Scatter. For example, 12 gives 13, which is above
			// Scatter, so the result becomes 1, while 5 simply gives 6.
			int nextSymbol = symbol + 1;
			if (nextSymbol > Scatter) {
				nextSymbol = Symbol1;
			}
			return nextSymbol;
		}
	}
}
