/*
 * Maps the nine devil slot symbol ids to names, with id 9 as the devil, and steps through them in
 * a cycle.
 */
using UnityEngine;

namespace Assets.Main.src.game.engines.devil
{
	public static class DevilSymbols
	{
		public static string GetSymbolString(int symbol)
		{
			string result;
			switch (symbol)
			{
			case 1:
				result = "Symbol1";
				break;
			case 2:
				result = "Symbol2";
				break;
			case 3:
				result = "Symbol3";
				break;
			case 4:
				result = "Symbol4";
				break;
			case 5:
				result = "Symbol5";
				break;
			case 6:
				result = "Symbol6";
				break;
			case 7:
				result = "Symbol7";
				break;
			case 8:
				result = "Symbol8";
				break;
			case 9:
				result = "Devil";
				break;
			// Any id outside 1–9 gets this placeholder name.
			default:
				result = "invalid symbol";
				break;
			}
			return result;
		}

		/// <summary>
		/// Wraps 9 around to 1. Inputs below 9 simply increase by one, so 0 gives 1 and -5 gives
		/// -4.
		/// </summary>
		public static int GetNextSymbol(int symbol)
		{
			int next = symbol + 1;
			bool wrapped = next > 9;
			if (wrapped)
			{
				next = 1;
			}
			return next;
		}

		public const int Symbol1 = 1;

		public const int Symbol2 = 2;

		public const int Symbol3 = 3;

		public const int Symbol4 = 4;

		public const int Symbol5 = 5;

		public const int Symbol6 = 6;

		public const int Symbol7 = 7;

		public const int Symbol8 = 8;

		public const int Devil = 9;
	}
}
