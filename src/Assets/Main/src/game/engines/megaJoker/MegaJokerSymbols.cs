/*
 * Gives each reel symbol an integer id: ten plain symbols with ids 1 to 10, Wild as 11 and Scatter
 * as 12. GetSymbolString maps an id back to its name string.
 */
namespace Assets.Main.src.game.engines.megaJoker
{

	public static class MegaJokerSymbols
	{

		public const int Symbol1 = 1;
		public const int Symbol2 = 2;
		public const int Symbol3 = 3;
		public const int Symbol4 = 4;
		public const int Symbol5 = 5;
		public const int Symbol6 = 6;
		public const int Symbol7 = 7;
		public const int Symbol8 = 8;
		public const int Symbol9 = 9;
		public const int Symbol10 = 10;
		public const int Wild = 11;
		public const int Scatter = 12;

		public static string GetSymbolString(int symbol)
		{
			switch (symbol) 
			{
			case Symbol1: 				return "Symbol1";
			case Symbol2: 				return "Symbol2";
			case Symbol3: 				return "Symbol3";
			case Symbol4: 				return "Symbol4";
			case Symbol5: 				return "Symbol5";
			case Symbol6: 				return "Symbol6";
			case Symbol7: 				return "Symbol7";
			case Symbol8: 				return "Symbol8";
			case Symbol9: 				return "Symbol9";
			case Symbol10: 				return "Symbol10";
			case Wild: 				return "Wild";
			case Scatter: 				return "Scatter";

			}

			// Any id outside 1 to 12, such as 0 or 13, falls through the switch and returns this
			// text.
			return "invalid symbol";

		}



	}
}
