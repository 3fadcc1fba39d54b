/*
 * Gives integer ids 1 to 8 to the reel symbols, with Bonus last. It maps each id to a name and
 * steps through the ids in a cycle.
 */
namespace Assets.Main.src.game.engines.jewellery
{
    public static class JewellerySymbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Bonus = 8;

        public static string GetSymbolString(int symbol)
        {
            switch (symbol)
            {
                case Symbol1: return "Symbol1";
                case Symbol2: return "Symbol2";
                case Symbol3: return "Symbol3";
                case Symbol4: return "Symbol4";
                case Symbol5: return "Symbol5";
                case Symbol6: return "Symbol6";
                case Symbol7: return "Symbol7";
                case Bonus: return "Bonus";
            }
            // Any value outside 1 to 8, including 0, gives "invalid symbol".
            return "invalid symbol";
        }

        public static int GetNextSymbol(int symbol)
        {
            var nextSymbol = symbol + 1;
            // Only values above Bonus wrap around: GetNextSymbol(8) gives 9, which becomes 1, and
            // GetNextSymbol(3) gives 4. Values below 1 are not wrapped, so 0 gives 1 and -5 gives
            // -4.
            if (nextSymbol > Bonus)
            {
                nextSymbol = Symbol1;
            }
            return nextSymbol;
        }
    }
}
