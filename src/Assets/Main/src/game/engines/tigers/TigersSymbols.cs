/*
 * Integer ids for the tigers reel symbols: 1–8 regular, 9 wild, 10 bonus, and 11–13 the three
 * tiger symbols. GetSymbolString turns an id into its constant's name, and any other id, including
 * 0, gives "invalid symbol".
 */
namespace Assets.Main.src.game.engines.tigers
{
	public static class TigersSymbols
	{
		public const int Symbol1 = 1;
		public const int Symbol2 = 2;
		public const int Symbol3 = 3;
		public const int Symbol4 = 4;
		public const int Symbol5 = 5;
		public const int Symbol6 = 6;
		public const int Symbol7 = 7;
		public const int Symbol8 = 8;
		public const int Wild = 9;
		public const int Bonus = 10;
		public const int Tiger1 = 11;
		public const int Tiger2 = 12;
		public const int Tiger3 = 13;

		public static string GetSymbolString(int symbol)
		{
			switch (symbol)
			{
				case Symbol1: 			return "Symbol1";
				case Symbol2: 			return "Symbol2";
				case Symbol3: 			return "Symbol3";
				case Symbol4: 			return "Symbol4";
				case Symbol5: 			return "Symbol5";
				case Symbol6: 			return "Symbol6";
				case Symbol7: 			return "Symbol7";
				case Symbol8: 			return "Symbol8";
				case Wild: 				return "Wild";
				case Bonus: 			return "Bonus";
				case Tiger1:			return "Tiger1";
				case Tiger2:			return "Tiger2";
				case Tiger3:			return "Tiger3";
			}

			return "invalid symbol";
		}
	}
}
