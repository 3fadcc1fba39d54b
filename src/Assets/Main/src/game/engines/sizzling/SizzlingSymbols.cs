/*
 * Defines the Sizzling symbol ids, the text name of each id, and the stepping order used when a
 * reel item is clicked.
 */
namespace Assets.Main.src.game.engines.sizzling
{
	public static class SizzlingSymbols
	{
		public const int Citron = 1;

		public const int Pomaranc = 2;

		public const int Ceresna = 3;

		public const int Melon = 4;

		public const int Hrozno = 5;

		public const int Slivka = 6;

		public const int Sedma = 7;

		public const int Scatter = 9;

		public static string GetSymbolString(int symbol)
		{
			switch (symbol)
			{
			case 1:
				return "citron";
			case 2:
				return "pomaranc";
			case 3:
				return "ceresna";
			case 4:
				return "melon";
			case 5:
				return "hrozno";
			case 6:
				return "slivka";
			case 7:
				return "sedma";
			case 8:
				return "joker";
			case 9:
				return "scatter";
			default:
				return "invalid symbol";
			}
		}

		public static int GetNextSymbol(int symbol)
		{
			// The ids step up by one and wrap after 9; for example, 3 gives 4 and 9 gives 1.
			int num = symbol + 1;
			if (num > 9)
			{
				return 1;
			}
			return num;
		}
	}
}
