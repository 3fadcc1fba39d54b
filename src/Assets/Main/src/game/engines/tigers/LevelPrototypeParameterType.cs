namespace Assets.Main.src.game.engines.tigers
{
    /// <summary>
    /// Keys of the Tigers prototype parameters, after the keys shared by all slots (1000 to 1004
    /// and 1008), and the symbol count of a 3 x 5 prototype.
    /// </summary>
    public static class LevelPrototypeParameterType
    {
        public const int JACKPOT = 1005;
        public const int TYGR_LOW_ODMENA = 1006;
        public const int TYGR_MEDIUM_ODMENA = 1007;
        public const int TYGR_HIGH_ODMENA = 1009;

        public const int RECEL_COUNT_3_X_5 = 15;
    }
}
