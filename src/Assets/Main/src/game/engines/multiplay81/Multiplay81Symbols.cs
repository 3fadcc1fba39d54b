/*
 * Defines the reel symbol codes 1 to 8 used by the engine and maps each code to its name, with a
 * fallback text for any other value.
 */
namespace Assets.Main.src.game.engines.multiplay81
{
	public static class Multiplay81Symbols 
	{
		public const int Ceresna = 1;
		public const int Citron = 2;
		public const int Pomaranc = 3;
		public const int Slivka = 4;
		public const int Hrozno = 5;
		public const int Melon = 6;
		public const int Sedma = 7;
		/// <summary>
		/// The codes are consecutive with Joker highest, and the engine's Random.Range bounds
		/// depend on that.
		/// </summary>
		public const int Joker = 8;

		public static string GetSymbolString(int symbol)
		{
			switch (symbol)
			{
				case Ceresna:
					return "Ceresna";
				case Citron:
					return "Citron";
				case Pomaranc:
					return "Pomaranc";
				case Slivka:
					return "Slivka";
				case Hrozno:
					return "Hrozno";
				case Melon:
					return "Melon";
				case Sedma:
					return "Sedma";
				case Joker:
					return "Joker";
				default:
					return "invalid symbol";
			}
		}
	}
}
