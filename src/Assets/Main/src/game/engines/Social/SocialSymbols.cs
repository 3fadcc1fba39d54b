/*
 * Integer codes 1 to 8 for the social slot symbols, with a lookup that gives each code's display
 * name; the same codes select sprites in the reel cell script.
 */
namespace Assets.Main.src.game.engines.Social
{
    public static class SocialSymbols
    {
        public const int A = 1;
        public const int J = 2;
        public const int K = 3;
        public const int Q = 4; 
        public const int BlueDiamond = 5; 
        public const int PinkDiamond = 6; 
        public const int Sedma = 7;
        public const int Joker = 8;


        /// <summary>
        /// The cases use the literal values of the constants above. Any other code, including 0 or
        /// a negative number, gets the fallback text instead of an exception.
        /// </summary>
        public static string GetSymbolString(int symbol)
        {
            switch (symbol)
            {
                case 1:
                    return "A";
                case 2:
                    return "J";
                case 3:
                    return "K";
                case 4:
                    return "Q";
                case 5:
                    return "BlueDiamond";
                case 6:
                    return "PinkDiamond";
                case 7:
                    return "Sedma";
                case 8:
                    return "Joker";
            }
            return "invalid symbol";
        }
    }
}
