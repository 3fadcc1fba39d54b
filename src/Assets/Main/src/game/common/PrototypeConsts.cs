/*
 * Integer keys starting at 1000 for prototype features and chances; IS_FEATURE_LOW and
 * IS_TIGER_EYE both equal 1004, so a switch cannot list both and the two cannot be told apart at
 * run time.
 */
namespace Assets.Main.src.game.common
{
    public static class PrototypeConsts
    {
        public const int FEATURE_MULTIPLIER = 1000;
        public const int IS_CHIP_CHANCE = 1001;
        public const int IS_FEATURE_GAME = 1002;
        public const int IS_FEATURE_HIGH = 1003;
        public const int IS_FEATURE_LOW = 1004;
        public const int IS_TIGER_EYE = 1004;
        public const int FEATURE_1 = 1005;
        public const int FEATURE_2 = 1006;
        public const int FEATURE_3 = 1007;
        public const int NICE_LOOSE = 1008;
    }
}
